/*
 * Tests the multi-unit capture dialog. Dialog fills its private unit list, port and folder fields,
 * and the tests click Start and Stop through Priv. Peer objects record the commands each listed
 * address receives, while Udp sends the datagrams the dialog counts and saves per address.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Zenvato.Tests
{
    public class MultiBinCtrlTests
    {
        /// <summary>
        /// Port is the value put in numPort and also the port the test datagrams are sent to.
        /// </summary>
        const int Port = 40123;

        static MultiBinCtrl Dialog(string folder, params string[] units)
        {
            MultiBinCtrl m = new MultiBinCtrl();
            Priv.Get<TextBox>(m, "txtUnits").Lines = units;
            Priv.Get<NumericUpDown>(m, "numPort").Value = Port;
            Priv.Get<TextBox>(m, "txtFolder").Text = folder;
            return m;
        }

        [Fact]
        public void EachUnitIsStartedCapturedToItsOwnFileAndStopped()
        {
            using (TempDir dir = new TempDir())
            using (Peer a = new Peer("127.0.0.2"))
            using (Peer b = new Peer("127.0.0.3"))
            using (MultiBinCtrl m = Dialog(dir.Path, "127.0.0.2", "127.0.0.3"))
            {
                Priv.Click(m, "btnStart_Click");
                // Start sends "SCAN" and a carriage return to each listed unit.
                Assert.True(a.WaitFor("SCAN\r") && b.WaitFor("SCAN\r"));

                byte[] a1 = { 1, 2, 3 }, a2 = { 4, 5 }, b1 = { 9, 9, 9, 9 }, other = { 7 };
                Udp.Send("127.0.0.2", Port, a1);
                Udp.Send("127.0.0.3", Port, b1);
                Udp.Send("127.0.0.2", Port, a2);
                Udp.Send("127.0.0.4", Port, other);
                Dictionary<string, long> counts = Priv.Get<Dictionary<string, long>>(m, "byteCounts");
                // byteCounts is keyed by address: 3 + 2 bytes give 5 for the first unit, and 4
                // bytes for the second.
                Assert.True(Wait.For(() => counts["127.0.0.2"] == 5 && counts["127.0.0.3"] == 4));

                Priv.Click(m, "btnStop_Click");
                Assert.True(a.WaitFor("STOP\r") && b.WaitFor("STOP\r"));
                Assert.Equal("SCAN\rSTOP\r", a.Received);
                Assert.Equal("SCAN\rSTOP\r", b.Received);
                // The unit's file keeps its datagrams in arrival order.
                Assert.Equal(a1.Concat(a2), File.ReadAllBytes(dir.File("127.0.0.2.dat")));
                Assert.Equal(b1, File.ReadAllBytes(dir.File("127.0.0.3.dat")));
                Assert.False(File.Exists(dir.File("127.0.0.4.dat")));
                string status = Priv.Get<TextBox>(m, "txtStatus").Text;
                Assert.Contains("127.0.0.2: 5 bytes", status);

                string[] log = File.ReadAllLines(dir.File("ScanTel.log"));
                Assert.Contains("Start units 127.0.0.2 127.0.0.3 port " + Port, log[0]);
                // The log's first line records the start, and the second records the per-unit byte
                // totals at stop.
                Assert.Contains("Stop 127.0.0.2 5 bytes 127.0.0.3 4 bytes", log[1]);
            }
        }

        [Fact]
        public void StartWithNoAddressOnlySaysSo()
        {
            using (TempDir dir = new TempDir())
            using (MultiBinCtrl m = Dialog(dir.Path))
            {
                Priv.Click(m, "btnStart_Click");
                Assert.Contains("No unit address entered", Priv.Get<TextBox>(m, "txtStatus").Text);
                // With an empty list nothing at all is written into the folder, not even the log.
                Assert.Empty(Directory.GetFiles(dir.Path));
            }
        }
    }
}
