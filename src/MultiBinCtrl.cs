/*
 * Runs several units at once and captures each unit's UDP data to its own file. Start reads the
 * non-blank lines of the address box and binds the UDP port on all local addresses. It then
 * connects to each unit on TCP port 23 with a 2 s limit, sends SCAN and creates the unit's file. A
 * background thread keeps exactly one asynchronous receive posted and waits on main.eUdpRcv until
 * the callback has written the datagram to its sender's file. StopUnits sends STOP, closes the
 * port, wakes and joins that thread, then closes the files and logs the byte counts. The files
 * dictionary is the lock shared between the callback thread and StopUnits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Zenvato
{
    /// <summary>
    /// Multiple unit control: starts several MPS units scanning, writes the UDP data of each unit
    /// to its own &lt;address&gt;.dat in the capture folder, and stops them again.
    /// </summary>
    public partial class MultiBinCtrl : Form
    {
        /// <summary>
        /// Holds only units that connected, took SCAN and got a file; StopUnits empties it after
        /// sending STOP.
        /// </summary>
        private List<TcpClient> units = new List<TcpClient>();
        /// <summary>
        /// Keyed by the address line exactly as typed, while the callback looks up the sender's
        /// IPAddress.ToString(). A line such as a host name still gets a file, but no packet can
        /// match it, so that file stays empty.
        /// </summary>
        private Dictionary<string, Stream> files = new Dictionary<string, Stream>();
        /// <summary>
        /// Has the same keys as files and is only updated under lock(files); the totals outlive
        /// StopUnits and are reset at the next Start.
        /// </summary>
        private Dictionary<string, long> byteCounts = new Dictionary<string, long>();
        private UdpClient udpClient;
        private Thread udpThread;
        /// <summary>
        /// Written on the UI thread and read by the receive thread, hence volatile.
        /// </summary>
        private volatile bool bRunning;
        private FileSupport fileSupport = new FileSupport();

        public MultiBinCtrl()
        {
            InitializeComponent();
            txtFolder.Text = Directory.GetCurrentDirectory();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // A second Start while capturing does nothing; the Start button is also disabled then.
            if (bRunning)
            {
                return;
            }
            List<string> addresses = new List<string>();
            foreach (string line in txtUnits.Lines)
            {
                if (line.Trim() != "")
                {
                    addresses.Add(line.Trim());
                }
            }
            if (addresses.Count == 0)
            {
                AppendStatus("No unit address entered");
                return;
            }
            string sFolder = txtFolder.Text;
            int nPort = (int)numPort.Value;
            try
            {
                // Bound before the units are started so that no packet of theirs is lost.
                udpClient = new UdpClient(new IPEndPoint(IPAddress.Any, nPort));
            }
            catch (Exception ex)
            {
                AppendStatus("Could not open UDP port " + nPort + ": " + ex.Message);
                return;
            }
            // files is already empty after a StopUnits, but byteCounts still holds the last run's
            // totals.
            files.Clear();
            byteCounts.Clear();
            foreach (string sAddress in addresses)
            {
                TcpClient unit = new TcpClient();
                try
                {
                    // Units listen on the Telnet port, as in Net.Connect.
                    IAsyncResult ar = unit.BeginConnect(sAddress, 23, null, null);
                    // WaitOne returns false if no connection is made in 2000 ms. The throw lands
                    // in the catch below, so one silent unit is reported and skipped while the
                    // others still start.
                    if (!ar.AsyncWaitHandle.WaitOne(2000))
                    {
                        throw new TimeoutException("no answer in 2 s");
                    }
                    // EndConnect throws when the connection was refused, and that is handled by
                    // the same catch.
                    unit.EndConnect(ar);
                    Send(unit, "SCAN\r");
                    string sFile = Path.Combine(sFolder, sAddress + ".dat");
                    // File.Create replaces any old capture of the unit.
                    files[sAddress] = File.Create(sFile);
                    byteCounts[sAddress] = 0;
                    units.Add(unit);
                    AppendStatus("Started " + sAddress + " to " + sFile);
                }
                catch (Exception ex)
                {
                    unit.Close();
                    AppendStatus("Unit " + sAddress + " not started: " + ex.Message);
                }
            }
            fileSupport.SetLogDir(sFolder);
            fileSupport.Log("Start units " + string.Join(" ", files.Keys) + " port " + nPort + " folder " + sFolder);
            // Set before the thread starts, or its loop would end at once. It is set even when no
            // unit started; StopUnits then only closes the port.
            bRunning = true;
            udpThread = new Thread(UdpReceiveLoop);
            // A background thread does not keep the process alive if the form goes away.
            udpThread.IsBackground = true;
            udpThread.Start();
            btnStart.Enabled = false;
            btnStop.Enabled = true;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            StopUnits();
        }

        /// <summary>
        /// Reached from the Stop button and from form closing; the guard makes the second call a
        /// no-op, e.g. when Stop is followed by closing the window.
        /// </summary>
        private void StopUnits()
        {
            if (!bRunning)
            {
                return;
            }
            foreach (TcpClient unit in units)
            {
                try
                {
                    // A unit that fails to take STOP is only logged to the console, and it is
                    // still closed.
                    Send(unit, "STOP\r");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error stopping unit " + ex.Message);
                }
                unit.Close();
            }
            units.Clear();
            // Cleared before the wake-ups below, so the loop sees false and ends instead of
            // posting another receive.
            bRunning = false;
            // Closing the client completes the pending receive, whose callback releases the thread.
            udpClient.Close();
            // Also wakes the loop directly, so it does not depend on the callback running.
            main.eUdpRcv.Set();
            // Waits at most 2 s and carries on whether or not the thread has ended.
            udpThread.Join(2000);
            StringBuilder sb = new StringBuilder("Stop");
            // The lock keeps a late callback from writing to a stream as it is closed; after Clear
            // such a callback finds no key and drops its data.
            lock (files)
            {
                foreach (KeyValuePair<string, Stream> f in files)
                {
                    f.Value.Close();
                    AppendStatus("Unit " + f.Key + ": " + byteCounts[f.Key] + " bytes");
                    sb.Append(" " + f.Key + " " + byteCounts[f.Key] + " bytes");
                }
                files.Clear();
            }
            fileSupport.Log(sb.ToString());
            btnStart.Enabled = true;
            btnStop.Enabled = false;
        }

        private void UdpReceiveLoop()
        {
            while (bRunning)
            {
                // Reset comes before BeginReceive so that the Set of the previous callback cannot
                // let WaitOne pass early.
                main.eUdpRcv.Reset();
                try
                {
                    UdpState state = new UdpState();
                    state.u = udpClient;
                    state.e = new IPEndPoint(IPAddress.Any, 0);
                    udpClient.BeginReceive(new AsyncCallback(UdpReceiveCallback), state);
                }
                catch (Exception ex)
                {
                    // BeginReceive throws once the client is closed, which ends the loop.
                    Console.WriteLine("MultiBinCtrl receive ended " + ex.Message);
                    return;
                }
                main.eUdpRcv.WaitOne();
            }
        }

        private void UdpReceiveCallback(IAsyncResult ar)
        {
            UdpState state = (UdpState)ar.AsyncState;
            try
            {
                // EndReceive fills state.e with the sender, whose address selects the file. It
                // throws for the receive completed by Close, and the catch below handles that.
                byte[] data = state.u.EndReceive(ar, ref state.e);
                string sAddress = state.e.Address.ToString();
                lock (files)
                {
                    if (files.ContainsKey(sAddress))
                    {
                        files[sAddress].Write(data, 0, data.Length);
                        byteCounts[sAddress] += data.Length;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("MultiBinCtrl receive callback " + ex.Message);
            }
            // Set on success and on error alike, so the loop never stays blocked after a callback.
            main.eUdpRcv.Set();
        }

        private void Send(TcpClient unit, string sCommand)
        {
            byte[] data = Encoding.ASCII.GetBytes(sCommand);
            unit.GetStream().Write(data, 0, data.Length);
        }

        private void AppendStatus(string text)
        {
            // Only called on the UI thread here: from Start, Stop and form closing.
            txtStatus.AppendText(text + "\r\n");
        }

        private void MultiBinCtrl_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window stops the units and closes the files, so neither the capture nor
            // the thread outlives the form.
            StopUnits();
        }
    }
}
