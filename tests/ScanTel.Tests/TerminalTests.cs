using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Zenvato.Tests
{
    public class TerminalTests
    {
        [Fact]
        public void ConnectTimesOutWithoutDeviceConnectsWithOneAndDisconnects()
        {
            using (App app = new App())
            {
                // A refused connection is reported at once, not after the 2 s wait.
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                app.Click("connectToolStripMenuItem_Click");
                // Status panel 1 shows the connection state.
                Assert.Equal("Connect Status: Timed out", app.Status(1));
                Assert.True(watch.ElapsedMilliseconds < 1500);
                using (Peer device = new Peer("127.0.0.1"))
                {
                    app.Connect();
                    Assert.True(Wait.For(() => device.Connected));
                    app.Click("connectToolStripMenuItem_Click");
                    Assert.Equal("Connect Status: Disconnected", app.Status(1));
                    // Clicking connect while connected disconnects and clears bOpen.
                    Assert.False(app.Net.bOpen);
                }
                using (Peer device = new Peer("127.0.0.1"))
                {
                    // A key typed while disconnected starts a connect instead of being sent.
                    app.Type('x');
                    Assert.True(Wait.For(() => app.Status(1) == "Connect Status: Connected"));
                    Assert.True(device.Connected);
                    // The connect started by a key sends nothing to the device.
                    Assert.Equal("", device.Received);
                }
            }
        }

        [Fact]
        public void KeysReachTheDeviceAndItsOutputIsShownPlainOrPlaced()
        {
            using (Peer device = new Peer("127.0.0.1"))
            using (App app = new App())
            {
                app.Connect();
                app.Type('s');
                app.Type('\r');
                // Keys go out as typed, and the carriage return is passed through as it is.
                Assert.True(device.WaitFor("s\r"));

                device.Send("hello\r\n");
                Assert.True(Wait.For(() => app.Screen.Text.EndsWith("hello\r\n")));

                // The clear-screen and cursor-home escape sequences empty the screen, leaving only
                // "TOP".
                device.Send("\x1b[2J\x1b[1;1HTOP");
                Wait.For(() => app.Screen.Text == "TOP");
                Assert.Equal("TOP", app.Screen.Text);
                device.Send("\r\n");
                // The line end turns bFormat off and is not itself shown, so "ready" follows "TOP"
                // directly.
                Assert.True(Wait.For(() => !app.Net.bFormat));
                device.Send("ready\r\n");
                Wait.For(() => app.Screen.Text == "TOPready\r\n");
                Assert.Equal("TOPready\r\n", app.Screen.Text);
                // A placed block is drawn at most once per tick of main's timer1.
                Assert.True(Wait.For(() => app.Main.nTimerTick == 0));
                // The first sequence comes straight after plain text.
                device.Send("\x1b[3;5HAB\x1b[12;40HCD");
                // With 80 columns plus CR LF, each line takes 82 characters. Row 3, column 5 is
                // offset 2*82+4 = 168, row 12, column 40 is 11*82+39 = 941, and the text ends just
                // after CD at 943.
                Assert.True(Wait.For(() => app.Screen.Text.Length == 11 * 82 + 41));
                string screen = app.Screen.Text;
                Assert.Equal("TOP", screen.Substring(0, 3));
                Assert.Equal("AB", screen.Substring(2 * 82 + 4, 2));
                Assert.Equal("CD", screen.Substring(11 * 82 + 39, 2));
                Assert.Equal("\r\n", screen.Substring(80, 2));

                // After this toggle and a clear, device text stays off the screen for the whole
                // 500 ms wait.
                app.Click("blockWriteToScreenToolStripMenuItem_Click");
                app.Click("clearScreenToolStripMenuItem_Click");
                device.Send("hidden\r\n");
                Assert.False(Wait.For(() => app.Screen.Text != "", 500));
            }
        }

        [Fact]
        public void AsciiCaptureWritesDeviceOutputAndOnRequestTypedInput()
        {
            using (TempDir dir = new TempDir())
            using (Peer device = new Peer("127.0.0.1"))
            using (App app = new App())
            {
                app.Connect();
                ToolStripMenuItem capture = Priv.Get<ToolStripMenuItem>(app.Main, "captureASCIIToFileToolStripMenuItem");
                // The first pass captures device output only; the second also captures typed
                // input.
                foreach (bool input in new[] { false, true })
                {
                    string file = dir.File(input ? "io.txt" : "out.txt");
                    Modal.Answer(Modal.File(app.Main.ofd, file));
                    app.Click("captureASCIIToFileToolStripMenuItem_Click", input ? "deviceInputOutputToolStripMenuItem" : "deviceOutputOnlyToolStripMenuItem");
                    Assert.Equal("File Capture: " + Path.GetFileName(file), app.Status(5));
                    device.Send("line " + input + "\r\n");
                    Assert.True(Wait.For(() => app.Screen.Text.Contains("line " + input)));
                    app.Type('k');
                    // Received text builds up across passes, so the second pass waits for a second
                    // k.
                    Assert.True(device.WaitFor(input ? "kk" : "k"));
                    // Clicking the item again stops the capture.
                    capture.PerformClick();
                    Assert.Equal("File Capture: Off", app.Status(5));
                    // Only the input-and-output capture holds the typed k, written after the
                    // device's line.
                    Assert.Equal("line " + input + "\r\n" + (input ? "k" : ""), File.ReadAllText(file));
                }
            }
        }

        [Fact]
        public void BinaryCaptureWritesDatagramsAndCountsTheirBytes()
        {
            using (TempDir dir = new TempDir())
            using (App app = new App())
            {
                Modal.Answer(Modal.File(app.Main.ofd, dir.File("cap.dat")));
                app.Click("openCaptureFileToolStripMenuItem_Click");
                Assert.Equal("File Capture: cap.dat", app.Status(5));
                byte[] first = Enumerable.Range(0, 10).Select(i => (byte)i).ToArray(), second = { 200, 201, 202, 203, 204 };
                // Datagrams sent to the app's UDP port are counted and written to the capture
                // file: 10 + 5 bytes give 15.
                Udp.Send("127.0.0.1", App.UdpPort, first);
                Udp.Send("127.0.0.1", App.UdpPort, second);
                Assert.True(Wait.For(() => app.Status(3) == "Byte Count: 15"));
                app.Click("clearByteCountToolStripMenuItem_Click");
                Assert.Equal("Byte Count: 0", app.Status(3));
                // Clicking the item again turns capture off; the file then holds both datagrams in
                // order.
                app.Click("openCaptureFileToolStripMenuItem_Click");
                Assert.Equal("File Capture: Off", app.Status(5));
                Assert.Equal(first.Concat(second), File.ReadAllBytes(dir.File("cap.dat")));
            }
        }

        [Fact]
        public void UploadSendsTheFileALineATimeAndStopsAtItsEnd()
        {
            using (TempDir dir = new TempDir())
            using (Peer device = new Peer("127.0.0.1"))
            {
                // The delay is set before the App is built and sets the gap between uploaded
                // lines.
                Settings.Set("Delay", "300");
                using (App app = new App())
                {
                    app.Connect();
                    File.WriteAllText(dir.File("up.txt"), "L1\r\nL2\r\nL3\r\n");
                    Modal.Answer(Modal.File(app.Main.rfd, dir.File("up.txt")));
                    app.Click("uploadFileToolStripMenuItem_Click");
                    Assert.Equal("Stop upload", app.Main.uploadFileToolStripMenuItem.Text);
                    Assert.True(device.WaitFor("L1\r\n"));
                    // This is checked right after L1 arrives, so the 300 ms delay is still holding
                    // L2 back.
                    Assert.DoesNotContain("L2", device.Received);
                    Assert.True(device.WaitFor("L3\r\n"));
                    Assert.Equal("L1\r\nL2\r\nL3\r\n", device.Received);
                    // At the end of the file the upload stops by itself and the menu text goes
                    // back.
                    Assert.True(Wait.For(() => app.Main.uploadFileToolStripMenuItem.Text == "Upload ASCII File...."));
                    // The file is closed again, so it can be opened for writing.
                    File.Open(dir.File("up.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
                }
            }
        }
    }
}
