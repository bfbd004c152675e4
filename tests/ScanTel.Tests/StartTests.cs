/*
 * Starting main with a file path converts that file at once with the saved device setting. Device
 * 0 gives the DSA layout, the frame-1 row starts at the 2.5 written for that frame, and timer2 is
 * running afterward.
 */
using System.IO;
using Xunit;

namespace Zenvato.Tests
{
    public class StartTests
    {
        [Fact]
        public void CommandLineFileIsConvertedWithTheSavedDevice()
        {
            using (TempDir dir = new TempDir())
            {
                Settings.Device(0);
                string dat = new Bin().Dsa5(0, 1.5f).Dsa5(1, 2.5f).Save(dir.File("run.dat"));
                using (main m = new main(dat))
                {
                    string[] lines = File.ReadAllLines(dir.File("run.CSV"));
                    Assert.Equal(3, lines.Length);
                    Assert.StartsWith("Frame,P1,", lines[0]);
                    Assert.StartsWith("1,2.5,3.5,", lines[2]);
                    Assert.True(Priv.Get<System.Windows.Forms.Timer>(m, "timer2").Enabled);
                }
            }
        }
    }
}
