/*
 * Runs a terminal-style window for a networked device. It connects through a Net object, shows
 * device output in txtMain, captures traffic to binary or ASCII files, uploads a text file line by
 * line on a timer, converts binary files with BinCvt, and keeps screen colours and font size under
 * the current user's registry key. Screen output goes through the shared cMainText buffer:
 * WriteCharCurrent fills it at net.nPos and raises net.nPosMax, and WriteFormatText copies the
 * first nPosMax characters into the text box, throttled by timer1 and nTimerTick. Methods that can
 * be reached from other threads re-enter themselves on the UI thread through Invoke. Several menu
 * items use their own caption as on/off state, so captions and the string comparisons against them
 * must change together.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Zenvato
{
    public partial class main : Form
    {
        /// <summary>
        /// Static event that starts unsignalled. eventFormClosing sets it so that anything blocked
        /// on it is released when the form closes.
        /// </summary>
        public static ManualResetEvent eUdpRcv = new ManualResetEvent(false);
        /// <summary>
        /// Shown in the About box.
        /// </summary>
        private string sVersion = "1.08";
        /// <summary>
        /// The screen buffer holds 100 rows of 82 characters: 80 visible columns plus CR and LF.
        /// </summary>
        private const short nScreenRows = 100;
        private const short nScreenCols = 82;

        /// <summary>
        /// A single Config dialog is reused every time the menu opens it and is disposed when the
        /// form closes. Its fields supply device, IP, port and upload delay.
        /// </summary>
        public Config config = new Config();
        /// <summary>
        /// Also a single reused modal dialog, disposed in eventFormClosing.
        /// </summary>
        public MultiBinCtrl multibinctrl = new MultiBinCtrl();
        /// <summary>
        /// Created in the constructor with this form passed in, and used by every connect, capture,
        /// send and screen-buffer step.
        /// </summary>
        private Net net;
        /// <summary>
        /// Stays null until the Bar Graph menu item is used. Each click replaces it with a new
        /// window.
        /// </summary>
        public BarGraph barGraph;
        /// <summary>
        /// A save dialog that picks both binary and ASCII capture targets. Each caller sets Filter
        /// first because the dialog is shared.
        /// </summary>
        public SaveFileDialog ofd = new SaveFileDialog();
        /// <summary>
        /// Shared by conversion and upload. The conversion handler sets Multiselect to true and the
        /// upload handler never resets it.
        /// </summary>
        public OpenFileDialog rfd = new OpenFileDialog();
        string sBinDataFile;
        string sAscDataFile;
        private char[] cRawData = new char[6000];
        private char[] cControlData = new char[300];
        /// <summary>
        /// 82 × 100 + 1 = 8201 characters: a full screen of 8200 plus one slot for the terminating
        /// zero that FillMainBuf writes.
        /// </summary>
        private char[] cMainText = new char[(nScreenCols * nScreenRows) + 1];
        /// <summary>
        /// Created on the first Lock UI click and created again once disposed. eventFormClosing
        /// checks it to refuse a user close while the UI is locked.
        /// </summary>
        public LockUi lockUi; 
        /// <summary>
        /// Set by whichever ASCII capture submenu item was clicked and passed to net.CreateAscFile.
        /// </summary>
        bool bCaptureInput;
        public bool bAllowGraph;
        private string sUploadFile;
        /// <summary>
        /// Open from the start of an upload until end of file, a read or send error, or the user
        /// stopping it.
        /// </summary>
        private Stream stUpload;
        /// <summary>
        /// Assigned only when a key press starts a connection in the background. eventFormClosing
        /// aborts it if it was ever created.
        /// </summary>
        private Thread workNetThread;
        /// <summary>
        /// 0 lets the next throttled WriteFormatText redraw. 1 means a redraw happened and timer1
        /// has not ticked yet.
        /// </summary>
        public int nTimerTick = 0;

        /// <summary>
        /// These delegates let each cross-thread method call itself again through Invoke on the
        /// thread that owns txtMain.
        /// </summary>
        private delegate void ClearTextCallback();
        private delegate void SetTextCallback(string text);
        private delegate void WriteFormatTextCallback(bool bFlush);

        /// <summary>
        /// Demands ControlAppDomain permission of callers because the constructor subscribes to the
        /// AppDomain's UnhandledException event.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        public main(String cvtfile)
        {
            // Must run first: every following line reads or writes designer-created controls.
            InitializeComponent();
            // Unhandled exceptions from any thread reach ExHandler, which writes a crash log only
            // when the runtime is terminating.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(ExHandler); 
            System.Console.WriteLine("Starting");
            // Net keeps a reference to this form.
            net = new Net(this);
            net.bBlock = false;
            nTimerTick = 0; 
            // Colours are stored as HTML colour strings. When the key or value is missing, the
            // getters fall back to White and Black.
            string sBgColor = GetRegistryBgColor(); 
            txtMain.BackColor = System.Drawing.ColorTranslator.FromHtml(sBgColor);
            string sFgColor = GetRegistryFgColor(); 
            txtMain.ForeColor = System.Drawing.ColorTranslator.FromHtml(sFgColor);

            string sFont = GetRegistryFont();
            // Only the exact strings "Large" and "Medium" are matched. Anything else, including a
            // missing value, gives Small at 8 points and replaces the 14.25-point designer font.
            if (sFont == "Large")
            {
                smallToolStripMenuItem.Checked = false;
                mediumToolStripMenuItem.Checked = false;
                largeToolStripMenuItem.Checked = true;
                txtMain.Font = new System.Drawing.Font("Courier New", 14);
            }
            else if (sFont == "Medium")
            {
                smallToolStripMenuItem.Checked = false;
                mediumToolStripMenuItem.Checked = true;
                largeToolStripMenuItem.Checked = false;
                txtMain.Font = new System.Drawing.Font("Courier New", 12);
            }
            else
            {
                smallToolStripMenuItem.Checked = true;
                mediumToolStripMenuItem.Checked = false;
                largeToolStripMenuItem.Checked = false;
                txtMain.Font = new System.Drawing.Font("Courier New", 8);
            }

            // The " w/Header" suffix is added only when header scanning is on and the device
            // string is exactly "DSM/ENCL/RAD" or "ENCL".
            this.toolStripStatusLabel2.Text = "Device: " + this.config.sDevice;
            if (this.config.bBinScanHeader && this.config.sDevice == "DSM/ENCL/RAD")
            {
                this.toolStripStatusLabel2.Text = "Device: " + this.config.sDevice + " w/Header";
            }
            if (this.config.bBinScanHeader && this.config.sDevice == "ENCL")
            {
                this.toolStripStatusLabel2.Text = "Device: " + this.config.sDevice + " w/Header";
            }
            // The Multiple Unit Control menu item is visible only for the "MPS" device.
            // configurationToolStripMenuItem_Click repeats this check after every settings change.
            if (this.config.sDevice == "MPS")
            {
                System.Console.WriteLine("Device is MPS");
                this.toolStripMenuItem5.Visible = true;
            }
            else
            {
                System.Console.WriteLine("Device is not MPS");
                this.toolStripMenuItem5.Visible = false;
            }
            this.toolStripStatusLabel3.Text = "Byte Count: 0";
            this.toolStripStatusLabel4.Text = "IP Address: " + this.config.sIpAdd;
            // Byte count is shown only while binary capture runs. The device label is shown only
            // during conversion.
            this.toolStripStatusLabel3.Visible = false;
            this.toolStripStatusLabel2.Visible = false;
            // Bar graph support depends on a local file check. The result also sets the window
            // title.
            this.bAllowGraph = this.TestForBarGraph();
            if (this.bAllowGraph)
            {
                this.barGraphToolStripMenuItem.Visible = true;
                this.Text = "ScanTel with Bar Graph";
            }
            else
            {
                this.barGraphToolStripMenuItem.Visible = false;
                this.Text = "ScanTel";
            }
            this.openCaptureFileToolStripMenuItem.Enabled = true;
            // Upload stays disabled until the Connect path enables it.
            this.uploadFileToolStripMenuItem.Enabled = false; 

            this.sBinDataFile = "";
            this.sAscDataFile = "";
            this.barGraph = null;
            this.timer2.Enabled = false;

            // A non-empty path means conversion-only start-up: the file is converted in a modal
            // BinCvt and the application exits afterwards. Callers pass an empty string for a
            // normal interactive start.
            if (cvtfile != "")
            {
                BinCvt cv = new BinCvt(cvtfile, this.config.bDebug, this.config.bBinScanHeader, this.config.sDevice, true);
                cv.ShowDialog();
                cv.Dispose();
                System.Console.WriteLine("Exit bin cvt1");
                this.toolStripStatusLabel2.Visible = false;
                // The exit is left to timer2's first tick, one second after the form starts
                // processing messages. timer2_Tick then calls Application.Exit.
                this.timer2.Interval = (1000);
                this.timer2.Enabled = true;
            }
        }

        /// <summary>
        /// Derives an application name from the sender's text and logs the exception with its full
        /// stack text. Non-terminating exceptions are ignored here.
        /// </summary>
        private void ExHandler(object sender, UnhandledExceptionEventArgs args)
        {
            // Example: sender text "Name:ScanTel.exe" splits on '.' to "Name:ScanTel", then on ':'
            // to "ScanTel". The text must contain ':' before its first '.', otherwise index 1 does
            // not exist.
            string sAppName = sender.ToString().Split('.')[0].Split(':')[1];
            Exception e = (Exception)args.ExceptionObject;
            if (args.IsTerminating) // crash
            {
                CrashLog(sAppName, "Fatal Exception: " + e.Message + "\r\n" + e.ToString());
            }
        }

        private void CrashLog(string sAppName, string sLogMsg)
        {
            // The log folder is <Documents>\<app>\debug and is created on demand.
            string sEventsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\" + sAppName + "\\debug";
            try
            {
                if (!Directory.Exists(sEventsPath))
                {
                    Directory.CreateDirectory(sEventsPath);
                }

                string sDateStr = DateTime.Now.ToString("yyMMdd");
                string sTimeStr = DateTime.Now.ToString("HHmmss");
                // One file per second of crash time, for example ScanTel_crash_yyMMdd_HHmmss.log.
                // AppendAllText means two crashes in the same second share a file.
                string sFile = sEventsPath + "\\" + sAppName + "_crash_" + sDateStr + "_" + sTimeStr + ".log";
                File.AppendAllText(sFile, DateTime.Now.ToShortDateString() + "," + DateTime.Now.TimeOfDay.ToString() + "," + sAppName + "," + sLogMsg + "\r\n");
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: {0}", e.ToString());
            }
        }

        /// <summary>
        /// Replaces the whole text box content and marshals to the UI thread when needed.
        /// </summary>
        private void SetText(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            if (this.txtMain.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                this.txtMain.Text = text; 
            }
        }

        /// <summary>
        /// Appends device text from any thread. Invoke blocks the caller until the UI thread has
        /// appended.
        /// </summary>
        public void AppendText(string text)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            if (this.txtMain.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(AppendText);
                this.Invoke(d, new object[] { text });
            }
            else
            {
                // The box is capped by MaxLength 5000 from the designer. Example: 4990 existing
                // characters plus 20 new would exceed it, so the box is emptied and only the 20
                // new characters remain.
                if (txtMain.Text.Length + text.Length > txtMain.MaxLength)
                {
                    System.Console.WriteLine("Clearing " + txtMain.MaxLength.ToString() + " " + txtMain.Text.Length.ToString());
                    txtMain.Clear(); 
                }
                this.txtMain.AppendText(text);
            }
        }

        /// <summary>
        /// Resets the screen buffer to 100 blank 80-column lines, each ending in CR LF.
        /// </summary>
        public void FillMainBuf()
        {
            int n = 0; 
            for (int j = 0; j < nScreenRows; j++)
            {
                for (int i = 0; i < nScreenCols; i++)
                {
                    // Columns 80 and 81 of every row hold the line break, so each row is 82
                    // characters.
                    if (i == 80)
                    {
                        cMainText[n++] = '\r'; 
                    }
                    else if (i == 81)
                    {
                        cMainText[n++] = '\n';
                    }
                    else
                    {
                        cMainText[n++] = ' ';
                    }
                }
            }
            // n is 8200 here, the last index of cMainText. net.nPos is not touched, so the caller
            // decides where writing restarts.
            cMainText[n] = Convert.ToChar(0); 
            // With nPosMax at 0, WriteFormatText shows nothing until characters are written again.
            net.nPosMax = 0; 
        }

        /// <summary>
        /// Fills the client area below the menu and above the status strip. The designer size of
        /// 138×58 is only a placeholder.
        /// </summary>
        private void MainResized(object sender, EventArgs e)
        {
            this.txtMain.Width = this.ClientSize.Width;
            this.txtMain.Height = this.ClientSize.Height - this.menuStrip1.Height - this.statusStrip1.Height;
        }

        /// <summary>
        /// The same sizing runs on Shown, because Resize may not fire before the form first
        /// appears.
        /// </summary>
        private void MainOpen(object sender, EventArgs e)
        {
            this.txtMain.Width = this.ClientSize.Width;
            this.txtMain.Height = this.ClientSize.Height - this.menuStrip1.Height - this.statusStrip1.Height;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("ScanTel, Version " + sVersion + " Lorrotia (c) 2015");
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Modal, so the labels below are refreshed after the user closes the settings dialog.
        /// </summary>
        private void configurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            config.ShowDialog();
            this.toolStripStatusLabel2.Text = "Device: " + this.config.sDevice;
            if (this.config.bBinScanHeader && this.config.sDevice == "DSM/ENCL/RAD")
            {
                this.toolStripStatusLabel2.Text = "Device: " + this.config.sDevice + " w/Header";
            }
            if (this.config.bBinScanHeader && this.config.sDevice == "ENCL")
            {
                this.toolStripStatusLabel2.Text = "Device: " + this.config.sDevice + " w/Header";
            }
            // While connected, the label keeps showing the address currently in use rather than
            // the newly entered one.
            if (!this.net.bOpen)
            {
                this.toolStripStatusLabel4.Text = "IP Address: " + this.config.sIpAdd;
            }
            if (this.config.sDevice == "MPS")
            {
                this.toolStripMenuItem5.Visible = true;
            }
            else
            {
                this.toolStripMenuItem5.Visible = false;
            }
        }

        /// <summary>
        /// The menu caption is the connection state: "Connect" starts a connection and anything
        /// else disconnects.
        /// </summary>
        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (connectToolStripMenuItem.Text.Equals("Connect"))
            {
                // The event is reset before connecting so that NetMgr's WaitOne waits for Net to
                // signal again rather than returning at once.
                Net.eDevConnected.Reset();
                toolStripStatusLabel1.Text = "Connect Status: Connecting...";
                connectToolStripMenuItem.Text = "Disconnect";
                uploadFileToolStripMenuItem.Enabled = true; 
                // Called on the UI thread here, so the window does not repaint for up to the
                // 2-second wait in NetMgr.
                NetMgr(); 
                if (this.barGraph != null)
                {
                    if (this.barGraph.Visible)
                    {
                        this.barGraph.EnableCommand(true); 
                    }
                }
            }
            else
            {
                toolStripStatusLabel1.Text = "Connect Status: Disconnecting...";
                connectToolStripMenuItem.Text = "Connect";
                uploadFileToolStripMenuItem.Enabled = false; 
                toolStripStatusLabel4.Text = "IP Address: " + this.config.sIpAdd;
                // Releases anything still waiting for a connection before the socket is closed.
                Net.eDevConnected.Set(); 
                net.CloseSocket();
                net.bOpen = false;
                if (this.barGraph != null)
                {
                    if (this.barGraph.Visible)
                    {
                        this.barGraph.EnableCommand(false);
                    }
                }
            }
         }

        /// <summary>
        /// Starts a connection to the configured address and waits up to 2000 ms for Net to signal
        /// eDevConnected. The outcome is then judged from net.nState.
        /// </summary>
        private void NetMgr()
        {
            System.Console.WriteLine("Starting thread NetMgr"); 
            net.Connect(config.sIpAdd); 
            Net.eDevConnected.WaitOne(2000);
            
            // The outcome is shown on the UI thread, also when a key press started the connect on
            // a background thread.
            this.Invoke((MethodInvoker)delegate
            {
                // A state of 1 or below after the wait is treated as a timeout. The UI is reverted
                // and the socket is closed.
                if (net.nState <= 1)
                {
                    toolStripStatusLabel1.Text = "Connect Status: Timed out";
                    connectToolStripMenuItem.Text = "Connect";
                    uploadFileToolStripMenuItem.Enabled = false;
                    System.Console.WriteLine("Connection timed out");
                    Net.eDevConnected.Set(); 
                    net.CloseSocket();
                    net.bOpen = false;
                }
                else
                {
                    toolStripStatusLabel1.Text = "Connect Status: Connected";
                    // The address is stored in the registry only after a successful connection.
                    config.SetRegistryIp(config.sIpAdd); 
                }
            });
            System.Console.WriteLine("Exit thread NetMgr");  
        }

        /// <summary>
        /// Puts one received byte into the screen buffer at net.nPos and tracks the highest
        /// position written.
        /// </summary>
        public void WriteCharCurrent(byte cByte)
        {
            try
            {
                // An index outside cMainText, 8201 slots, throws before nPos is incremented. The
                // catch logs it, the byte is lost and the position stays unchanged.
                cMainText[net.nPos] = Convert.ToChar(cByte);
                net.nPos++;
                if (net.nPos > net.nPosMax)
                {
                    net.nPosMax = net.nPos;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR: Write char current " + e.ToString());
            }
        }

        /// <summary>
        /// Shows the screen buffer in the text box. Callers on other threads are marshalled to the
        /// UI thread and blocked until it finishes.
        /// </summary>
        public void WriteFormatText(bool bFlush)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            if (this.txtMain.InvokeRequired)
            {
                WriteFormatTextCallback d = new WriteFormatTextCallback(WriteFormatText);
                this.Invoke(d, new object[] { bFlush });
            }
            else
            {
                if (bFlush == false)
                {
                    // A throttled redraw runs only when nTimerTick is 0, then timer1 clears the
                    // flag on its next tick. The designer leaves its Interval at the Windows Forms
                    // default of 100 ms. Calls made before that tick draw nothing.
                    if (nTimerTick == 0)
                    {
                        this.timer1.Stop();
                        // Only the first nPosMax characters are shown, so blank buffer rows past
                        // the last write are not displayed.
                        string sBuffer = new string(this.cMainText, 0, this.net.nPosMax);
                        this.txtMain.Text = sBuffer;
                        this.Update();
                        this.nTimerTick = 1; 
                        this.timer1.Start();
                    }
                }
                else
                {
                    // A flush redraws at any time, ignoring the throttle, and puts the caret at
                    // the end of the text.
                    string sBuffer = new string(this.cMainText, 0, this.net.nPosMax);
                    this.txtMain.Text = sBuffer;
                    this.txtMain.Select(this.txtMain.Text.Length, 0); 
                    System.Console.WriteLine("Position at " + this.txtMain.Text.Length.ToString()); 
                    this.Update(); 
                } 
            }
        }

        /// <summary>
        /// The caption acts as the state: the start caption opens a capture file, and any other
        /// caption closes the current one.
        /// </summary>
        private void openCaptureFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openCaptureFileToolStripMenuItem.Text == "Start Binary Capture File....")
            {
                ofd.Filter = "Data Files (*.dat)|*.dat|All files (*.*)|*.*";
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    sBinDataFile = ofd.FileName;
                    // On success, the byte count is zeroed and shown, and UDP reception starts on
                    // the configured port. Upload is disabled while capturing.
                    if (net.CreateBinFile(sBinDataFile))
                    {
                        openCaptureFileToolStripMenuItem.Text = "Close Binary Capture File";
                        this.Update();
                        captureASCIIToFileToolStripMenuItem.Enabled = true;
                        uploadFileToolStripMenuItem.Enabled = false; 
                        toolStripStatusLabel5.Text = "File Capture: " + Path.GetFileName(sBinDataFile);
                        net.lTotalBytes = 0;
                        toolStripStatusLabel3.Text = "Byte Count: " + net.lTotalBytes.ToString();
                        toolStripStatusLabel3.Visible = true;
                        net.UdpReceive(config.nPort);
                        System.Console.WriteLine("Openend binary file");
                    }
                    else
                    {
                        toolStripStatusLabel5.Text = "Could not create file: " + Path.GetFileName(sBinDataFile);
                    }
                }
                else
                {
                    // Cancelling the dialog clears the file name and turns the capture indicators
                    // off.
                    sBinDataFile = "";
                    toolStripStatusLabel5.Text = "File Capture: Off";
                    toolStripStatusLabel3.Visible = false;
                }
            }
            else
            {
                openCaptureFileToolStripMenuItem.Text = "Start Binary Capture File....";
                this.Update();
                openCaptureFileToolStripMenuItem.Enabled = true;
                captureASCIIToFileToolStripMenuItem.Enabled = true;
                // Upload is enabled again only if the socket is still open.
                if (net.bOpen  == true)
                {
                    uploadFileToolStripMenuItem.Enabled = true; 
                }
                else
                {
                    uploadFileToolStripMenuItem.Enabled = false; 
                }
                toolStripStatusLabel5.Text = "File Capture: Off";
                toolStripStatusLabel3.Visible = false;
                System.Console.WriteLine("Closing binary file");
                net.CloseBinFile();
            }
        }

        /// <summary>
        /// Both ASCII capture submenu items route here. The sender decides whether typed input is
        /// captured along with device output.
        /// </summary>
        private void captureASCIIToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender == this.deviceInputOutputToolStripMenuItem)
            {
                bCaptureInput = true;
            }
            else if (sender == this.deviceOutputOnlyToolStripMenuItem)
            {
                bCaptureInput = false;
            }
            
            // The start path runs only while the parent caption reads "Start ASCII Capture File".
            if (captureASCIIToFileToolStripMenuItem.Text == "Start ASCII Capture File")
            {
                ofd.Filter = "Text Files (*.txt)|*.txt";
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    sAscDataFile = ofd.FileName;
                    if (net.CreateAscFile(sAscDataFile, this.bCaptureInput))
                    {
                        captureASCIIToFileToolStripMenuItem.Text = "Close ASCII Capture File";
                        // captureASCIIToFileStop is attached to the parent item's Click and the
                        // submenu items are hidden, so the next click on the parent stops the
                        // capture.
                        captureASCIIToFileToolStripMenuItem.Click += new System.EventHandler(captureASCIIToFileStop);
                        this.deviceInputOutputToolStripMenuItem.Enabled = false;
                        this.deviceInputOutputToolStripMenuItem.Visible = false;
                        this.deviceOutputOnlyToolStripMenuItem.Enabled = false;
                        this.deviceOutputOnlyToolStripMenuItem.Visible = false;

                        this.Update();
                        // Binary capture and upload are disabled while ASCII capture runs.
                        openCaptureFileToolStripMenuItem.Enabled = false;
                        uploadFileToolStripMenuItem.Enabled = false; 
                        toolStripStatusLabel5.Text = "File Capture: " + Path.GetFileName(sAscDataFile);
                    }
                    else
                    {
                        toolStripStatusLabel5.Text = "Could not create file: " + Path.GetFileName(sAscDataFile);
                    }
                }
                else
                {
                    sAscDataFile = "";
                    toolStripStatusLabel5.Text = "File Capture: Off";
                }
            }
        }

        /// <summary>
        /// Ends ASCII capture: restores the caption and submenu items, then closes the file through
        /// Net.
        /// </summary>
        private void captureASCIIToFileStop(object sender, EventArgs e)
        {
            captureASCIIToFileToolStripMenuItem.Text = "Start ASCII Capture File";
            // Delegates compare equal by target and method, so this new delegate removes the one
            // added when capture started.
            captureASCIIToFileToolStripMenuItem.Click -= new System.EventHandler(captureASCIIToFileStop);
            this.deviceInputOutputToolStripMenuItem.Enabled = true;
            this.deviceInputOutputToolStripMenuItem.Visible = true;
            this.deviceOutputOnlyToolStripMenuItem.Enabled = true;
            this.deviceOutputOnlyToolStripMenuItem.Visible = true;

            openCaptureFileToolStripMenuItem.Enabled = true;

            if (net.bOpen == true)
            {
                uploadFileToolStripMenuItem.Enabled = true;
            }
            else
            {
                uploadFileToolStripMenuItem.Enabled = false;
            }
            sAscDataFile = "";
            toolStripStatusLabel5.Text = "File Capture: Off";
            net.CloseAscFile();
        }

        /// <summary>
        /// Converts each selected file in turn. Each BinCvt dialog is modal and is disposed before
        /// the next file opens.
        /// </summary>
        private void openFileToConvertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            rfd.Filter = "Data Files (*.dat)|*.dat|All files (*.*)|*.*";
            rfd.Multiselect = true;
            if (rfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                toolStripStatusLabel2.Visible = true;
                String[] sBinDataFileList = rfd.FileNames;
                for (int i = 0; i < sBinDataFileList.Length; i++)
                { 
                    sBinDataFile = sBinDataFileList[i];
                    BinCvt cv = new BinCvt(sBinDataFile, this.config.bDebug, this.config.bBinScanHeader, this.config.sDevice, false);
                    cv.ShowDialog();
                    System.Console.WriteLine("Exit bin cvt " + i.ToString() + " File Name " + sBinDataFileList[i]);
                    cv.Dispose();
                    System.Console.WriteLine("Exit bin cvt1");
                    toolStripStatusLabel2.Visible = false;
                } 
            }
        }

        /// <summary>
        /// Marshals to the UI thread when needed and empties the text box. The screen buffer is not
        /// touched.
        /// </summary>
        public void ClearText()
        {
            if (this.txtMain.InvokeRequired)
            {
                ClearTextCallback d = new ClearTextCallback(ClearText);
                this.Invoke(d);
            }
            else
            {
                this.txtMain.Clear();
            }
        }

        /// <summary>
        /// Re-arms the WriteFormatText throttle and stops the timer until the next throttled redraw
        /// starts it.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.nTimerTick = 0; 
            this.timer1.Stop(); 
        }

        /// <summary>
        /// Keys typed in the text box are sent to the device. The event is not marked handled, so
        /// the character also appears locally.
        /// </summary>
        private void txtMain_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A key press ends formatted output mode: the buffer is flushed to the screen before
            // the key is sent.
            if (net.bFormat)
            {
                net.bFormat = false;
                net.bInControl = false;
                this.WriteFormatText(true);
                System.Console.WriteLine("KB Ended format");
            }
            if (net.bOpen)
            {
                net.Send(e.KeyChar.ToString());
            }
            else
            {
                // When not connected, a key press starts a connection instead, and that key is not
                // sent.
                if (connectToolStripMenuItem.Text.Equals("Connect"))
                {
                    toolStripStatusLabel1.Text = "Connect Status: Connecting...";
                    connectToolStripMenuItem.Text = "Disconnect";

                    // Runs on a background thread so the UI stays responsive. NetMgr returns its
                    // result to the UI through Invoke. Being a background thread, it does not keep
                    // the process alive.
                    workNetThread = new Thread(new ThreadStart(NetMgr));
                    workNetThread.IsBackground = true;
                    workNetThread.Start();
                }
            }
        }

        /// <summary>
        /// Each size handler sets the check marks, stores the choice and applies the font. The
        /// stored names match those the constructor compares.
        /// </summary>
        private void smallToolStripMenuItem_Click(object sender, EventArgs e)
        {
            smallToolStripMenuItem.Checked = true;
            mediumToolStripMenuItem.Checked = false;
            largeToolStripMenuItem.Checked = false;
            SetRegistryFont("Small");
            txtMain.Font = new System.Drawing.Font("Courier New", 8);
        }

        private void mediumToolStripMenuItem_Click(object sender, EventArgs e)
        {
            smallToolStripMenuItem.Checked = false;
            mediumToolStripMenuItem.Checked = true;
            largeToolStripMenuItem.Checked = false;
            SetRegistryFont("Medium");
            txtMain.Font = new System.Drawing.Font("Courier New", 12);
        }

        private void largeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            smallToolStripMenuItem.Checked = false;
            mediumToolStripMenuItem.Checked = false;
            largeToolStripMenuItem.Checked = true;
            SetRegistryFont("Large");
            txtMain.Font = new System.Drawing.Font("Courier New", 14);
        }
        /// <summary>
        /// OpenSubKey returns null when the key is missing, so GetValue throws and the catch falls
        /// back to white.
        /// </summary>
        private string GetRegistryBgColor()
        {
            string tData = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.White);
            try
            {
                tData = (string)Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\ScanTel").GetValue("BGCC", tData);
                System.Console.WriteLine("Last BG color was " + tData); 
            }
            catch
            {
                System.Console.WriteLine("Registry for BGC address not found");
                tData = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.White);
            }
            return tData;
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it, so the first save works without setup.
        /// </summary>
        private void SetRegistryBgColor(string sBgColor)
        {
            try
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ScanTel").SetValue("BGCC", sBgColor);
            }
            catch
            {
                System.Console.WriteLine("Error writing BGC to registry");
            }
        }

        /// <summary>
        /// Same fallback as the background colour, with black as the default.
        /// </summary>
        private string GetRegistryFgColor()
        {
            string tData = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
            try
            {
                tData = (string)Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\ScanTel").GetValue("FGCC", tData);
                System.Console.WriteLine("Last FG color was " + tData); 
            }
            catch
            {
                System.Console.WriteLine("Registry for FGCC not found");
                tData = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
            }

            return tData;
        }

        private void SetRegistryFgColor(string sFgColor)
        {
            try
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ScanTel").SetValue("FGCC", sFgColor);
            }
            catch
            {
                System.Console.WriteLine("Error writing FGCC to registry");
            }
        }

        /// <summary>
        /// Uses CreateSubKey, so reading the font also creates the key when it is missing. A
        /// missing value yields "Small".
        /// </summary>
        private string GetRegistryFont()
        {
            string tData = "Small";
            try
            {
                tData = (string)Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ScanTel").GetValue("Font", "Small");
            }
            catch
            {
                System.Console.WriteLine("Registry for font not found");
            }
            return tData;
        }

        private void SetRegistryFont(string sFont)
        {
            try
            {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ScanTel").SetValue("Font", sFont);
            }
            catch
            {
                System.Console.WriteLine("Error writing font to registry");
            }
        }

        /// <summary>
        /// Starts or stops an upload, using the caption as state. Once started, tmrUpload sends one
        /// line per tick.
        /// </summary>
        private void uploadFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (uploadFileToolStripMenuItem.Text == "Upload ASCII File....")
            {
                rfd.Filter = "All Files (*.*)|*.*";
                if (rfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    sUploadFile = rfd.FileName;
                    if (System.IO.File.Exists(sUploadFile))
                    {
                        uploadFileToolStripMenuItem.Text = "Stop upload";
                        this.Update();
                        captureASCIIToFileToolStripMenuItem.Enabled = true;
                        openCaptureFileToolStripMenuItem.Enabled = false;
                        toolStripStatusLabel5.Text = "File Upload: " + Path.GetFileName(sUploadFile);

                        // The stream stays open across ticks and is closed by the stop branch, end
                        // of file or an error.
                        stUpload = File.OpenRead(sUploadFile);
                        // A configured delay below 1 makes the Interval setter throw.
                        tmrUpload.Interval = config.nUpLoadDelayMs;
                        tmrUpload.Start();
                    }
                    else
                    {
                        toolStripStatusLabel5.Text = "Could not find file: " + Path.GetFileName(sUploadFile);
                    }
                }
                else
                {
                    sUploadFile = "";
                    toolStripStatusLabel5.Text = "File Capture: Off";
                }
            }
            else
            {
                uploadFileToolStripMenuItem.Text = "Upload ASCII File....";
                this.tmrUpload.Stop();
                stUpload.Close();
                captureASCIIToFileToolStripMenuItem.Enabled = true;
                openCaptureFileToolStripMenuItem.Enabled = true;

                if (net.bOpen == true)
                {
                    uploadFileToolStripMenuItem.Enabled = true;
                }
                else
                {
                    uploadFileToolStripMenuItem.Enabled = false;
                }
                toolStripStatusLabel5.Text = "File Capture: Off";
            }
        }

        /// <summary>
        /// Sends bytes one at a time up to and including '\n', then echoes the line locally.
        /// ReadByte returns -1 at end of stream, which ends the upload and closes the file.
        /// </summary>
        private void tmrUpload_Tick(object sender, EventArgs e)
        {
            // Bytes map straight to characters 0–255. The echo uses the text box's own AppendText,
            // so the form's 5000-character clearing does not apply.
            int b;
            char c;
            StringBuilder sb = new StringBuilder();
            try
            {
                do
                {
                    b = stUpload.ReadByte();
                    // Example with the file "AB\nC": the first tick sends A, B and \n and echoes
                    // "AB\n". The second tick sends C, reaches -1 and stops without echoing "C".
                    if (b == -1)
                    {
                        System.Console.WriteLine("End of file");
                        this.tmrUpload.Stop();
                        stUpload.Close();
                        uploadFileToolStripMenuItem.Text = "Upload ASCII File....";
                        captureASCIIToFileToolStripMenuItem.Enabled = true;
                        openCaptureFileToolStripMenuItem.Enabled = true;
                        toolStripStatusLabel5.Text = "File Capture: Off";
                        return; 
                    }
                    else
                    {
                        c = Convert.ToChar(b);
                        sb.Append(c);
                        net.Send(c.ToString());
                    }
                } while (c != '\n');
                this.txtMain.AppendText(sb.ToString());
            }
            catch
            {
                System.Console.WriteLine("Error reading file");
                this.tmrUpload.Stop();
                stUpload.Close();
                uploadFileToolStripMenuItem.Text = "Upload ASCII File....";
                captureASCIIToFileToolStripMenuItem.Enabled = true;
                openCaptureFileToolStripMenuItem.Enabled = true;
                toolStripStatusLabel5.Text = "File Capture: Off";
            }  
        }

        /// <summary>
        /// Enabled from start-up by the designer at 500 ms, so the count refreshes twice a second
        /// even while its label is hidden.
        /// </summary>
        private void tmrBinStat_Tick(object sender, EventArgs e)
        {
            this.toolStripStatusLabel3.Text = "Byte Count: " + net.lTotalBytes.ToString();
            this.Update(); 
        }

        private void clearScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ClearText();
        }

        /// <summary>
        /// Zeroes Net's running total and shows it at once instead of waiting for the next status
        /// tick.
        /// </summary>
        private void clearByteCountToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.net.lTotalBytes = 0;
            this.toolStripStatusLabel3.Text = "Byte Count: " + net.lTotalBytes.ToString();
            this.Update();
        }

        /// <summary>
        /// Toggles the check mark and mirrors it into net.bBlock.
        /// </summary>
        private void blockWriteToScreenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (blockWriteToScreenToolStripMenuItem.Checked)
            {
                blockWriteToScreenToolStripMenuItem.Checked = false;
                this.net.bBlock = false; 
            }
            else
            {
                blockWriteToScreenToolStripMenuItem.Checked = true;
                this.net.bBlock = true;
            }
        }

        /// <summary>
        /// Each click opens a new BarGraph. Only the most recent one is kept in barGraph and
        /// disposed when the form closes.
        /// </summary>
        private void barGraphToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CallbackBarGraphOpenType bar = new CallbackBarGraphOpenType(net.CallbackBarGraphOpen);
            barGraph = new BarGraph(bar, config, net);
            barGraph.Show();
        }

        public bool TestForBarGraph()
        {
            bool bValid = false;
            try
            {
                // The path is relative to the current working directory. A missing or unreadable
                // file lands in the catch and gives false.
                FileStream aFile = File.OpenRead("bargraph.txt");
                StreamReader sr = new StreamReader(aFile);
                string sLine = sr.ReadLine();
                // The first line must be exactly "42", with no surrounding text.
                if (sLine == "42")
                {
                    bValid = true;
                }
                sr.Close();
                aFile.Close();
            }
            catch
            {
                bValid = false;
            }
            System.Console.WriteLine("Bar Graph is " + bValid.ToString());
            return bValid;
        }

        /// <summary>
        /// Used only in conversion-only start-up to close the application after conversion.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            System.Console.WriteLine("Exit app");
            Application.Exit();
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {

            System.Console.WriteLine("Opening binary window");
            // Shows the same reused dialog each time.
            multibinctrl.ShowDialog(); 
        }

        /// <summary>
        /// Both colour handlers share colorDialog1, so it opens with the last colour picked by
        /// either.
        /// </summary>
        private void colorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                txtMain.BackColor = colorDialog1.Color;
                System.Console.WriteLine("BG Color is : " + System.Drawing.ColorTranslator.ToHtml(txtMain.BackColor));
                SetRegistryBgColor(System.Drawing.ColorTranslator.ToHtml(txtMain.BackColor));
            }
        }

        private void fontColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (colorDialog1.ShowDialog() == DialogResult.OK)
            {
                txtMain.ForeColor = colorDialog1.Color;
                System.Console.WriteLine("FG Color is : " + System.Drawing.ColorTranslator.ToHtml(txtMain.ForeColor));
                SetRegistryFgColor(System.Drawing.ColorTranslator.ToHtml(txtMain.ForeColor));
            }
        }

        private void eventFormClosing(object sender, FormClosingEventArgs e)
        {

            // Only a user-initiated close is refused while locked. Closes for other reasons, such
            // as Application.Exit or system shutdown, continue.
            if (null != this.lockUi && CloseReason.UserClosing == e.CloseReason && this.lockUi.IsLocked)
            {
                MessageBox.Show("UI is locked");
                e.Cancel = true; 
                return;
            }
            if (null != this.net)
            {
                // Capture files and the socket are closed before the objects that may use them are
                // disposed.
                net.CloseBinFile();
                net.CloseAscFile();
                net.CloseSocket();
            }
            if (null != this.barGraph)
            {
                barGraph.Dispose(); 
            }
            if (null != this.workNetThread)
            {
                this.workNetThread.Abort(); 
            }
            this.ofd.Dispose();
            this.rfd.Dispose();
            this.config.Dispose();
            this.multibinctrl.Dispose(); 
            // Both events are set so that any thread blocked in WaitOne on them is released before
            // the form goes away.
            eUdpRcv.Set(); 
            Net.eDevConnected.Set(); 

            net.bOpen = false; 
            this.timer2.Dispose();
            this.timer1.Dispose();

            System.Console.WriteLine("eventFormClosing");
        }

        /// <summary>
        /// HandleLockUi disposes the dialog on unlock, which is why a disposed instance is replaced
        /// before showing.
        /// </summary>
        private void lockUiButton_Click(object sender, EventArgs e)
        {
            
            if (this.lockUi == null || this.lockUi.IsDisposed == true)
            {
                this.lockUi = new LockUi(this);
            }
            this.lockUi.ShowDialog();
        }

        /// <summary>
        /// Called with a LockUi as sender. The cast throws for any other sender.
        /// </summary>
        internal void HandleLockUi(Object sender, EventArgs e)
        {
            LockUi lockui = (LockUi)sender;
            if (lockui.IsLocked)
            {
                this.btnLockUi.Text = "UI Locked";
                this.btnLockUi.BackColor = Color.LightCoral;
                this.btnLockUi.ForeColor = Color.Maroon;
                // Locking disables every top-level control except this button, so the button stays
                // usable for unlocking.
                ControlsEnable(false);
            }
            else
            {
                this.btnLockUi.Text = "Lock UI";
                this.btnLockUi.BackColor = System.Drawing.SystemColors.Control;
                this.btnLockUi.ForeColor = System.Drawing.SystemColors.ControlText;

                // Setting lockui to null clears only the local variable. The field still points to
                // the disposed dialog until the next Lock UI click replaces it.
                lockui.Dispose();
                lockui = null; 
                ControlsEnable(true);
            } 
        }

        /// <summary>
        /// Walks only this form's direct children (menu strip, text box, status strip and button)
        /// and skips the button by comparing Name.
        /// </summary>
        void ControlsEnable(bool bEnable)
        {
            foreach (Control control in this.Controls)
            {
                if (control.Name != this.btnLockUi.Name)
                {
                    control.Enabled = bEnable;
                } 
            }
        }
        
        private void main_Load(object sender, EventArgs e)
        {

        }
    }
}
