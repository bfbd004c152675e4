/*
 * Shows a horizontal bar graph of up to 512 channel values. The values come either from binary UDP
 * packets handed to DisplayMgr or from rows of a CSV file played back on a timer. Both sources
 * write into the shared fVal array, nFrame and nNumDeviceChan. On each tick, timer1_Tick reads the
 * next file row when a file is open and then invalidates the form, and BarGraph_Paint draws the
 * visible window of channels against a rounded full-scale value. Keys scroll the window and
 * control playback, and the Commands menu sends text commands over the network, some from a worker
 * thread that waits for status replies delivered through ExtractStatus.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;

namespace Zenvato
{
    public partial class BarGraph : Form
    {
        /// <summary>
        /// Its sDevice string selects the packet parser in DisplayMgr, and bBinScanHeader decides
        /// whether a 136-byte header is skipped.
        /// </summary>
        private Config config;
        /// <summary>
        /// Its bOpen flag decides whether Scan and Stop talk to the device or control file
        /// playback.
        /// </summary>
        private Net net;
        /// <summary>
        /// Size of fVal; it also caps the channel count read from a group packet.
        /// </summary>
        private const int MAX_CHAN = 512;
        /// <summary>
        /// Channels the current source provides, which the scroll keys and
        /// GetNumberOfDisplayChannels never go past: 512 after Init, 32 or the column count from
        /// ReadOneLine, the packet's count from ConvertGroupFiles, 16 from ConvertDsaFile_Bg.
        /// </summary>
        private int nNumDeviceChan;
        /// <summary>
        /// Zero-based channel index drawn in the top row.
        /// </summary>
        private int nStartDisplayChan;
        /// <summary>
        /// Upper limit on drawn rows, taken from the setup dialog.
        /// </summary>
        private int nMaxDisplayChan;
        /// <summary>
        /// File layout picked from the header row: 0 means each data row gives a fixed 32 channels,
        /// 1 means the channel count follows the row's column count.
        /// </summary>
        private int nFileDevice;

        /// <summary>
        /// Tracks whether playback is running; every place that toggles it also starts or stops
        /// timer1.
        /// </summary>
        private bool bRun;
        /// <summary>
        /// When set, the next tick clears bRun and stops the timer, then still does its own read
        /// and repaint once.
        /// </summary>
        private bool bRunOne;

        /// <summary>
        /// Set when reading ends, so Space can reopen the same file and play it again.
        /// </summary>
        private bool bEndOfFile;
        /// <summary>
        /// Number of leading cells in each CSV data row that are not channel values, set from the
        /// header row.
        /// </summary>
        private int nNumLeftCol;
        /// <summary>
        /// Frame number shown on screen: copied from packets, or counted up once per CSV data row.
        /// </summary>
        private UInt32 nFrame;
        /// <summary>
        /// Chooses which ladder findScaling uses.
        /// </summary>
        private int nPktType; // 0 for counts, 1 for engineering units
        /// <summary>
        /// Latest value per channel, index 0 upward; channel i is labelled i + 1 on screen.
        /// </summary>
        private float[] fVal = new float[MAX_CHAN];

        /// <summary>
        /// Horizontal geometry in pixels, recomputed on Load and Resize: fLeft is one eighth,
        /// fCenter one half and fRight seven eighths of the client width, so both halves of the bar
        /// area are equally wide.
        /// </summary>
        private float fCenter;
        private float fLeft;
        private float fRight;


        private float fHeight;

        /// <summary>
        /// Lowest usable y: the client bottom less the menu height and a 6 px margin; rows are
        /// fitted above it.
        /// </summary>
        private float fBottom;

        /// <summary>
        /// Bar pens; their colors are copied from the setup dialog on every paint and their widths
        /// follow transPen's width.
        /// </summary>
        private Pen color1Pen = new Pen(Color.Blue, 5);
        private Pen color2Pen = new Pen(Color.Black, 5);
        /// <summary>
        /// Draws a white stripe across the whole row behind each colored bar.
        /// </summary>
        private Pen transPen = new Pen(Color.White, 5);
        /// <summary>
        /// Points to one of the three fonts below, chosen by channel count in
        /// SetNumberOfDisplayChannels.
        /// </summary>
        private Font myFont;
        private Font myFont8 = new Font("Arial", 8, FontStyle.Regular);
        private Font myFont10 = new Font("Arial", 10, FontStyle.Regular);
        private Font myFont12 = new Font("Arial", 12, FontStyle.Regular);
        /// <summary>
        /// Row spacing in pixels; it must be set before GetNumberOfDisplayChannels divides by it,
        /// which Init ensures.
        /// </summary>
        private short nLineInc;
        private SolidBrush color1Brush = new SolidBrush(Color.Blue);
        private SolidBrush color2Brush = new SolidBrush(Color.Black);

        /// <summary>
        /// Written by ExtractStatus and read by the SendCommands worker thread.
        /// </summary>
        private bool bReady;
        private bool bScan;
        private bool bGotStatus;
        /// <summary>
        /// Code of the last Commands menu choice; SendCommands works from the copy passed to its
        /// thread.
        /// </summary>
        private int nCommandCode;

        //class variables used to hold current file and
        //StreamReader to manage the opening and closing of a file
        private System.IO.StreamReader sr = null;

        /// <summary>
        /// Invoked with true when the form loads and with false when it closes.
        /// </summary>
        private CallbackBarGraphOpenType callbackBarGraph;

        /// <summary>
        /// Path of the loaded CSV file, or empty when none; Home and Space reopen it.
        /// </summary>
        private string sCurrentFile;

        /// <summary>
        /// Supplies the channel limit, the playback dwell time and the two bar colors.
        /// </summary>
        public BarGraphSetUp barGraphSetUp = new BarGraphSetUp();

        /// <summary>
        /// InitializeComponent has to run first because Init uses the menu items and the timer it
        /// creates.
        /// </summary>
        public BarGraph(CallbackBarGraphOpenType pCallbackBarGraph, Config pConfig, Net pNet)
        {
            InitializeComponent();
            callbackBarGraph = pCallbackBarGraph;
            config = pConfig;
            net = pNet;
            Init();
        }

        private void Init()
        {
            // Double buffering with all painting done in WM_PAINT keeps the timer-driven repaints
            // from flickering.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Init also runs on every show and on Close, so a file still open is closed here.
            if (sr != null)
            {
                sr.Close();
            }
            sr = null;
            // Until a source reports its real channel count, all 512 slots can be scrolled.
            nNumDeviceChan = MAX_CHAN;
            nStartDisplayChan = 0;
            for (int i = 0; i < MAX_CHAN; i++)
            {
                fVal[i] = 0;
            }
            nFrame = 0;
            bRun = false;
            bRunOne = false;

            bEndOfFile = false;
            nMaxDisplayChan = barGraphSetUp.getChan();

            sCurrentFile = "";
            closeToolStripMenuItem.Enabled = false;
            openToolStripMenuItem.Enabled = true;

            // Sets row spacing, pen width and font so that layout and painting start with a
            // nonzero nLineInc.
            SetNumberOfDisplayChannels(nNumDeviceChan, nMaxDisplayChan);
            // With no file open, the running timer only repaints, which shows whatever packets
            // have written into fVal.
            bRun = true;
            timer1.Enabled = true;
            timer1.Start();
            Invalidate();
        }


        /// <summary>
        /// Advances file playback by one row when a file is open; with no file, it only repaints
        /// for live data.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (bRunOne)
            {
                bRun = false;
                timer1.Stop();
                bRunOne = false;
            }
            if (sr != null)
            {
                // False means end of stream or a read error; the reader is closed, and bEndOfFile
                // lets Space replay from the start.
                if (!ReadOneLine())
                {
                    sr.Close();
                    sr = null;
                    timer1.Enabled = false;
                    bRun = false;
                    bEndOfFile = true;
                    return;
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Draws each visible channel as one row, with even and odd channel indices in the two
        /// setup colors.
        /// </summary>
        private void BarGraph_Paint(object sender, PaintEventArgs e)
        {
            color1Brush.Color = barGraphSetUp.Color1;
            color2Brush.Color = barGraphSetUp.Color2;
            color1Pen.Color = barGraphSetUp.Color1;
            color2Pen.Color = barGraphSetUp.Color2;

            // The row count is limited by what fits above fBottom, by what is left after the start
            // channel and by the setup maximum.
            int nNumChan = GetNumberOfDisplayChannels(nStartDisplayChan, nNumDeviceChan, nMaxDisplayChan, fBottom);


            // Full scale comes only from the visible rows, so scrolling can change it; for
            // example, a visible maximum of 2.5 in engineering units gives a full scale of 5.
            float fMax = findMax(fVal, nStartDisplayChan, nNumChan);
            float fScaling = findScaling(fMax, nPktType);


            // The first row sits one line increment down; its text is drawn 25 px lower and its
            // bar 8 px below the text.
            int i = nStartDisplayChan;
            short sVertPos = nLineInc;

            while (i < (nStartDisplayChan + nNumChan))
            {
                if ((i % 2) == 0)
                {
                    // Value is right-aligned in 10 characters at fLeft - 75, with the 1-based
                    // channel number 20 px further left.
                    e.Graphics.DrawString(String.Format("{0,10:0.0000}", fVal[i]), myFont, color1Brush, fLeft - 75, sVertPos + 25);
                    e.Graphics.DrawString((i + 1).ToString(), myFont, color1Brush, fLeft - (75 + 20), sVertPos + 25);

                    // Bars start at fCenter and the right half's width is full scale in both
                    // directions. Example: width 1040 gives fLeft 130, fCenter 520, fRight 910 and
                    // a range of 390; a value of 2.5 at full scale 5 is 195 px long and ends at
                    // 715, while -2.5 ends at 325. fScaling is never below 0.3, so the division
                    // never divides by zero.
                    float fDisplayRange = fRight - fCenter;
                    float fBarLength = (fVal[i] * fDisplayRange) / fScaling;
                    float fPoint = fCenter + fBarLength;

                    e.Graphics.DrawLine(transPen, fLeft, sVertPos + 25 + 8, fRight, sVertPos + 25 + 8);
                    e.Graphics.DrawLine(color1Pen, fCenter, sVertPos + 25 + 8, fPoint, sVertPos + 25 + 8);
                }
                else
                {
                    // Same layout as the even rows, drawn in the second color.
                    e.Graphics.DrawString(String.Format("{0,10:0.0000}", fVal[i]), myFont, color2Brush, fLeft - 75, sVertPos + 25);
                    e.Graphics.DrawString((i + 1).ToString(), myFont, color2Brush, fLeft - (75 + 20), sVertPos + 25);

                    float fDisplayRange = fRight - fCenter;
                    float fBarLength = (fVal[i] * fDisplayRange) / fScaling;
                    float fPoint = fCenter + fBarLength;

                    e.Graphics.DrawLine(transPen, fLeft, sVertPos + 25 + 8, fRight, sVertPos + 25 + 8);
                    e.Graphics.DrawLine(color2Pen, fCenter, sVertPos + 25 + 8, fPoint, sVertPos + 25 + 8);
                }

                sVertPos += nLineInc;
                i++;
            }

            // Side panel right of the bars: full scale, visible maximum and frame number on
            // successive lines.
            e.Graphics.DrawString("Full Scale " + fScaling.ToString("F4"), myFont, color1Brush, fRight + 20, 45);

            e.Graphics.DrawString("Max value  " + fMax.ToString("F4"), myFont, color1Brush, fRight + 20, 45 + nLineInc);

            e.Graphics.DrawString("Frame      " + nFrame.ToString(), myFont, color1Brush, fRight + 20, 45 + 2 * nLineInc);

            // Axis labels along the top at y = 25: 0 at the center, ±100% at the edges and ±50%
            // halfway between.
            e.Graphics.DrawString("0", myFont, color1Brush, fCenter - 4, 25);
            e.Graphics.DrawString("-100%", myFont, color1Brush, fLeft, 25);
            e.Graphics.DrawString("100%", myFont, color1Brush, fRight - 20, 25);
            e.Graphics.DrawString("50%", myFont, color1Brush, fCenter + ((fRight - fCenter) / 2) - 20, 25);
            e.Graphics.DrawString("-50%", myFont, color1Brush, fCenter - ((fCenter - fLeft) / 2), 25);
        }

        /// <summary>
        /// Tells the owner the window is open, restores the saved window state, size and position,
        /// and then measures the client area.
        /// </summary>
        private void BarGraph_Load(object sender, EventArgs e)
        {
            callbackBarGraph.Invoke(true);

            // The stored integer is cast straight back to FormWindowState.
            this.WindowState = (FormWindowState)GetRegistryForm();

            // readjust bitmap size and center
            float fWidth;
            Size tempSize = GetRegistrySize();
            Width = tempSize.Width;
            Height = tempSize.Height;
            Left = GetRegistryLocationX();
            Top = GetRegistryLocationY();

            // A fresh Graphics reports the client area after the restored size has been applied.
            Graphics g = CreateGraphics();
            fWidth = g.VisibleClipBounds.Width;
            fHeight = g.VisibleClipBounds.Height;
            fBottom = g.VisibleClipBounds.Bottom - (menuStrip1.Height + 6);
            fCenter = fWidth / 2;
            fLeft = fWidth / 8;
            fRight = (fWidth / 8) * 7;

            g.Clear(this.BackColor);
            g.Dispose();
            Invalidate();
        }

        /// <summary>
        /// Recomputes the geometry for the new client size, pausing the timer meanwhile and
        /// restoring its earlier state afterwards.
        /// </summary>
        private void BarGraph_Resize(object sender, EventArgs e)
        {
            bool bRunning;
            if (timer1.Enabled == true)
            {
                bRunning = true;
            }
            else
            {
                bRunning = false;
            }
            timer1.Enabled = false;
            float fWidth;
            Graphics g;
            g = CreateGraphics();
            fWidth = g.VisibleClipBounds.Width;
            fHeight = g.VisibleClipBounds.Height;
            fBottom = g.VisibleClipBounds.Bottom - (menuStrip1.Height + 6);
            fCenter = fWidth / 2;
            fLeft = fWidth / 8;
            fRight = (fWidth / 8) * 7;

            g.Clear(this.BackColor);
            g.Dispose();
            Invalidate();
            if (bRunning == true)
            {
                timer1.Enabled = true;
            }
            else
            {
                timer1.Enabled = false;
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With the network open, asks the device to scan; otherwise resumes file playback from the
        /// current row.
        /// </summary>
        private void scanToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (net.bOpen) // communicate with BCM
            {
                net.Send("SCAN\r");
            }
            else // communicate with file
            {
                bRun = true;
                timer1.Start();
            }
        }

        private void stopToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Sends STOP three times 250 ms apart on the UI thread, so the form does not respond
            // for about half a second.
            if (net.bOpen) //communicate with BCM
            {
                net.Send("STOP\r");
                Thread.Sleep(250);
                net.Send("STOP\r");
                Thread.Sleep(250);
                net.Send("STOP\r");
            }
            else
            {
                bRun = false;
                timer1.Stop();
            }
        }

        /// <summary>
        /// The dialog is modal; once it closes, the channel limit is read again and the row layout
        /// recomputed.
        /// </summary>
        private void setUpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            barGraphSetUp.ShowDialog();
            nMaxDisplayChan = barGraphSetUp.getChan();
            SetNumberOfDisplayChannels(nNumDeviceChan, nMaxDisplayChan);
            Invalidate();
        }

        private OpenFileDialog rfd = new OpenFileDialog();

        /// <summary>
        /// Loads the chosen CSV file paused on its first row; the Commands menu stays disabled
        /// while a file is loaded.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            sr = null;

            // the following code opens a comman file and position sr to the beginning of the file.
            rfd.Filter = "All Files (*.csv)|*.csv";
            if (rfd.ShowDialog() == DialogResult.OK)
            {
                string sFile = rfd.FileName;

                // A path that no longer exists shows a message and changes nothing else.
                if (File.Exists(sFile))
                {
                    sCurrentFile = sFile;
                    this.Text = "FILE: " + sCurrentFile;
                    OpenFile(sCurrentFile);
                    comandsToolStripMenuItem.Enabled = false;
                    closeToolStripMenuItem.Enabled = true;
                    openToolStripMenuItem.Enabled = false;
                }
                else
                {
                    MessageBox.Show("Could not find file: " + Path.GetFileName(sFile));
                    sr = null;
                }
            }
        }

        /// <summary>
        /// Implements the keys listed in the Help menu.
        /// </summary>
        private void BarGraph_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                // Space works only when a file is open or has just ended.
                if (sr != null || bEndOfFile)
                {
                    // After end of file sr is null, and Space reopens the current file from the
                    // start and plays it.
                    if (bEndOfFile)
                    {
                        OpenFile(sCurrentFile);
                    }
                    // OpenFile clears bRun, so after a reopen at end of file Space always starts
                    // playback.
                    if (bRun)
                    {
                        bRun = false;
                        timer1.Stop();
                    }
                    else
                    {
                        bRun = true;
                        timer1.Start();
                    }

                }
            }
            else if (e.KeyCode == Keys.Right)
            {
                // Reads one row and repaints; at end of file it closes the reader just as the
                // timer does.
                if (sr != null)
                {
                    if (!ReadOneLine())
                    {
                        sr.Close();
                        sr = null;
                        timer1.Enabled = false;
                        bRun = false;
                        bEndOfFile = true;
                    }
                    else
                    {
                        Invalidate();
                    }
                }
            }
            else if (e.KeyCode == Keys.Up)
            {
                // Scrolls up by one channel, stopping at channel 0.
                nStartDisplayChan--;
                if (nStartDisplayChan < 0)
                {
                    nStartDisplayChan = 0;
                }
                Invalidate();
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Scrolls down one channel but caps the start so the last window stays full; 64
                // channels with 20 rows fitting caps the start at 44.
                int nNumChan = GetNumberOfDisplayChannels(nStartDisplayChan, nNumDeviceChan, nMaxDisplayChan, fBottom);
                nStartDisplayChan++;
                if (nStartDisplayChan >= (nNumDeviceChan - nNumChan))
                {
                    nStartDisplayChan = (nNumDeviceChan - nNumChan);
                }
                Invalidate();
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                // Moves down by one page of visible rows, with the same cap as Down.
                Console.WriteLine("Page Down pressed");
                int nNumChan = GetNumberOfDisplayChannels(nStartDisplayChan, nNumDeviceChan, nMaxDisplayChan, fBottom);
                nStartDisplayChan += nNumChan;
                if (nStartDisplayChan >= (nNumDeviceChan - nNumChan))
                {
                    nStartDisplayChan = (nNumDeviceChan - nNumChan);
                }
                Invalidate();
            }
            else if (e.KeyCode == Keys.PageUp)
            {
                // Moves up by one page, clamped at channel 0.
                Console.WriteLine("Page Up pressed");
                int nNumChan = GetNumberOfDisplayChannels(nStartDisplayChan, nNumDeviceChan, nMaxDisplayChan, fBottom);
                nStartDisplayChan -= nNumChan;
                if (nStartDisplayChan <= 0)
                {
                    nStartDisplayChan = 0;
                }
                Invalidate();
            }
            else if (e.KeyCode == Keys.Home)
            {
                // Restarts the current file. With no file opened, sCurrentFile is empty and there
                // is nothing to restart.
                if (sCurrentFile != "")
                {
                    OpenFile(sCurrentFile);
                }
            }
            else if (e.KeyCode == Keys.F1)
            {
                // F1 with any modifier, or F2 with Alt alone, only writes to the console.
                if (e.Alt || e.Control || e.Shift)
                {
                    Console.WriteLine("F1 pressed");
                }
            }
            else if (e.KeyCode == Keys.F2)
            {
                if (e.Modifiers == Keys.Alt)
                {
                    Console.WriteLine("F2 pressed");
                }
            }
        }

        /// <summary>
        /// Restarts playback of sFile: replaces the reader, stops the timer, clears values and
        /// frame, and takes the dwell time as the timer interval. It then reads the first data row
        /// so that frame 1 shows at once.
        /// </summary>
        private void OpenFile(string sFile)
        {
            if (sr != null)
            {
                sr.Close();
            }
            sr = new System.IO.StreamReader(sFile);
            bRun = false;
            timer1.Stop();
            nStartDisplayChan = 0;
            bEndOfFile = false;
            // ReadOneLine never changes nPktType, so file playback always uses the
            // engineering-unit ladder in findScaling.
            nPktType = 1; // meaning default of engineering units, 0 of counts
            for (int i = 0; i < MAX_CHAN; i++)
            {
                fVal[i] = 0;
            }
            timer1.Interval = barGraphSetUp.getDwell();
            nFrame = 0;
            ReadOneLine();
            // Called after ReadOneLine because that row sets nNumDeviceChan, which decides spacing
            // and font.
            SetNumberOfDisplayChannels(nNumDeviceChan, nMaxDisplayChan);
            Invalidate();
        }

        /// <summary>
        /// Saves the window placement before telling the owner the window has closed.
        /// </summary>
        private void BarGraph_FormClosing(object sender, FormClosingEventArgs e)
        {
            SetRegistryForm();

            callbackBarGraph.Invoke(false);
        }

        /// <summary>
        /// CreateSubKey opens the current user's key, creating it if absent; a missing value
        /// returns the current state as default, and any failure, including a stored value that is
        /// not an int, keeps that default.
        /// </summary>
        private int GetRegistryForm()
        {
            int formState = System.Convert.ToInt32(this.WindowState);
            try
            {
                // read back an Int
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    formState = (int)key.GetValue("Form", formState);
            }
            catch
            {
                Console.WriteLine("Registry for form not found");
            }

            return formState;
        }


        /// <summary>
        /// Width and height are read separately, each falling back to the form's current size.
        /// </summary>
        private Size GetRegistrySize()
        {
            // this code reads and restores the form size
            Size retSize = new Size();
            int recData = Size.Width;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    recData = (int)key.GetValue("SizeW", recData);
            }
            catch
            {
                Console.WriteLine("Registry for sizeW not found");
            }
            retSize.Width = recData;
            recData = Size.Height;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    recData = (int)key.GetValue("SizeH", recData);
            }
            catch
            {
                Console.WriteLine("Registry for sizeH not found");
            }
            retSize.Height = recData;

            return retSize;
        }

        /// <summary>
        /// Reads the saved left edge, falling back to the current X; GetRegistryLocationY does the
        /// same for the top edge.
        /// </summary>
        private int GetRegistryLocationX()
        {
            int recData = Location.X;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    recData = (int)key.GetValue("LocationX", recData);
            }
            catch
            {
                Console.WriteLine("Registry for LocationX not found");
            }
            return recData;
        }

        private int GetRegistryLocationY()
        {
            int recData = Location.Y;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    recData = (int)key.GetValue("LocationY", recData);
            }
            catch
            {
                Console.WriteLine("Registry for LocationY not found");
            }
            return recData;
        }

        /// <summary>
        /// Writes each value as a DWORD in its own try block, so one failure does not skip the
        /// rest.
        /// </summary>
        private void SetRegistryForm()
        {
            int formState = System.Convert.ToInt32(this.WindowState);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("Form", formState, RegistryValueKind.DWord);
            }
            catch
            {
                Console.WriteLine("Error writing Form to registry");
            }

            int sizeInt;
            sizeInt = Convert.ToInt32(Size.Height);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("SizeH", sizeInt, RegistryValueKind.DWord);
            }
            catch
            {
                Console.WriteLine("Error writing SizeH to registry");
            }
            sizeInt = Convert.ToInt32(Size.Width);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("SizeW", sizeInt, RegistryValueKind.DWord);
            }
            catch
            {
                Console.WriteLine("Error writing SizeW to registry");
            }

            sizeInt = Convert.ToInt32(Location.X);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("LocationX", sizeInt, RegistryValueKind.DWord);
            }
            catch
            {
                Console.WriteLine("Error writing LocationX to registry");
            }

            sizeInt = Convert.ToInt32(Location.Y);
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\ScanTel"))
                    key.SetValue("LocationY", sizeInt, RegistryValueKind.DWord);
            }
            catch
            {
                Console.WriteLine("Error writing LocationY to registry");
            }
        }

        /// <summary>
        /// Handles text received from the device: any text containing STATUS counts as a reply, and
        /// the READY and SCAN substrings set the two flags; other text is ignored.
        /// </summary>
        public void ExtractStatus(String sData)
        {
            if (sData.Contains("STATUS"))
            {
                bGotStatus = true;
                if (sData.Contains("READY"))
                {
                    bReady = true;
                }
                else
                {
                    bReady = false;
                }
                if (sData.Contains("SCAN"))
                {
                    bScan = true;
                }
                else
                {
                    bScan = false;
                }
            }
        }
        /// <summary>
        /// Binary packets from TCP are ignored, and UDP packets are parsed by device: an exact
        /// match selects group parsing and any name containing DSA selects DSA parsing. The new
        /// values appear at the next timer repaint.
        /// </summary>
        public void DisplayMgr(byte[] bytes, int nLen, bool bUdp)
        {
            if (!bUdp) // TCP
            {
                return;
            }
            if (config.sDevice == "DSM/ENCL/RAD")
            {
                ConvertGroupFiles(bytes, nLen);
            }
            else if (config.sDevice.Contains("DSA"))
            {
                ConvertDsaFile_Bg(bytes, nLen);
            }
        }

        /// <summary>
        /// Layout after the optional header: type byte, group byte, UInt16 channel count, UInt32
        /// frame and UInt32 milliseconds, then per channel a 4-byte value plus two Int16 for types
        /// 3, 4, 8 and 9. For example, type 4 with 10 channels is 12 + 10 × 8 = 92 bytes, read
        /// little-endian by BinaryReader.
        /// </summary>
        private void ConvertGroupFiles(Byte[] bytes, int nLen)
        {
            BinaryReader p = new BinaryReader(new MemoryStream(bytes));
            if (config.bBinScanHeader)
            {
                // remove save file header
                p.ReadBytes(136);
            }
            RadScan rd = new RadScan();

            rd.cType = p.ReadByte();
            // The high bit is masked off before one is subtracted.
            rd.cGroup = (byte)((p.ReadByte() & 0x7f) - 1);
            rd.usNumChan = p.ReadUInt16();

            // Capped at 512 to fit fVal; any further channels in the packet are not read.
            int nNumChan = Math.Min((int)rd.usNumChan, MAX_CHAN);
            nNumDeviceChan = nNumChan;

            rd.uiFrameNum = p.ReadUInt32();
            nFrame = rd.uiFrameNum;
            rd.uiTimeInMs = p.ReadUInt32();

            for (int i = 0; i < nNumChan; i++)
            {
                // Types 2 and 4 carry Int32 counts and the other types carry floats; nPktType
                // follows so the scaling ladder matches.
                if ((rd.cType == 4) || (rd.cType == 2)) // counts
                {
                    rd.fData[i] = p.ReadInt32();
                    nPktType = 0;
                }
                else
                {
                    rd.fData[i] = p.ReadSingle();
                    nPktType = 1;
                }
                fVal[i] = rd.fData[i];

                if ((rd.cType == 3) || (rd.cType == 4) || (rd.cType == 8) || (rd.cType == 9))
                {
                    rd.iMod[i] = p.ReadInt16();
                    rd.iPort[i] = p.ReadInt16();
                }
            }
        }

        /// <summary>
        /// Each time the form is shown, Init closes any file, resets the display and restarts the
        /// timer, and the Commands menu is enabled only while the network is open. Hiding the form
        /// stops the timer.
        /// </summary>
        private void BarGraph_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {

                Init();
                timer1.Start();
                if (net.bOpen)
                {
                    comandsToolStripMenuItem.Enabled = true;

                }
                else
                {
                    comandsToolStripMenuItem.Enabled = false;

                }
            }
            else
            {
                timer1.Stop();
            }
        }

        /// <summary>
        /// DSA packets always give 16 channels after a UInt16 type, a UInt16 pad and a UInt32
        /// frame. Types 4 and 6 carry Int16 counts and types 5 and 7 carry floats, each followed by
        /// 16 Int16 values, with types 6 and 7 adding two UInt32; type 7 is 8 + 64 + 32 + 8 = 112
        /// bytes. Other types update only the frame and the channel count.
        /// </summary>
        private void ConvertDsaFile_Bg(Byte[] bytes, int nLen)
        {
            BinaryReader p = new BinaryReader(new MemoryStream(bytes));
            DsaScan dsa = new DsaScan();

            // DSA bar graph
            nNumDeviceChan = 16;

            dsa.iPacketType = p.ReadUInt16();
            dsa.iPad1 = p.ReadUInt16();
            dsa.lFrameNum = p.ReadUInt32();
            nFrame = dsa.lFrameNum;

            if (dsa.iPacketType == 0x0004)
            {
                for (int i = 0; i < 16; i++)
                {
                    dsa.iPres[i] = p.ReadInt16();
                    fVal[i] = dsa.iPres[i];
                    nPktType = 0;
                }
                for (int i = 0; i < 16; i++)
                {
                    dsa.iTemp[i] = p.ReadInt16();
                }
            }
            else if (dsa.iPacketType == 0x0005)
            {
                for (int i = 0; i < 16; i++)
                {
                    dsa.fPres[i] = p.ReadSingle();
                    fVal[i] = dsa.fPres[i];
                    nPktType = 1;
                }
                for (int i = 0; i < 16; i++)
                {
                    dsa.iTemp[i] = p.ReadInt16();
                }
            }
            else if (dsa.iPacketType == 0x0006)
            {
                for (int i = 0; i < 16; i++)
                {
                    dsa.iPres[i] = p.ReadInt16();
                    fVal[i] = dsa.iPres[i];
                    nPktType = 0;
                }
                for (int i = 0; i < 16; i++)
                {
                    dsa.iTemp[i] = p.ReadInt16();
                }
                dsa.lTime = p.ReadUInt32();
                dsa.lTimeUnits = p.ReadUInt32();
            }
            else if (dsa.iPacketType == 0x0007)
            {
                for (int i = 0; i < 16; i++)
                {
                    dsa.fPres[i] = p.ReadSingle();
                    fVal[i] = dsa.fPres[i];
                    nPktType = 1;
                }
                for (int i = 0; i < 16; i++)
                {
                    dsa.iTemp[i] = p.ReadInt16();
                }
                dsa.lTime = p.ReadUInt32();
                dsa.lTimeUnits = p.ReadUInt32();
            }
            p.Close();
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            closeToolStripMenuItem.Enabled = false;
            // Closing a file re-enables the commands only when the network is open, then Init
            // closes the file, clears the values and restarts the timer for live data.
            openToolStripMenuItem.Enabled = true;
            if (net.bOpen)
            {
                comandsToolStripMenuItem.Enabled = true;
            }
            else
            {
                comandsToolStripMenuItem.Enabled = false;
            }
            Init();
            // Init does not touch the caption, so the file name is cleared from it here.
            this.Text = "BarGraph";
            Invalidate();
        }

        /// <summary>
        /// Reads until one data row has been stored and returns true, or returns false at end of
        /// stream or on any exception. A header row whose first cell is Frame only sets the layout,
        /// and the loop goes on.
        /// </summary>
        private bool ReadOneLine()
        {
            // this only called when sr is not null meaning a file is open

            // preset to get out of loop
            bool bLineProcessed = false;

            if (sr != null)
            {
                //read until a non ? is found
                while (!bLineProcessed)
                {
                    try
                    {
                        string line = sr.ReadLine();
                        if (line == null)
                        {
                            return false;
                        }


                        string[] data = line.Split(new[] { ',' });
                        if (data[0].Equals("Frame"))
                        {
                            // identify file type as DSM, RAD, ENCL, DSA
                            if (data.Length >= 3)
                            {
                                // P1 in the second column means one leading cell and P1 in the
                                // fourth means three; otherwise there are two leading cells and
                                // device type 1, which also applies to headers with fewer than
                                // three cells.
                                if (data[1].Equals("P1"))
                                {
                                    nFileDevice = 0; // data file device is a DSM, RAD, or an ENCL
                                    nNumLeftCol = 1;
                                }
                                else if (data.Length > 3 && data[3].Equals("P1"))
                                {
                                    nFileDevice = 0;
                                    nNumLeftCol = 3;
                                }
                                else
                                {
                                    Console.WriteLine("Default DSA");
                                    nFileDevice = 1;
                                    nNumLeftCol = 2;
                                }
                            }
                            else
                            {
                                Console.WriteLine("Non DSA");
                                nFileDevice = 1;
                                nNumLeftCol = 2;
                            }
                        }
                        else
                        {

                            // identify data type in file
                            short nColIndex = 0;
                            // Leading cells are skipped and the rest fill fVal from index 0. With
                            // two leading cells, the row 7,0.1,1.5,-2.0 gives fVal[0] = 1.5,
                            // fVal[1] = -2.0 and, for device type 1, two channels. Without a
                            // header, the layout from the last header read applies, or zero
                            // leading cells and 32 channels if none was read.
                            foreach (string h in data)
                            {
                                if (nColIndex >= nNumLeftCol)
                                {
                                    fVal[nColIndex - nNumLeftCol] = Convert.ToSingle(h);
                                }
                                nColIndex++;
                            }
                            // Counts data rows read since OpenFile; no frame number is read from
                            // the file.
                            nFrame++;
                            if (nFileDevice == 0) // DSM, ENCL, RAD
                            {
                                // Fixed at 32 even when a row has fewer values; slots the row does
                                // not reach keep their earlier values.
                                nNumDeviceChan = 32;
                            }
                            else // DSA
                            {
                                nNumDeviceChan = nColIndex - nNumLeftCol;
                            }
                            bLineProcessed = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, such as a cell Convert.ToSingle cannot parse, ends
                        // playback through the false return.
                        Console.WriteLine("The file could not be read:");
                        Console.WriteLine(ex.Message);
                        return false;
                    }
                }
                return bLineProcessed;
            }
            return false;
        }

        /// <summary>
        /// Returns the largest absolute value among nData entries from nStart, or 0 when nData is 0
        /// or all values are zero; {-3, 2} gives 3.
        /// </summary>
        private float findMax(float[] faData, int nStart, int nData)
        {
            float retval;
            retval = 0.0F;

            for (int i = nStart; i < (nStart + nData); i++)
            {
                if (Math.Abs(faData[i]) > retval)
                {
                    retval = Math.Abs(faData[i]);
                }
            }
            return retval;
        }

        /// <summary>
        /// Rounds a magnitude up to the next step of a fixed ladder, because the tests are strict:
        /// 0.6 in engineering units gives 0.8, exactly 5 gives 10, 700 counts give 1000, and
        /// anything at or above 100000 gives 1000000. The parameter fVal hides the field of the
        /// same name here.
        /// </summary>
        private float findScaling(float fVal, int nEu)
        {
            float retval;

            if (nEu == 1) // if engineering units then 0.3 - 100000
            {
                if (fVal < 0.3)
                {
                    retval = 0.3F;
                }
                else if (fVal < 0.5)
                {
                    retval = 0.5F;
                }
                else if (fVal < 0.8)
                {
                    retval = 0.8F;
                }
                else if (fVal < 1.0)
                {
                    retval = 1;
                }
                else if (fVal < 5)
                {
                    retval = 5;
                }
                else if (fVal < 10)
                {
                    retval = 10;
                }
                else if (fVal < 50)
                {
                    retval = 50;
                }
                else if (fVal < 100)
                {
                    retval = 100;
                }
                else if (fVal < 500)
                {
                    retval = 500;
                }
                else if (fVal < 1000)
                {
                    retval = 1000;
                }
                else if (fVal < 5000)
                {
                    retval = 5000;
                }
                else if (fVal < 10000)
                {
                    retval = 10000;
                }
                else if (fVal < 33000)
                {
                    retval = 33000;
                }
                else if (fVal < 100000)
                {
                    retval = 100000;
                }
                else
                {
                    retval = 1000000;
                }
            }
            else //if counts then 500 - 100000
            {
                if (fVal < 500)
                {
                    retval = 500;
                }
                else if (fVal < 1000)
                {
                    retval = 1000;
                }
                else if (fVal < 5000)
                {
                    retval = 5000;
                }
                else if (fVal < 10000)
                {
                    retval = 10000;
                }
                else if (fVal < 33000)
                {
                    retval = 33000;
                }
                else if (fVal < 100000)
                {
                    retval = 100000;
                }
                else
                {
                    retval = 1000000;
                }
            }
            return retval;
        }

        /// <summary>
        /// Uses the smaller of the device and maximum counts: up to 16 gives 35 px, width 20 and 12
        /// pt; up to 24 gives 28, 15 and 10 pt; up to 32 gives 20, 10 and 10 pt; up to 48 gives 15,
        /// 7 and 8 pt; otherwise 10, 5 and 8 pt. For example, 32 device channels with a limit of 16
        /// give 35 px rows.
        /// </summary>
        private void SetNumberOfDisplayChannels(int nNc, int nMc)
        {
            int nDispChan;
            if (nNc < nMc)
            {
                nDispChan = nNc;
            }
            else
            {
                nDispChan = nMc;
            }

            if (nDispChan <= 16)
            {
                nLineInc = 35;
                transPen.Width = 20;
                myFont = myFont12;

            }
            else if (nDispChan <= 24)
            {
                nLineInc = 28;
                transPen.Width = 15;
                myFont = myFont10;

            }
            else if (nDispChan <= 32)
            {
                nLineInc = 20;
                transPen.Width = 10;
                myFont = myFont10;
            }
            else if (nDispChan <= 48)
            {
                nLineInc = 15;
                transPen.Width = 7;
                myFont = myFont8;
            }
            else
            {
                nLineInc = 10;
                transPen.Width = 5;
                myFont = myFont8;
            }

            color2Pen.Width = transPen.Width;
            color1Pen.Width = color2Pen.Width;
        }

        /// <summary>
        /// Rows that fit are ((int)fBot - 20) / nLineInc, then limited by the channels left and by
        /// nMaxChan. For example, fBot 300 with nLineInc 20 fits 14, but with 64 channels and start
        /// 60 only 4 remain.
        /// </summary>
        private int GetNumberOfDisplayChannels(int nStartChan, int nDevChan, int nMaxChan, float fBot)
        {
            int nNumDisplayChan = 0;

            int nNumChanAvail = nDevChan - nStartChan;
            int nNumChanFit = ((int)fBot - 20) / nLineInc;

            if (nNumChanFit < nNumChanAvail)
            {
                nNumDisplayChan = nNumChanFit;
            }
            else
            {
                nNumDisplayChan = nNumChanAvail;
            }

            if (nMaxChan < nNumDisplayChan)
            {
                nNumDisplayChan = nMaxChan;
            }

            return nNumDisplayChan;
        }

        /// <summary>
        /// Each of the four command items runs only while the network is open and hands its code to
        /// SendCommands on a new thread: 1 sets EU 0 and ZC 0, 2 sets EU 0 and ZC 1, 3 sets EU 1
        /// and ZC 1, and 4 runs CALZ.
        /// </summary>
        private void scanRawToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (net.bOpen)
            {
                nCommandCode = 1;
                Thread t1 = new Thread(SendCommands);
                t1.Start(nCommandCode);
            }
        }
        private void scanRawZCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (net.bOpen)
            {
                nCommandCode = 2;
                Thread t1 = new Thread(SendCommands);
                t1.Start(nCommandCode);
            }
        }

        private void scanEUZCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (net.bOpen)
            {
                nCommandCode = 3;
                Thread t1 = new Thread(SendCommands);
                t1.Start(nCommandCode);
            }
        }

        private void calzToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (net.bOpen)
            {
                nCommandCode = 4;
                Thread t1 = new Thread(SendCommands);
                t1.Start(nCommandCode);
            }
        }
        /// <summary>
        /// Runs on a worker thread so the sleeps do not freeze the form. Clears the status flags
        /// first, then waits up to 50 x 100 ms = 5 s for ExtractStatus to set bGotStatus; if no
        /// status arrives in that time, no command is sent. Each thread gets its own command code;
        /// the status flags are shared with the UI thread without locking.
        /// </summary>
        private void SendCommands(object oCommandCode)
        {
            int nCommandCode = (int)oCommandCode;
            // request status
            bReady = false;
            bScan = false;
            bGotStatus = false;

            // The reply reaches bGotStatus through ExtractStatus, and the wait ends early as soon
            // as it is set.
            net.Send("STATUS\r");
            for (int i = 0; (!bGotStatus) && (i < 50); i++)
            {
                Thread.Sleep(100);
            }

            if (bGotStatus)
            {
                bool bRestoreScan;
                // Remembers whether the device was scanning so that the CALZ path can resume
                // scanning afterwards.
                bRestoreScan = bScan;
                Console.WriteLine("Got status");
                // The device is stopped first, with a one-second pause before any settings are
                // sent.
                net.Send("STOP\r");
                Thread.Sleep(1000);

                // Codes 1 to 3 send EU and then ZC 100 ms apart and always end by starting a scan,
                // whatever the earlier state.
                if (nCommandCode == 1)
                {
                    net.Send("SET EU 0\r");
                    Console.WriteLine("Set eu 0");
                    Thread.Sleep(100);
                    net.Send("SET ZC 0\r");
                    Console.WriteLine("Set zc 0");
                    Thread.Sleep(100);
                    net.Send("SCAN\r");
                    Console.WriteLine("Scan");
                }
                else if (nCommandCode == 2)
                {
                    net.Send("SET EU 0\r");
                    Console.WriteLine("Set eu 0");
                    Thread.Sleep(100);
                    net.Send("SET ZC 1\r");
                    Console.WriteLine("Set zc 1");
                    Thread.Sleep(100);
                    net.Send("SCAN\r");
                    Console.WriteLine("Scan");
                }
                else if (nCommandCode == 3)
                {
                    net.Send("SET EU 1\r");
                    Console.WriteLine("Set eu 1");
                    Thread.Sleep(100);
                    net.Send("SET ZC 1\r");
                    Console.WriteLine("Set zc 1");
                    Thread.Sleep(100);
                    net.Send("SCAN\r");
                    Console.WriteLine("Scan");
                }
                else if (nCommandCode == 4)
                {
                    // Waits 5 s, then polls status once per second up to 60 times until READY
                    // arrives; scanning resumes only if it was on before, whether or not READY was
                    // seen.
                    net.Send("CALZ\r");
                    Console.WriteLine("CALZ");

                    // wait 5 sec
                    Thread.Sleep(5000);

                    bReady = false;
                    bScan = false;
                    // send STATUS request
                    for (int i = 0; (i < 60); i++)
                    {
                        // Cleared before each request so that only a reply to this request counts.
                        bGotStatus = false;
                        net.Send("STATUS\r");
                        Console.WriteLine("Sent status " + i.ToString());
                        // wait 1 sec
                        Thread.Sleep(1000);
                        if (bGotStatus)
                        {
                            Console.WriteLine("SC Got status");
                            if (bReady)
                            {
                                // hardware ready, get out of loop
                                Console.WriteLine("SC Got ready");
                                break;
                            }
                        }
                    }
                    if (bRestoreScan)
                    {
                        net.Send("SCAN\r");
                        Console.WriteLine("Scan");
                    }

                    Console.WriteLine("Done");
                }
            }
        }
        /// <summary>
        /// Lets the owner enable or disable the whole Commands menu.
        /// </summary>
        public void EnableCommand(bool bEnable)
        {
            if (bEnable)
            {
                comandsToolStripMenuItem.Enabled = true;
            }
            else
            {
                comandsToolStripMenuItem.Enabled = false;
            }
        }
    }
}
