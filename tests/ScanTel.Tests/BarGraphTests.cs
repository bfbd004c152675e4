/*
 * xUnit tests drive BarGraph through the App harness, opening it as main's menu does. They reach
 * its private fields and handlers by name through Priv. They cover parsing of live group and DSA
 * packets in DisplayMgr and playback of a file made by BinCvt. They also cover the command
 * sequence of a scan menu item against a Peer, the findScaling steps and the row count from
 * GetNumberOfDisplayChannels.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Zenvato.Tests
{
    public class BarGraphTests
    {
        /// <summary>Display > Bar Graph, as main opens it.</summary>
        static BarGraph Open(App app)
        {
            app.Click("barGraphToolStripMenuItem_Click");
            return app.Main.barGraph;
        }

        /// <summary>
        /// These strings must match BarGraph's private member names; renaming one there breaks
        /// these tests.
        /// </summary>
        static float[] Values(BarGraph bg) { return Priv.Get<float[]>(bg, "fVal"); }
        static uint Frame(BarGraph bg) { return Priv.Get<uint>(bg, "nFrame"); }
        static void Key(BarGraph bg, Keys k) { Priv.Call(bg, "BarGraph_KeyDown", bg, new KeyEventArgs(k)); }

        [Fact]
        public void LiveUdpPacketsOfGroupAndDsaDevicesSetTheBars()
        {
            using (App app = new App(device: 1))
            {
                BarGraph bg = Open(app);
                // DSM/ENCL/RAD type 1: group 1, 32 float channels, frame 7.
                byte[] rad = new Bin().U8(1, 1).U16(32).U32(7, 700).Repeat(32, (i, b) => b.F(i * 0.5f)).Bytes;
                bg.DisplayMgr(rad, rad.Length, true);
                Assert.Equal(7u, Frame(bg));
                // The last channel, 31, carries 31 * 0.5 = 15.5.
                Assert.Equal(15.5f, Values(bg)[31]);
                Assert.Equal(32, Priv.Get<int>(bg, "nNumDeviceChan"));

                app.Main.config.sDevice = "DSA";
                // Switching config.sDevice to DSA changes how the next packet is parsed. This is
                // type 4 with frame 9, 16 shorts of -100 * i and then 16 zero shorts; channel 15
                // is expected as -1500, the raw count.
                byte[] dsa = new Bin().U16(4, 0).U32(9).Repeat(16, (i, b) => b.I16(-100 * i)).Repeat(16, (i, b) => b.I16(0)).Bytes;
                bg.DisplayMgr(dsa, dsa.Length, true);
                Assert.Equal(9u, Frame(bg));
                Assert.Equal(-1500f, Values(bg)[15]);
                Assert.Equal(16, Priv.Get<int>(bg, "nNumDeviceChan"));

                // Text from the Telnet side is not drawn.
                bg.DisplayMgr(rad, rad.Length, false);
                Assert.Equal(9u, Frame(bg));
                bg.Close();
            }
        }

        [Fact]
        public void ConvertedFilePlaysBackStepsAndRestartsAfterItsEnd()
        {
            using (TempDir dir = new TempDir())
            using (App app = new App())
            {
                // Three DSA type 5 frames, whose first values are 1.5, 2.5 and 3.5, converted by
                // BinCvt; the test then opens play.CSV from the same folder.
                string dat = new Bin().Dsa5(0, 1.5f).Dsa5(1, 2.5f).Dsa5(2, 3.5f).Save(dir.File("play.dat"));
                using (BinCvt cv = new BinCvt(dat, false, false, "DSA", true))
                    cv.ShowDialog();

                BarGraph bg = Open(app);
                // Home with no file opened has nothing to restart.
                Key(bg, Keys.Home);
                Assert.Equal(0u, Frame(bg));
                // Set before opening, because the timer interval is expected to equal the dwell,
                // 40.
                Priv.Get<NumericUpDown>(bg.barGraphSetUp, "numDwell").Value = 40;
                Modal.Answer(Modal.File(Priv.Get<OpenFileDialog>(bg, "rfd"), dir.File("play.CSV")));
                Priv.Click(bg, "openToolStripMenuItem_Click");
                Assert.Equal(1u, Frame(bg));
                Assert.Equal(new[] { 1.5f, 2.5f }, Values(bg).Take(2));
                Assert.Equal(40, Priv.Get<Timer>(bg, "timer1").Interval);

                // Each Right moves one line. After the third line a further Right reaches the end,
                // which sets bEndOfFile and clears sr.
                Key(bg, Keys.Right);
                Assert.Equal(2.5f, Values(bg)[0]);
                Key(bg, Keys.Right);
                Key(bg, Keys.Right);
                Assert.True(Priv.Get<bool>(bg, "bEndOfFile"));
                Assert.Null(Priv.Get<object>(bg, "sr"));

                // Space after the end starts again at the first line and runs on the timer until
                // the end, leaving frame 3 and value 3.5.
                Key(bg, Keys.Space);
                Assert.Equal(1.5f, Values(bg)[0]);
                Assert.True(Priv.Get<bool>(bg, "bRun"));
                Assert.True(Wait.For(() => Priv.Get<bool>(bg, "bEndOfFile")));
                Assert.Equal(3u, Frame(bg));
                Assert.Equal(3.5f, Values(bg)[0]);

                Key(bg, Keys.Home);
                Assert.Equal(1u, Frame(bg));
                bg.Close();
            }
        }

        [Fact]
        public void ScanRawZcAsksForStatusThenSendsItsCommands()
        {
            // The peer answers only STATUS, with READY and a prompt; any other command gets no
            // reply.
            using (Peer device = new Peer("127.0.0.1", s => s.Contains("STATUS") ? "STATUS: READY\r\n>" : null))
            using (App app = new App(device: 1))
            {
                app.Connect();
                BarGraph bg = Open(app);
                Priv.Click(bg, "scanRawZCToolStripMenuItem_Click");
                Assert.True(device.WaitFor("SCAN\r", 8000));
                // Every command ends in a carriage return, and SCAN must arrive within 8 s.
                Assert.Equal("STATUS\rSTOP\rSET EU 0\rSET ZC 1\rSCAN\r", device.Received);
                bg.Close();
            }
        }

        [Fact]
        public void WithoutStatusReplyNothingFollowsStatus()
        {
            using (Peer device = new Peer("127.0.0.1"))
            using (App app = new App(device: 1))
            {
                app.Connect();
                BarGraph bg = Open(app);
                Priv.Click(bg, "scanEUZCToolStripMenuItem_Click");
                // With no STATUS reply, nothing more is sent within 6.5 s.
                Assert.False(device.WaitFor("STOP", 6500));
                Assert.Equal("STATUS\r", device.Received);
                bg.Close();
            }
        }

        [Fact]
        public void ScaleIsTheNextStepStrictlyAboveTheMaximum()
        {
            using (App app = new App())
            {
                BarGraph bg = Open(app);
                // The result is the next step strictly above the value, e.g. 0.3 gives 0.5 and 7.2
                // gives 10. The steps differ by the second argument: 0 gives 0.3 with 1, while 499
                // gives 500 and 500 gives 1000 with 0.
                System.Func<float, int, float> scale = (v, eu) => (float)Priv.Call(bg, "findScaling", v, eu);
                Assert.Equal(0.3f, scale(0f, 1));
                Assert.Equal(0.5f, scale(0.3f, 1));
                Assert.Equal(10f, scale(7.2f, 1));
                Assert.Equal(100000f, scale(99999f, 1));
                Assert.Equal(1000000f, scale(100000f, 1));
                Assert.Equal(500f, scale(499f, 0));
                Assert.Equal(1000f, scale(500f, 0));
                Assert.Equal(1000000f, scale(100000f, 0));
                bg.Close();
            }
        }

        [Fact]
        public void RowCountIsTheLeastOfChannelsLeftRowsThatFitAndTheSetUpLimit()
        {
            using (App app = new App())
            {
                BarGraph bg = Open(app);
                Priv.Get<NumericUpDown>(bg.barGraphSetUp, "numChan").Value = 5;
                // Closing the set-up copies numChan into nMaxDisplayChan, which is checked as 5.
                Priv.Click(bg, "closeToolStripMenuItem_Click");
                int max = Priv.Get<int>(bg, "nMaxDisplayChan");
                System.Func<int, int, int, float, int> rows = (start, dev, mx, bottom) => (int)Priv.Call(bg, "GetNumberOfDisplayChannels", start, dev, mx, bottom);
                Assert.Equal(5, max);
                Assert.Equal(5, rows(0, 512, max, 1000));
                // Five channels give 35 px rows: (300 - 20) / 35 = 8 fit.
                Assert.Equal(8, rows(0, 512, 64, 300));
                // Only 512 - 510 = 2 channels remain.
                Assert.Equal(2, rows(510, 512, 64, 300));
                // A start past the device's channel count gives 512 - 520 = -8; the result is not
                // clamped.
                Assert.Equal(-8, rows(520, 512, 64, 300));
                bg.Close();
            }
        }
    }
}
