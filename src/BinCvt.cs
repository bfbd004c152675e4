/*
 * Converts a binary data file recorded from a pressure or temperature scanner into comma-separated
 * text, and shows progress in the form's multiline status box. The constructor only stores the
 * input path, the device name and the flags. When the form is first shown, BinCvt_Shown picks a
 * converter from the device name, runs it to completion on the UI thread, and can then close the
 * form. The DSA and DTS converters first peek the file's leading 16-bit value with ReadPacketId to
 * choose between the 5000-series layout and the older ones. Each converter takes its output names
 * from OutFileBase and replaces a previous output. It reads packets until the end of the file,
 * reports frame and error counts, and deletes outputs that received no frames.
 */
using System;

using System.Windows.Forms;           // For Windows Form
using System.IO;                      // For Streams
using System.Text;
using System.Threading;
using System.Security.Permissions;

namespace Zenvato
{
    public partial class BinCvt : Form
    {
        //delegate to serve thread requests
        private delegate void SetTextCallback(string text);
        /// <summary>
        /// Midnight on 1 January 1970, UTC. UnixTimeToDateTime adds tick counts to it, so the PTP
        /// second counts in the files are treated as seconds since this moment.
        /// </summary>
        DateTime _epochTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);


        /// <summary>
        /// When set, the converters add per-frame and per-field progress lines to the status box.
        /// Frame-mismatch errors and the summary lines are shown either way.
        /// </summary>
        private bool bDebug;
        /// <summary>
        /// Read only by the DSM/ENCL/RAD group path. When set, the binary file starts with a fixed
        /// header, which ConvertBinaryScanHeader copies to a .TXT file before any packet is read.
        /// </summary>
        private bool bHeader;
        /// <summary>
        /// Path of the input binary file. Each converter reopens it from the start, and OutFileBase
        /// derives the output file names from it.
        /// </summary>
        public string sDataFile;
        public string sDevice;
        /// <summary>
        /// When set, BinCvt_Shown closes the form as soon as the conversion returns, with no click
        /// on Close needed.
        /// </summary>
        public bool bExitWhenDone;

        /// <summary>
        /// Only stores the arguments. No file is touched here, because the conversion starts from
        /// the Shown event once the window is on screen.
        /// </summary>
        public BinCvt(string sFile, bool bpDebug, bool bpHeader, string spDevice, bool exitWhenDone)
        {
            InitializeComponent();
            bExitWhenDone = exitWhenDone;
            sDataFile = sFile;
            bDebug = bpDebug;
            bHeader = bpHeader;
            sDevice = spDevice;
            // The title names both the device and the input path. For example, device DTS and file
            // run.dat give "Binary Conversion for device DTS file run.dat".
            Text = "Binary Conversion for device " + sDevice + " file " + sDataFile;
        }

        /// <summary>
        /// The whole conversion runs synchronously inside the Shown handler, on the UI thread, so
        /// the window cannot respond to input until it returns. AppendText forces a repaint so that
        /// progress lines still appear in the meantime.
        /// </summary>
        private void BinCvt_Shown(object sender, EventArgs e)
        {
            Console.WriteLine("Form shown");
            // Device names are matched exactly and case-sensitively. Any other string runs no
            // converter, and the form only shows its empty status box, or closes at once if
            // bExitWhenDone is set.
            if (sDevice == "DSM/ENCL/RAD")
            {
                ConvertGroupFiles();
            }
            else if(sDevice == "DSA")
            {
                ConvertDsaFile();
            }
            else if (sDevice == "DTS")
            {
                ConvertDtsFile();
            }
            else if (sDevice == "MPS")
            {
                ConvertMpsFile();
            }
            // Close follows the converter call in the same handler, so it happens only after the
            // conversion has returned.
            if (bExitWhenDone)
                Close();
        }

        //Define packet types
        const UInt32 PACKET_TYPE_MPS16_RAW = 91;
        const UInt32 PACKET_TYPE_MPS16_EU = 93;
        const UInt32 PACKET_TYPE_MPS32_RAW = 99;
        const UInt32 PACKET_TYPE_MPS32_EU = 101;
        /// <summary>
        /// ReadPacketId compares this value with the first UInt16 of the file. A match sends a DSA
        /// or a DTS file to the 5000-series converter, whose packets open with a 16-bit type.
        /// </summary>
        const UInt32 PACKET_TYPE_5000_SERIES = 512;
        /// <summary>
        /// Used at two widths. ConvertDsaOrDsaPtpFile compares it with the first byte returned by
        /// PeekChar to detect DSA PTP packets. ConvertMpsFile compares it with a full UInt32 packet
        /// type to select the legacy 64-channel MPS layout.
        /// </summary>
        const UInt32 PACKET_TYPE_DSAPTP_OR_LEGACY_MPS = 10;

        /// <summary>
        /// Only the file's first UInt16 decides the layout, so the whole file is read with the
        /// layout of its first packet. If the file cannot be read, ReadPacketId has already
        /// reported it and nothing is converted.
        /// </summary>
        private void ConvertDsaFile()
        {
            AppendText("Converting file for DSA\r\n");
            UInt16 packetId;
            if (!ReadPacketId(out packetId))
                return;
            if(PACKET_TYPE_5000_SERIES == packetId)
            {
                ConvertDsaDts5000File();
                return;
            }
            ConvertDsaOrDsaPtpFile();
        }
        /// <summary>
        /// Same dispatch as ConvertDsaFile, except that a file whose first UInt16 is not 512 goes
        /// to Convert3k4kDtsFile.
        /// </summary>
        private void ConvertDtsFile()
        {
            AppendText("Converting file for DTS\r\n");
            UInt16 packetId;
            if (!ReadPacketId(out packetId))
                return;
            if (PACKET_TYPE_5000_SERIES == packetId)
            {
                ConvertDsaDts5000File();
                return;
            }
            Convert3k4kDtsFile();
        }

        /// <summary>
        /// Only the first two bytes are peeked, read little-endian as a UInt16, to decide the
        /// layout. The file is closed again so that the chosen converter reopens it from offset 0.
        /// A missing file, or one shorter than two bytes, is reported and gives false.
        /// </summary>
        private bool ReadPacketId(out UInt16 packetId)
        {
            packetId = 0;
            FileStream fStream = null;
            try
            {
                fStream = System.IO.File.OpenRead(sDataFile);
                BinaryReader br = new BinaryReader(fStream);
                // BinaryReader reads little-endian, so a file starting with the bytes 00 02 gives
                // 0x0200, which is 512.
                packetId = br.ReadUInt16();
                br.Close();
            }
            catch
            {
                AppendText("ERROR: Reading input binary file :" + sDataFile + "\r\n");
                return false;
            }
            finally
            {
                if (fStream != null)
                    fStream.Close();
            }
            return true;
        }

        /// <summary>
        /// The output files are named from the input with its file name cut before ".dat" or
        /// ".DAT", in the input's folder; a folder name holding .dat is kept whole. For example,
        /// runs.dat/run.dat gives runs.dat/run.
        /// </summary>
        private string OutFileBase()
        {
            // Split cuts at the first ".dat" or ".DAT" anywhere in the name and keeps the part
            // before it. So run.DAT gives run, and run.dat.bak also gives run. A name containing
            // neither spelling, such as run.bin or run.Dat, is kept whole, and the caller then
            // appends .CSV, giving run.bin.CSV.
            return Path.Combine(Path.GetDirectoryName(sDataFile), Path.GetFileName(sDataFile).Split(new string[] { ".dat", ".DAT" }, StringSplitOptions.RemoveEmptyEntries)[0]);
        }

        /// <summary>
        /// Clicks are only handled between events, so this cannot interrupt a conversion, which
        /// runs inside the Shown handler on the same thread.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

		/// <summary>
		/// Appends status text from any thread. The text box is changed only on the thread that
		/// owns it, either directly or through Invoke.
		/// </summary>
		public void AppendText(string text)         // Thread safe call from other threads
		{
			// From another thread, Invoke re-enters this same method on the UI thread and blocks
			// until it returns, so lines keep the order in which they were sent.
			if (txtStatus.InvokeRequired == true)
			{
				SetTextCallback stcb = new SetTextCallback(AppendText);
				this.Invoke(stcb, new object[] { text });
			}
			else
			{
                // The text box holds at most MaxLength characters, and the designer leaves that at
                // the TextBox default of 32767. When new text would go past the limit, everything
                // shown so far is cleared first. For example, with 32760 characters shown, a
                // 10-character line (32770 in total) clears the box and becomes its only content.
                if( (txtStatus.Text.Length + text.Length) > txtStatus.MaxLength)
                {
                    Console.WriteLine("Clearing " + txtStatus.MaxLength.ToString() + " " + txtStatus.Text.Length.ToString());
                    txtStatus.Clear();
                }
                txtStatus.AppendText(text);
                // Forces an immediate repaint. Without it, lines added during a long conversion on
                // the UI thread would not be drawn until the handler returned.
                this.Update();
            }
        }

        #region DSA_5000
        /// <summary>
        /// Reads one 5000-series packet from the reader's current position and returns it as a new
        /// Frame: a fixed header, then one block per module. A read past the end of the file
        /// throws, and ConvertDsaDts5000File relies on that to end its loop.
        /// </summary>
        private Frame readDsaDts5000Packet(BinaryReader br)
        {
            UInt16 packetType = br.ReadUInt16();
            // The second UInt16 of the header goes to the Frame constructor before any other field
            // is read. The module loop below runs frame.iNumModules times.
            Frame frame = new Frame(br.ReadUInt16());
            frame.iPacketId = packetType;
            frame.lFrameNum = br.ReadUInt32();
            if (bDebug)
                AppendText("Converting frame " + frame.lFrameNum + "\r\n");
            frame.lTimeSec = br.ReadUInt32();
            frame.lTimeNanoSec = br.ReadUInt32();
            // Spare header bytes are read and discarded so that the first module block starts at
            // the right offset. Frame supplies the count.
            br.ReadBytes(frame.NUM_SPARE_BYTES_HEADER);
            for (int i = 0; i < frame.iNumModules; ++i)
            {
                UInt16 mod = br.ReadUInt16();
                // Bit 15 of the module word tags the module: set gives DSA and clear gives DTS, so
                // any value of 0x8000 or above reads as DSA. The serial number is the word masked
                // with SERIAL_NO_MASK.
                frame.moduleList[i].sModuleType = ((mod >> 15) == 1) ? "DSA" : "DTS";
                frame.moduleList[i].iSerialNo = (UInt16)(mod & frame.SERIAL_NO_MASK);
                frame.moduleList[i].iResponderAdrs = br.ReadByte();
                frame.moduleList[i].iStatus = br.ReadByte();
                // After the status byte, spare bytes are skipped. Then come NUM_PRESSURES pressure
                // floats, followed by the same number of temperature floats.
                // writeDsaDts5000ConvertedPackets uses the same order for its columns.
                br.ReadBytes(frame.NUM_SPARE_BYTES_DEVICE_DATA);
                for (int j = 0; j < frame.moduleList[i].NUM_PRESSURES; ++j )
                {
                    frame.moduleList[i].fPres[j] = br.ReadSingle();
                }
                for (int j = 0; j < frame.moduleList[i].NUM_PRESSURES; ++j )
                {
                    frame.moduleList[i].fTemp[j] = br.ReadSingle();
                }
            }
            return frame;
        }

        /// <summary>
        /// Appends one CSV row for a frame, preceded by the column header when the frame number is
        /// 1. The header is built from this frame's modules, so later rows line up with it while
        /// frames carry the same modules in the same order.
        /// </summary>
        private void writeDsaDts5000ConvertedPackets(Frame frame, StreamWriter writer)
        {
            // The header depends only on the frame number. A file whose first frame is not
            // numbered 1 gets no header line, and any later frame numbered 1 writes another header
            // before its row.
            if (frame.lFrameNum == 1)
            {
                writer.Write("Frame");
                writer.Write(",FTime[s],FTime[ns]");
                for (int i = 0; i < frame.iNumModules; ++i)
                {
                    // Column names are M<serial>-P<n> and M<serial>-T<n>, with n counted from 1.
                    // For example, module serial 12 with two pressures would give
                    // ,M12-P1,M12-P2,M12-T1,M12-T2.
                    for (int j = 1; j < frame.moduleList[i].NUM_PRESSURES + 1; ++j)
                        writer.Write(String.Format(",M{0}-P{1}", frame.moduleList[i].iSerialNo,j));
                    for (int j = 1; j < frame.moduleList[i].NUM_PRESSURES + 1; ++j)
                        writer.Write(String.Format(",M{0}-T{1}", frame.moduleList[i].iSerialNo, j));
                }
                writer.Write("\r\n");
                Console.WriteLine("Finished Writing");
            }
            // A row is the frame number, the frame time in seconds and nanoseconds, then each
            // module's pressures followed by its temperatures, the same order as the header.
            writer.Write(frame.lFrameNum);
            writer.Write("," + frame.lTimeSec);
            writer.Write("," + frame.lTimeNanoSec);
            for (int i = 0; i < frame.iNumModules; ++i)
            { 
                for (int j = 0; j < frame.moduleList[i].NUM_PRESSURES; ++j)
                {
                    writer.Write("," + frame.moduleList[i].fPres[j]);
                }
                for (int j = 0; j < frame.moduleList[i].NUM_PRESSURES; ++j)
                {
                    writer.Write("," + frame.moduleList[i].fTemp[j]);
                }
            }
            writer.Write("\r\n");
        }

        /// <summary>
        /// Converts a 5000-series file into a single CSV beside the input. The output is created
        /// before the input is opened, so an unreadable input leaves an empty output, which is then
        /// deleted. Frames are read one after another until a read throws.
        /// </summary>
        private void ConvertDsaDts5000File()
        {
            AppendText("Converting file for DSA/DTS5000\r\n");
            string szOutFile = null;
            // iNumFrames holds the frame number expected next. It starts at 1, the number for
            // which writeDsaDts5000ConvertedPackets writes its header.
            int iErrors = 0, iNumFrames = 1;
            Stream outFileStream = null;
            StreamWriter dataWriter;
            try
            {
                szOutFile = OutFileBase() + ".CSV";
                // File.OpenWrite opens an existing file without truncating it, so the old output
                // is deleted first. Otherwise a shorter new CSV would leave the tail of the old
                // one behind.
                if (File.Exists(szOutFile))
                    File.Delete(szOutFile);
                outFileStream = File.OpenWrite(szOutFile);
                dataWriter = new StreamWriter(outFileStream);
                if (bDebug)
                    AppendText("Opened output ASCII file :" + szOutFile + "\r\n");
            }
            catch (Exception ex)
            {
                AppendText("ERROR: Opening output ASCII file :" + szOutFile + "\r\n");
                AppendText(ex.ToString());
                return;
            }
            FileStream fStream;
            BinaryReader br;
            try
            {
                fStream = System.IO.File.OpenRead(sDataFile);
                br = new BinaryReader(fStream);
                AppendText("Opened binary file :" + sDataFile + "\r\n");
            }
            catch (Exception ex)
            {
                AppendText("ERROR: Opening input binary file :" + sDataFile + "\r\n");
                AppendText(ex.ToString());
                // On an input failure, the empty output is closed and removed.
                dataWriter.Close();
                File.Delete(szOutFile);
                return;
            }
            try
            {
                // The loop has no exit of its own. The read that reaches the end of the file
                // throws, and the catch below ends the loop.
                while (true)
                {
                    Frame dsaFrame = readDsaDts5000Packet(br);
                    // A mismatch is counted and reported, but the frame is still written and the
                    // expectation is not resynchronised. With frames 1, 2, 4, 5 in the file, both
                    // 4 (expected 3) and 5 (expected 4) count as errors.
                    if(iNumFrames != dsaFrame.lFrameNum)
                    {
                        ++iErrors;
                        AppendText("ERROR: File frame " + dsaFrame.lFrameNum + " does not match expected frame " + iNumFrames + "\r\n");
                    }
                    writeDsaDts5000ConvertedPackets(dsaFrame, dataWriter);
                    ++iNumFrames;
                    if (bDebug)
                        AppendText("Frame talley  Inc'ed to " + iNumFrames + "\r\n");
                }
            }
            catch
            {
                // Any exception lands here, including the expected end-of-file read. iNumFrames
                // started at 1 and grew by one per written frame, so one less is the count: three
                // frames leave it at 4, and 3 is reported. A frame is written only after its whole
                // packet was read, so a packet cut short is not counted.
                --iNumFrames;
                AppendText("Done converting " + iNumFrames + " frames\r\n");
                AppendText("With " + iErrors + " total errors\r\n");
            }
            // Streams are closed before the zero-frame check, because File.Delete cannot remove a
            // file that is still held open for writing.
            br.Close();
            fStream.Close();
            dataWriter.Close();
            outFileStream.Close();
            // With no frames converted the CSV holds nothing, not even a header, so it is removed.
            if (iNumFrames == 0)
            {
                if (bDebug)
                    AppendText("Delting file " + szOutFile + " no data found\r\n");
                File.Delete(szOutFile);
            }
        }
        #endregion DSA_5000

        #region RADSCAN
        /// <summary>
        /// Converts a group-scan file into as many as eight CSVs, one per scanner group, named
        /// &lt;base&gt;_0.CSV to &lt;base&gt;_7.CSV. All eight outputs are created first, then the
        /// optional header is copied, then packets are read one at a time. Each packet names its
        /// group and is written to that group's file. Packets vary in length: the type byte decides
        /// which time, serial and per-channel fields follow.
        /// </summary>
        private void ConvertGroupFiles()
		{
			FileStream fStream = null;
			BinaryReader br = null;
            string[] sa = new string[8];
			//
			//------------------ first open output ASCII files
			//
            int iTotal = 0;
			// For each group, the frame number expected next. Groups are expected to start at
			// frame 0 and count up by one, so the value equals the rows written unless a
			// realignment reset it to a frame number read from the file. The end-of-file summary
			// reports this value as the group's frame count.
			ulong[] iNum = new ulong[8];
            StreamWriter[] dataWriter = new StreamWriter[8];
            Stream[] outFileStream = new Stream[8];

            RadScan scan = new RadScan();
            // Set after a packet is rejected as malformed. The next packet that passes the checks
            // then adopts its own frame number as the expected one instead of being compared. One
            // flag is shared by all groups, so that next packet may belong to a different group
            // from the rejected one.
            bool bRealignFrame = false;

            // A failure to create any of the eight outputs returns at once, before the input is
            // opened.
            for (int j=0;j<8;++j)
            {
    			sa[j] = null;
                iNum[j] = 0;
                outFileStream[j] = null;
                try
                {
                    //The following line will always assume the file is named *.dat!
                    sa[j] = OutFileBase() + "_" + j + ".CSV";
                    // Deleted first because File.OpenWrite does not truncate an existing file.
                    if(File.Exists(sa[j]))
                        File.Delete(sa[j]);
                    outFileStream[j] = File.OpenWrite(sa[j]);

                    String path = Path.GetFullPath(sa[j]);
                    String dirName = Path.GetDirectoryName(sa[j]);

                    Console.WriteLine("Path : " + path);
                    Console.WriteLine("Dir : " + dirName);
                    Console.WriteLine("Dir and file : " + dirName + "\\" + sa[j]);
                    Console.WriteLine("File : " + sa[j]);

                    dataWriter[j] = new StreamWriter(outFileStream[j]);

                    if (bDebug)
                        AppendText("Opened output ASCII file :" + sa[j] + "\r\n");
                }
                catch
                {
    				AppendText("ERROR: Opening output ASCII file :" + sa[j] + "\r\n");
                    return;
                }
			}

            //-------------------------------open binary data file
            try
            {
                fStream = System.IO.File.OpenRead(sDataFile);

                String path = Path.GetFullPath(sDataFile);
                String dirName = Path.GetDirectoryName(sDataFile);

                Console.WriteLine("Path : " + path);
                Console.WriteLine("Dir : " + dirName);
                Console.WriteLine("Dir and file : " + dirName + "\\"  + sDataFile);
                Console.WriteLine("File : " + sDataFile);


                br = new BinaryReader(fStream);
                AppendText("Opened binary file :" + sDataFile + "\r\n");
            }
            catch
            {
                AppendText("ERROR: Opening input binary file :" + sDataFile + "\r\n");
                // All eight outputs exist at this point, so each one is closed and deleted.
                for (int i = 0; i < 8; ++i)
                {
                    dataWriter[i].Close();
                    File.Delete(sa[i]);
                }
                return;
            }

            //----------------------------------------- then read data - close when EOF reached
            try
			{
				// The header, when present, comes before the first packet, so it must be consumed
				// here before the loop starts reading type bytes. A header cut short throws into
				// the catch below, which ends the conversion with every counter at 0, so all eight
				// CSVs are deleted.
				if(bHeader)
				{
					ConvertBinaryScanHeader(br,sDataFile);
                    if (bDebug)
                        AppendText("Read header\r\n");
                }


                bRealignFrame = false;

                while (true)
				{
					// Each packet starts with a type byte, and only types 1 to 9 are accepted.
					scan.cType = br.ReadByte();

					// A bad type byte consumes only that one byte. After corruption, the loop
					// therefore moves forward one byte at a time until a byte is in range, then
					// tries to read a packet from there.
					if(scan.cType < 1 || scan.cType > 9) 
					{
                        if (bDebug)
                            AppendText("ERROR: Invalid packet type " + scan.cType.ToString("X")+ "\r\n");
                        bRealignFrame = true;
                        continue;
                    }

                    // The group byte holds the group number, 1 to 8, in its low seven bits; the
                    // top bit is ignored and the value is made 0-based. For example, 0x83 gives 3
                    // - 1 = 2. A low-seven-bit value of 0 gives -1, which the unchecked byte cast
                    // turns into 255, and 9 or more gives 8 or more, so both fail the check below.
                    scan.cGroup = (byte)((br.ReadByte() & 0x7f) - 1);

					if(scan.cGroup < 0 || scan.cGroup > 7) 
					{
						if(bDebug)
							AppendText("ERROR: Invalid packet type " + scan.cType.ToString("X")+ "\r\n");
						bRealignFrame = true;
                        Console.WriteLine("Group error: " + scan.cGroup.ToString("X"));
                        continue;
                    }

					scan.usNumChan = br.ReadUInt16();
					// At most 512 channels per packet are accepted, and a larger count is treated
					// as misalignment. A rejected group byte or channel count has already been
					// consumed, so scanning resumes after it.
					if(scan.usNumChan < 0 || scan.usNumChan > 512) 
					{
						if(bDebug)
							AppendText("ERROR: Invalid packet type " + scan.cType.ToString("X")+ "\r\n");
						bRealignFrame = true;
                        Console.WriteLine("Num chan error: " + scan.usNumChan + " " + scan.usNumChan.ToString("X"));
                        continue;
                    }

                    scan.uiFrameNum = br.ReadUInt32();
                    if (bDebug)
                        AppendText("Converting frame " + scan.uiFrameNum + " Number of channels " + scan.usNumChan + "\r\n");

                    // Normally, a frame number that differs from the expected one is counted as an
                    // error, but the expectation is left as it was. With frames 0, 1, 3, 4, the
                    // last two both mismatch (expected 2, then 3). Right after a rejection, the
                    // frame becomes the new reference instead, and the flag is cleared.
                    if (!bRealignFrame)
                    {
                        if (iNum[scan.cGroup] != scan.uiFrameNum)
                        {
                            ++iTotal;
                            AppendText("ERROR: File frame " + scan.uiFrameNum + " does not match expected frame " + iNum[scan.cGroup] + " for group " + scan.cGroup + "\r\n");
                        }
                    }
                    else
                    {
                        iNum[scan.cGroup] = scan.uiFrameNum;
                        bRealignFrame = false;
                        AppendText("REALLIGNED: File frame " + scan.uiFrameNum + " " + iNum[scan.cGroup] + " for group " + scan.cGroup + "\r\n");
                    }


                    // Types 5 and 6 carry four PTP fields, 16 bytes: start and frame time, each in
                    // seconds plus nanoseconds. All other types carry a single 4-byte millisecond
                    // time.
                    if (scan.cType == 0x05 || scan.cType == 0x06)
                    {
                        scan.ulPtpStartSec = br.ReadUInt32();     // PTP start in seconds
                        scan.ulPtpStartNSec = br.ReadUInt32();     // PTP start in nanoseconds
                        scan.ulPtpFrameSec = br.ReadUInt32();     // PTP frame in seconds
                        scan.ulPtpFrameNSec = br.ReadUInt32();     // PTP frame in nanoseconds
                    }
                    else
                    {
                        scan.uiTimeInMs = br.ReadUInt32();    // time in ms
                    }

                    // Types 8 and 9 add a 16-bit serial number and a 16-bit reserved word after
                    // the time.
                    if (scan.cType == 0x08 || scan.cType == 0x09)
                    {
                        scan.usRadSn = br.ReadUInt16();     // Device's serial number
                        scan.usReserved = br.ReadUInt16();     // Reserved
                    }

                    // Each channel holds a 4-byte value: Int32 for types 2, 4 and 6, float
                    // otherwise. For types 3, 4, 8 and 9, 16-bit module and port numbers follow
                    // it. A type 3 packet with 10 channels is therefore 12 + 10 × 8 = 92 bytes.
                    for (int i = 0; i < scan.usNumChan; i++)
                    {
                        if (scan.cType == 0x04 || scan.cType == 0x02 || scan.cType == 0x06)
                        {
                            // Integer and float readings are both stored in fData and printed the
                            // same way in the row.
                            scan.fData[i] = br.ReadInt32();
                        }
                        else
                        {
                            scan.fData[i] = br.ReadSingle();
                        }

                        if (scan.cType == 0x03 || scan.cType == 0x04 || scan.cType == 0x08 || scan.cType == 0x09)
                        {
                            scan.iMod[i] = br.ReadInt16();
                            scan.iPort[i] = br.ReadInt16();
                        }
                    }

                    // Column headers are written only when a group's frame 0 arrives. A group
                    // whose data starts at a later frame gets rows without a header.
                    if (scan.uiFrameNum == 0)
                    {
                        if (scan.cType == 0x05 || scan.cType == 0x06)
                        {
                            // PTP start seconds times 10^9, plus the nanoseconds, gives
                            // nanoseconds since 1970, and dividing by 100 gives DateTime ticks.
                            // For example, 1 s and 500 ns give 1,000,000,500 ns, which is
                            // 10,000,005 ticks, 1.0000005 s after the epoch.
                            ulong nsec = scan.ulPtpStartNSec;
                            ulong sec = (ulong)scan.ulPtpStartSec * 1000000000;
                            Int64 tickTen = (Int64)((nsec + sec) / 100);
                            dataWriter[scan.cGroup].Write("Date");
                            dataWriter[scan.cGroup].Write(",{0}/{1}/{2}",UnixTimeToDateTime(tickTen).Year,UnixTimeToDateTime(tickTen).Month,UnixTimeToDateTime(tickTen).Day);
                            dataWriter[scan.cGroup].Write("\r\n");
                            dataWriter[scan.cGroup].Write("Time");
                            // Hours, minutes and seconds come from the converted date, but the
                            // fraction is the raw nanosecond field padded to nine digits, so 500
                            // ns prints as .000000500.
                            dataWriter[scan.cGroup].Write(",{0}:{1}:{2}.{3:D9}",
                                                                            UnixTimeToDateTime(tickTen).Hour,
                                                                            UnixTimeToDateTime(tickTen).Minute,
                                                                            UnixTimeToDateTime(tickTen).Second,
                                                                            scan.ulPtpStartNSec);
                            dataWriter[scan.cGroup].Write("\r\n");
                        }

                        dataWriter[scan.cGroup].Write("Frame");
                        dataWriter[scan.cGroup].Write(",Time");

                        // Data columns are named only for types that carry module and port
                        // numbers, as M<module>-P<port> in frame 0's channel order. For other
                        // types the header stops after Frame,Time.
                        if (scan.cType == 0x03 || scan.cType == 0x04 || scan.cType == 0x08 || scan.cType == 0x09)
                        {
                            for (int j = 0; j != scan.usNumChan; ++j)
                            {
                                dataWriter[scan.cGroup].Write(",M" + scan.iMod[j]);
                                dataWriter[scan.cGroup].Write("-P" + scan.iPort[j]);
                            }
                        }

                        dataWriter[scan.cGroup].Write("\r\n");
                    }

                    // A row is the frame number, the time, then one value per channel in packet
                    // order.
                    dataWriter[scan.cGroup].Write(scan.uiFrameNum);

                    if (scan.cType == 0x05 || scan.cType == 0x06)
                    {
                        // PTP frame time prints as seconds, a dot, and the nanoseconds padded to
                        // nine digits. For example, 12 s and 5000 ns give 12.000005000.
                        dataWriter[scan.cGroup].Write(",{0}.{1:D9}", scan.ulPtpFrameSec, scan.ulPtpFrameNSec);
                    }
                    else
                    {
                        dataWriter[scan.cGroup].Write("," + scan.uiTimeInMs);
                    }

                    for (int j = 0; j != scan.usNumChan; ++j)
                    {
                        dataWriter[scan.cGroup].Write("," + scan.fData[j]);
                    }
                    dataWriter[scan.cGroup].Write("\r\n");
                    // Advanced after the row is written, so it again holds the next expected frame
                    // for this group.
                    iNum[scan.cGroup]++;

                    if (bDebug)
                        AppendText("Frame talley for group " + scan.cGroup + " Inc'ed to " + iNum[scan.cGroup] + "\r\n");
				}
			}

			catch
			{
                // Any exception ends the loop, normally the end-of-file read of the next type
                // byte. Groups whose counter is 0 are left out of the summary.
                for (int i=0;i<8;++i)
                {
                    if(iNum[i] != 0)
                    {
                        AppendText("Done converting group " + i + " with " + iNum[i] + " frames\r\n");
                    }
                }
				AppendText("With " + iTotal + " total errors\r\n");
			}
			// The loop has no exit except an exception, so the input is closed here, after the
			// catch.
			br.Close();
			fStream.Close();

            for(int i=0; i < 8; ++i)
			{
                dataWriter[i].Close();
                outFileStream[i].Close();
                // A group's CSV is deleted while its counter is still 0, meaning no packet for
                // that group was written.
                if(iNum[i] == 0)
				{
					if(bDebug)
						AppendText("Delting file " + sa[i] + " no data found\r\n");
					File.Delete(sa[i]);
				}
			}

		}
		/// <summary>
		/// Copies the fixed binary header at the start of a group-scan file into &lt;base&gt;.TXT,
		/// one "Name: value" line per field, and echoes each line to the status box in debug mode.
		/// It reads 136 bytes in a fixed order and leaves the reader just past them, where
		/// ConvertGroupFiles expects the first packet. A failure while reading or decoding a field
		/// propagates to the caller after the text file is closed.
		/// </summary>
		private void ConvertBinaryScanHeader(BinaryReader br, string sDataFile)
		{
			// Deleted first because File.OpenWrite does not truncate an existing file.
			string sOutFileName = OutFileBase() + ".TXT";
			if(File.Exists(sOutFileName))
				File.Delete(sOutFileName);
			Stream outFileStream = File.OpenWrite(sOutFileName);
			StreamWriter dataWriter = new StreamWriter(outFileStream);
			string sOut;
			try
			{
                ScanHeader sh = new ScanHeader();
                // The stored size is only reported. The reader's position after this method
                // depends only on the fixed field widths read below.
                sh.sBhSize = br.ReadUInt16();     //Size of binary header 
                sOut = "Size: " + sh.sBhSize + "\r\n";
                dataWriter.Write(sOut);
                if (bDebug)
                    AppendText(sOut);

                sh.cDate = new byte[20];
				// Date and time are fixed-width ASCII fields of 10 and 8 bytes, written out as
				// they are.
				sh.cDate = br.ReadBytes(10);      //Date
				sOut = "Date: " + System.Text.Encoding.ASCII.GetString(sh.cDate,0,10) + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);

                sh.cTime = new byte[20];
				sh.cTime = br.ReadBytes(8);      //Time
				sOut = "Time: " + System.Text.Encoding.ASCII.GetString(sh.cTime,0,8) + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);

                // Each per-group field is a block of eight values, one per group, labelled from 1,
                // such as FPS1 to FPS8.
                sh.ulFps = new uint[8];
				for(int i=0;i<8;++i)
				{
					sh.ulFps[i] = br.ReadUInt32();    //Update Rate ( 8 channels )
					sOut = "FPS" + Convert.ToString(i + 1) + ": " + sh.ulFps[i] + "\r\n";
                    dataWriter.Write(sOut);
					if(bDebug)
						AppendText(sOut);
				}

                sh.usAvg = new ushort[8];   
				for(int i=0;i<8;++i)
				{
					sh.usAvg[i] = br.ReadUInt16();    //Average count ( 8 channels )
					sOut = "AVG" + Convert.ToString(i + 1) + ": " + sh.usAvg[i] + "\r\n";
                    dataWriter.Write(sOut);
					if(bDebug)
						AppendText(sOut);
				}

                sh.ulNumChan = new ushort[8];
				for(int i=0;i<8;++i)
				{
					sh.ulNumChan[i] = br.ReadUInt16();   //Active channels
                    sOut = "NumChan" + Convert.ToString(i + 1) + ": " + sh.ulNumChan[i] + "\r\n";
                    dataWriter.Write(sOut);
                    if (bDebug)
						AppendText(sOut);
				}

                // The period is stored as a float and truncated toward zero by the cast, so 2.75
                // is written as 2.
                sh.ulPeriod = (uint)br.ReadSingle();   //Scan period in ms
				sOut = "Period: " + sh.ulPeriod + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);

                sh.usAdTrig = br.ReadUInt16();    //AD trigger ratio
				sOut = "AdTrig: " + sh.usAdTrig + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);

                sh.usAdCor = br.ReadUInt16();     //AD correction ratio
				sOut = "AdCor: " + sh.usAdCor + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);


                // The unit conversion factor and the two plot limits are 4-byte floats, printed
                // with their default formatting.
                sh.fCvtUnits = br.ReadSingle();    // Conversion from custom units to PSI
				sOut = "Convert Units: " + sh.fCvtUnits + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);

                sh.fMaxEu = br.ReadSingle();        // Desired max EU for plot axis
				sOut = "MaxEu: " + sh.fMaxEu + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);

                sh.fMinEu = br.ReadSingle();         // Desired min EU for plot axis
				sOut = "MinEu: " + sh.fMinEu + "\r\n";
                dataWriter.Write(sOut);
				if(bDebug)
					AppendText(sOut);


                sh.usMSN = new ushort[8];
				for(int i=0;i<8;++i)
				{
					sh.usMSN[i] = br.ReadUInt16();    //Module serial number ( 8 )
                    sOut = "Module Serial Number" + Convert.ToString(i + 1) + ": " + sh.usMSN[i] + "\r\n";
                    dataWriter.Write(sOut);
                    if (bDebug)
						AppendText(sOut);
				}

                sh.usNumChan = new ushort[8];
				for(int i=0;i<8;++i)
				{
					sh.usNumChan[i] = br.ReadUInt16();   //Number of channels ( 8 )
                    sOut = "Number of channels" + Convert.ToString(i + 1) + ": " + sh.usNumChan[i] + "\r\n";
                    dataWriter.Write(sOut);
                    if (bDebug)
						AppendText(sOut);
				}

			}
			finally
			{
				// A file shorter than the header throws from a read above; the text file is
				// still closed.
				dataWriter.Close();
				outFileStream.Close();
			}
		}
        #endregion RADSCAN

        #region DSA_DSA_PTP
        /// <summary>
        /// Converts a DSA file that is not 5000-series into a single CSV. The first byte of the
        /// file decides between the plain DSA packet layout and the DSA PTP layout, and the open
        /// reader and writer go to the matching packet loop. Both loops return the number of frames
        /// written and the number of frame-number mismatches.
        /// </summary>
        private void ConvertDsaOrDsaPtpFile()
        {
            // The packet loops catch only EndOfStreamException themselves. Any other exception
            // they raise reaches this outer catch and is reported here.
            try
            {
                int iErrors = 0; 
                int iNum = 0;    

                string szOutFile = null;
                StreamWriter dataWriter;
                try
                {
                    szOutFile = OutFileBase() + ".CSV";
                    if (File.Exists(szOutFile))
                        File.Delete(szOutFile);
                    // With append set to false, the writer creates the file or overwrites it.
                    dataWriter = new StreamWriter(szOutFile, false);
                    if (bDebug)
                        AppendText("Opened output ASCII file :" + szOutFile + "\r\n");
                }
                catch
                {
                    AppendText("ERROR: Opening output ASCII file :" + szOutFile + "\r\n");
                    return;
                }

                BinaryReader br;
                try
                {
                    br = new System.IO.BinaryReader(System.IO.File.OpenRead(sDataFile));
                    AppendText("Opened binary file :" + sDataFile + "\r\n");
                }
                catch
                {
                    AppendText("ERROR: Opening input binary file :" + sDataFile + "\r\n");
                    dataWriter.Close();
                    File.Delete(szOutFile);
                    return;
                }
                // PeekChar looks at the next character without moving the position, so the chosen
                // loop still reads the packet type itself. For a first byte below 0x80, the
                // decoded character equals that byte. DSA PTP packets begin with a 32-bit
                // little-endian type whose first byte is compared with 10.
                int packetType = br.PeekChar();
                Console.WriteLine("Packet type: 0x{0:X}",packetType);
                if (packetType == PACKET_TYPE_DSAPTP_OR_LEGACY_MPS)
                {
                    Console.WriteLine("Converting DSAPTP packet");
                    (iNum, iErrors) = ConvertDsaPtpPackets(br, dataWriter);
                }
                else
                {
                    Console.WriteLine("Converting DSA packet");
                    (iNum, iErrors) = ConvertDsaPackets(br,dataWriter);
                }
                
                // Closing has its own guard, so a failure there is reported without skipping the
                // summary and the deletion below.
                try
                {
                    br.Close();
                    dataWriter.Close();
                }
                catch (Exception e)
                {
                    AppendText("Error closing files " +e.ToString());
                }
                
                if (iNum != 0)
                {
                    AppendText("Done converting with " + iNum + " frames\r\n");
                }
                AppendText("With " + iErrors + " total errors\r\n");
                // A CSV with no frames written is removed, and the message is shown even without
                // debug mode.
                if (iNum == 0)
                {
                    AppendText("Delting file " + szOutFile + " no data found\r\n");
                    try
                    {
                        File.Delete(szOutFile);
                    }
                    catch (Exception e)
                    {
                        AppendText("Error Deleting file " + szOutFile + " " + e.ToString());
                    }
                }
            }
            catch(Exception e)
            {
                AppendText("Error opening files " + e.ToString());
            }
        }

        /// <summary>
        /// Reads fixed-size packets in the plain DSA layout and writes one CSV row for each. A
        /// packet starts with a UInt16 type, a UInt16 pad and a UInt32 frame number, and the type
        /// decides the body that follows. Frame numbers are expected to run upward from 0.
        /// </summary>
        private (int iNum, int iErrors) ConvertDsaPackets(BinaryReader br, StreamWriter sw)
        {
            DsaScan scan = new DsaScan();
            int iErrors = 0; // number of file read or write errors
            int iNum = 0;    // number of frames converted

            // This loop stops when PeekChar reports end of stream. A packet truncated partway
            // through throws from its reads, and the catch below ends the loop there.
            try
            {
                while (br.PeekChar() != -1)
                {
                    scan.iPacketType = br.ReadUInt16();     //should be 9
                    if (bDebug)
                        AppendText("Packet type " + scan.iPacketType + "\r\n");
                    scan.iPad1 = br.ReadUInt16();
                    if (bDebug)
                        AppendText("Packet type " + scan.iPacketType + "\r\n");

                    scan.lFrameNum = br.ReadUInt32();
                    if (bDebug)
                        AppendText("Converting frame " + scan.lFrameNum + "\r\n");
                    // Body sizes by type: 4 is 16 Int16 pressures and 16 Int16 temperatures (64
                    // bytes); 5 is 16 float pressures and 16 Int16 temperatures (96); 6 and 7 are
                    // 4 and 5 followed by a time and a time-unit UInt32 (72 and 104); 9 is 16
                    // float pressures and 16 float temperatures (128).
                    if (scan.iPacketType == 4)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            scan.iPres[i] = br.ReadInt16();
                        }

                        for (int i = 0; i < 16; i++)
                        {
                            scan.iTemp[i] = br.ReadInt16();
                        }
                    }
                    else if (scan.iPacketType == 5)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            scan.fPres[i] = br.ReadSingle();
                        }

                        for (int i = 0; i < 16; i++)
                        {
                            scan.iTemp[i] = br.ReadInt16();
                        }
                    }
                    else if (scan.iPacketType == 6)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            scan.iPres[i] = br.ReadInt16();
                        }

                        for (int i = 0; i < 16; i++)
                        {
                            scan.iTemp[i] = br.ReadInt16();
                        }

                        scan.lTime = br.ReadUInt32();
                        scan.lTimeUnits = br.ReadUInt32();
                    }
                    else if (scan.iPacketType == 7)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            scan.fPres[i] = br.ReadSingle();
                        }

                        for (int i = 0; i < 16; i++)
                        {
                            scan.iTemp[i] = br.ReadInt16();
                        }

                        scan.lTime = br.ReadUInt32();
                        scan.lTimeUnits = br.ReadUInt32();
                    }
                    else if (scan.iPacketType == 9)
                    {
                        for (int i = 0; i < 16; i++)
                        {
                            scan.fPres[i] = br.ReadSingle();
                        }

                        for (int i = 0; i < 16; i++)
                        {
                            scan.fTemp[i] = br.ReadSingle();
                        }
                    }
                    else
                    {
                        // An unknown type reads no body. The next packet is read from the byte
                        // right after this 8-byte header, and the row below is written from the
                        // values scan already holds.
                        AppendText("ERROR: File frame " + scan.lFrameNum + " invalid packet type\r\n");
                    }

                    // A mismatch is counted and reported, but the expectation is not reset. iNum
                    // only tracks the rows written, so after one missing frame every later frame
                    // also mismatches.
                    if (iNum != scan.lFrameNum)
                    {
                        ++iErrors;
                        AppendText("ERROR: File frame " + scan.lFrameNum + " does not match expected frame " + iNum + "\r\n");
                    }

                    // The column header is written when frame 0 is read, and its columns follow
                    // that packet's type. The time column appears only for types 6 and 7.
                    if (scan.lFrameNum == 0)
                    {
                        sw.Write("Frame");
                        if (scan.iPacketType == 6 || scan.iPacketType == 7)
                        {
                            // A time-unit value of 1 labels the column in milliseconds, and any
                            // other value labels it in microseconds.
                            if (scan.lTimeUnits == 1)
                            {
                                sw.Write(",Time (ms)");
                            }
                            else
                            {
                                sw.Write(",Time (us)");
                            }
                        }

                        for (int i = 1; i < 17; i++)
                            sw.Write(",P" + i);
                        
                        for (int i = 1; i < 17; i++)
                            sw.Write(",T" + i);
                        sw.Write("\r\n");
                    }

                    sw.Write(scan.lFrameNum);

                    // The time value is written for the same two types that get a time column in
                    // the header.
                    if (scan.iPacketType == 6 || scan.iPacketType == 7)
                    {
                        sw.Write("," + scan.lTime);
                    }

                    // Types 5, 7 and 9 carry float pressures, and only type 9 carries float
                    // temperatures. The other types print the Int16 arrays.
                    if (scan.iPacketType == 5 || scan.iPacketType == 7 || scan.iPacketType == 9)
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.fPres[i]);
                    }
                    else
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.iPres[i]);
                    }

                    if (scan.iPacketType == 9)
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.fTemp[i]);
                    }
                    else
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.iTemp[i]);
                    }

                    sw.Write("\r\n");

                    ++iNum;

                    if (bDebug)
                        AppendText("Frame talley  Inc'ed to " + iNum + "\r\n");
                }
            }
            catch (EndOfStreamException)
            {
                // A packet cut short at the end of the file ends the loop. The frames read
                // before it are kept and counted.
            }
            return (iNum, iErrors);
        }
        /// <summary>
        /// Reads DSA PTP packets of a fixed 188 bytes each: eleven 4-byte header fields (44 bytes),
        /// 16 temperatures then 16 pressures (128 bytes, float or Int32), then four PTP time fields
        /// (16 bytes). The packet-size field is read but does not move the reader. Frame numbers
        /// are expected to run upward from 0.
        /// </summary>
        private (int iNum, int iErrors) ConvertDsaPtpPackets(BinaryReader br,StreamWriter sw)
        {
            DsaPtpScan scan = new DsaPtpScan();
            int iErrors = 0; // number of file read or write errors
            int iNum = 0;    // number of frames converted

            try
            {
                while(br.PeekChar() != -1)
                {
                    scan.lPacketType = br.ReadUInt32();     // packet type
                    if (bDebug)
                        AppendText("Packet type " + scan.lPacketType + "\r\n");
                    scan.lPacketSize = br.ReadUInt32();     // packet size
                    scan.lFrameNum = br.ReadUInt32();     // frame number

                    if (bDebug)
                        AppendText("Converting frame " + scan.lFrameNum + "\r\n");
                    scan.lAvg = br.ReadUInt32();     // averaging count "%i"
                    scan.fRate = br.ReadSingle();    // frame rate in Hertz "%.f"
                    scan.lSpare = br.ReadUInt32();
                    scan.lUnitCode = br.ReadUInt32();     // engineering unit code <0-26>
                    scan.fUnitCvt = br.ReadSingle();    // conversion from psi to unit
                    scan.ulPtpStartSec = br.ReadUInt32();     // PTP start in seconds
                    scan.ulPtpStartNSec = br.ReadUInt32();     // PTP start in nanoseconds
                    scan.ulPtpLastUpdate = br.ReadUInt32();     // PTP last update in microseconds
                    // Unit code 27 switches both arrays to Int32 raw counts. Any other code, in
                    // range or not, reads floats.
                    if (scan.lUnitCode != 27)           //not RAW units
                    {
                        for (int i = 0; i < 16; i++)
                            scan.fTemp[i] = br.ReadSingle();    // temperature values
                        for (int i = 0; i < 16; i++)
                            scan.fPress[i] = br.ReadSingle();   // pressure values
                    }
                    else    //RAW units
                    {
                        for (int i = 0; i < 16; i++)
                            scan.lTemp[i] = br.ReadInt32();    // temperature values
                        for (int i = 0; i < 16; i++)
                            scan.lPress[i] = br.ReadInt32();   // pressure values
                    }
                    scan.ulPtpFrameSec = br.ReadUInt32();     // PTP frame sampled in seconds
                    scan.ulPtpFrameNSec = br.ReadUInt32();     // PTP frame sampled in nanoseconds
                    scan.ulXTrigTimeSec = br.ReadUInt32();     // PTP external trigger time when 1 = gate-off in seconds
                    scan.ulXTrigTimeNSec = br.ReadUInt32();     // PTP external trigger time when 1 = gate-off in nanoseconds

                    // Counted and reported, but the expectation is not reset, as in the plain DSA
                    // loop.
                    if (iNum != scan.lFrameNum)
                    {
                        ++iErrors;
                        AppendText("ERROR: File frame " + scan.lFrameNum + " does not match expected frame " + iNum + "\r\n");
                    }


                    // Frame 0 writes a preamble before the column header: rate, unit name,
                    // conversion factor, then the PTP start as a date and a time.
                    if (scan.lFrameNum == 0)
                    {
                        sw.Write("Rate");
                        sw.Write("," + scan.fRate);
                        sw.Write("\r\n");
                        sw.Write("Units");
                        // Codes 0 to 27 are written as their unit names, and any other code as
                        // UNKNOWN.
                        switch(scan.lUnitCode)
                        {
                            case 0:         //PSI;
                                sw.Write(",PSI");
                                break;
                            case 1:         //ATM;
                                sw.Write(",ATM");
                                break;
                            case 2:         //BAR;
                                sw.Write(",BAR");
                                break;
                            case 3:         //CMHG
                                sw.Write(",CMHG");
                                break;
                            case 4:         //CMH2O;
                                sw.Write(",CMH2O");
                                break;
                            case 5:         //DECIBAR;
                                sw.Write(",DECIBAR");
                                break;
                            case 6:         //FTH2O;
                                sw.Write(",FTH2O");
                                break;
                            case 7:         //GCM2;
                                sw.Write(",GCM2");
                                break;
                            case 8:         //INHG;
                                sw.Write(",INHG");
                                break;
                            case 9:         //INH2O;
                                sw.Write(",INH2O");
                                break;
                            case 10:        //KNM2;
                                sw.Write(",KNM2");
                                break;
                            case 11:        //KGM2;
                                sw.Write(",KGM2");
                                break;
                            case 12:        //KGCM2;
                                sw.Write(",KGCM2");
                                break;
                            case 13:        //KPA;
                                sw.Write(",KPA");
                                break;
                            case 14:        //KIPIN2;
                                sw.Write(",KIPIN2");
                                break;
                            case 15:        //MPA;
                                sw.Write(",MPA");
                                break;
                            case 16:        //MBAR;
                                sw.Write(",MBAR");
                                break;
                            case 17:        //MH2O;
                                sw.Write(",MH2O");
                                break;
                            case 18:        //MMHG;
                                sw.Write(",MMHG");
                                break;
                            case 19:        //NM2
                                sw.Write(",NM2");
                                break;
                            case 20:        //NCM2;
                                sw.Write(",NCM2");
                                break;
                            case 21:        //OZIN2;
                                sw.Write(",OZIN2");
                                break;
                            case 22:        //OZFT2;
                                sw.Write(",OZFT2");
                                break;
                            case 23:        //PA;
                                sw.Write(",PA");
                                break;
                            case 24:        //PSF;
                                sw.Write(",PSF");
                                break;
                            case 25:        //TORR;
                                sw.Write(",TORR");
                                break;
                            case 26:        //USER;
                                sw.Write(",USER");
                                break;
                            case 27:        //RAW;
                                sw.Write(",RAW");
                                break;
                            default:
                                sw.Write(",UNKNOWN");
                                break;
                        } 

                        sw.Write("\r\n");
                        sw.Write("Conversion");
                        sw.Write("," + scan.fUnitCvt);
                        sw.Write("\r\n");
                        // PTP start seconds times 10^9, plus the nanoseconds, divided by 100 gives
                        // DateTime ticks. For example, 1 s and 250,000,000 ns give 12,500,000
                        // ticks, 1.25 s after the epoch.
                        ulong tempNsec = scan.ulPtpStartNSec;
                        ulong tempSec = (ulong)scan.ulPtpStartSec * 1000000000;
                        Int64 tickTen = (Int64)((tempNsec + tempSec) / 100);
                        sw.Write("Date");
                        sw.Write("," + (UnixTimeToDateTime(tickTen).Year) + "/" + (UnixTimeToDateTime(tickTen).Month) + "/" + UnixTimeToDateTime(tickTen).Day);
                        sw.Write("\r\n");
                        sw.Write("Time");
                        // Here the fraction comes from the converted date's milliseconds, so 1.25
                        // s prints as 0:0:1.250. Only the milliseconds are zero-padded.
                        sw.Write("," + (UnixTimeToDateTime(tickTen).Hour) + ":" + (UnixTimeToDateTime(tickTen).Minute) + ":" + (UnixTimeToDateTime(tickTen).Second)+ "."
                                            + (UnixTimeToDateTime(tickTen).Millisecond.ToString("D3")));

                        // The start is also written as fractional seconds, with the nanoseconds
                        // first truncated to whole microseconds. For example, 100 s and
                        // 123,456,789 ns give 123,456 microseconds and print as 100.123456.
                        ulong nsec_delta = scan.ulPtpStartNSec / 1000;

                        double startInProcessorTime = scan.ulPtpStartSec + nsec_delta / 1000000.0;

                        sw.Write("," + startInProcessorTime);
                    
                        sw.Write("\r\n");
                        sw.Write("Frame");
                        sw.Write(",FTime");
                        for (int i = 1; i < 17; i++)
                            sw.Write("," + i.ToString("D2") + "Press");
                        for (int i = 1; i < 17; i++)
                            sw.Write(",Temp" + i);
                        sw.Write("\r\n");
                    }

                    // A row is the frame number, the frame time in the same fractional-second
                    // form, the pressures, then the temperatures (the reverse of their order in
                    // the packet), and finally the PTP last-update field.
                    sw.Write(scan.lFrameNum);

                    UInt64 nsec_delta2 = scan.ulPtpFrameNSec / 1000;
                    double frameInProcessorTime = scan.ulPtpFrameSec + nsec_delta2 / 1000000.0;
                    sw.Write("," + frameInProcessorTime);

                    if (scan.lUnitCode == 27)        //RAW: Integer values..
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.lPress[i]);
                    }
                    else
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.fPress[i]);
                    }

                    if (scan.lUnitCode == 27)        //RAW: Integer values..
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.lTemp[i]);
                    }
                    else
                    {
                        for (int i = 0; i < 16; i++)
                            sw.Write("," + scan.fTemp[i]);
                    }
                
                    sw.Write("," + scan.ulPtpLastUpdate);
                    sw.Write("\r\n");

                    ++iNum;

                    if (bDebug)
                        AppendText("Frame talley  Inc'ed to " + iNum + "\r\n");
                }
            }
            catch (EndOfStreamException)
            {
                // A packet cut short at the end of the file ends the loop. The frames read
                // before it are kept and counted.
            }
            return (iNum,iErrors);
        }

        #endregion DSA_DSA_PTP

        #region DTS
        /// <summary>
        /// Converts a DTS file that is not 5000-series into a single CSV. Each packet is a UInt32
        /// type, a status and a frame number, followed by a body whose channel counts depend on the
        /// type, so packet sizes differ by type. Frame numbers are expected to start at 0, and the
        /// loop ends when a read throws at the end of the file.
        /// </summary>
        private void Convert3k4kDtsFile()
        { 
            int iErrors = 0;
            int iNum = 0;
            string szOutFile = null;
            StreamWriter dataWriter;
            Stream outFileStream = null;
            AppendText("Converting file for DTS\r\n");
            try
            {
                szOutFile = OutFileBase() + ".CSV";
                if (File.Exists(szOutFile))
                    File.Delete(szOutFile);
                outFileStream = File.OpenWrite(szOutFile);
                dataWriter = new StreamWriter(outFileStream);
                if (bDebug)
                    AppendText("Opened output ASCII file :" + szOutFile + "\r\n");
            }
            catch
            {
                AppendText("ERROR: Opening output ASCII file :" + szOutFile + "\r\n");
                return;
            }


            FileStream fStream;
            BinaryReader br;
            try
            {
                fStream = System.IO.File.OpenRead(sDataFile);
                br = new BinaryReader(fStream);
                AppendText("Opened binary file :" + sDataFile + "\r\n");
            }
            catch
            {
                AppendText("ERROR: Opening input binary file :" + sDataFile + "\r\n");
                dataWriter.Close();
                File.Delete(szOutFile);
                return;
            }

            int numTempChannels;
            int numRTDChannels;
            DtsScan scan = new DtsScan();
            System.DateTime date;

            try
            {
                // The loop has no exit of its own. It ends when a read past the end of the file
                // throws into the catch below.
                while (true)
                {
                    scan.lPacketType = br.ReadUInt32();
                    if (bDebug)
                        AppendText("Packet type " + scan.lPacketType + "\r\n");

                    scan.lGeneralStatus = br.ReadUInt32();     //should be 0

                    scan.lFrameNum = br.ReadUInt32();     // frame number

                    if (bDebug)
                        AppendText("Converting frame " + scan.lFrameNum + "\r\n");

                    // Type 0 has 16 TC and 2 RTD channels, type 2 has 32 and 4, and type 3 has 64
                    // and 8. A packet is 32 + 8 × TC + 4 × RTD bytes: 168 for type 0, 304 for type
                    // 2, 576 for type 3.
                    if (scan.lPacketType == 0)
                    {
                        numTempChannels = 16;
                        numRTDChannels = 2;
                    }
                    else if (scan.lPacketType == 2)
                    {
                        numTempChannels = 32;
                        numRTDChannels = 4;
                    }
                    else if (scan.lPacketType == 3)
                    {
                        numTempChannels = 64;
                        numRTDChannels = 8;
                    }
                    else
                    {
                        // An unknown type is counted as an error and read with zero channels, so
                        // only the 32 bytes of fixed fields are consumed.
                        ++iErrors;
                        AppendText("ERROR: Invalid packet type " + scan.lPacketType + "\r\n");
                        numTempChannels = 0;
                        numRTDChannels = 0;
                    }

                    for (int i = 0; i < numTempChannels; i++)//(16/32/64)
                        scan.fTcTemp[i] = br.ReadSingle(); // TC temperature channels

                    for (int i = 0; i < numRTDChannels; i++)//(2/4/8)
                        scan.fRtdTemp[i] = br.ReadSingle();    // RTD temperature channels

                    scan.lTimeStamp = br.ReadUInt32();     // time stamp ms or ptp Seconds


                    // The per-channel status words are read to keep the reader at the right
                    // offset, but they are not written to the CSV.
                    for (int i = 0; i < numTempChannels; i++)//(16/32/64)
                        scan.lChannelStatus[i] = br.ReadUInt32();	//TC channel status pass/fail

                    scan.ulPtpSec = br.ReadUInt32();
                    scan.ulPtpNSec = br.ReadUInt32();
                    scan.ulPtpLastUpdate = br.ReadUInt32();

                    scan.lSpare[0] = br.ReadUInt32();     //Spare

                    // Counted and reported, but the expectation is not reset, so every frame after
                    // a gap also mismatches.
                    if (iNum != scan.lFrameNum)
                    {
                        ++iErrors;
                        AppendText("ERROR: File frame " + scan.lFrameNum + " does not match expected frame " + iNum + "\r\n");
                    }

                    // The header is written when frame 0 is read. Frame 0's PTP seconds pick the
                    // time columns: zero gives one Time column, and nonzero gives PTP Sec, Date,
                    // Time, uS and TSLU. Each row then chooses its own time form from its own PTP
                    // seconds.
                    if (scan.lFrameNum == 0)
                    {
                        dataWriter.Write("Frame");
                        if (scan.ulPtpSec == 0)
                        {
                            dataWriter.Write(",Time");
                        }
                        else
                        {
                            dataWriter.Write(",PTP Sec, Date, Time, uS, TSLU");
                        }

                        for (int j = 1; j < numRTDChannels + 1; j++)
                            dataWriter.Write(",RTD" + j);
                        for (int j = 1; j < numTempChannels + 1; j++)
                            dataWriter.Write(",TC" + j);
                        dataWriter.Write("\r\n");
                    }
                    dataWriter.Write(scan.lFrameNum);

                    if (scan.ulPtpSec == 0)
                    {
                        dataWriter.Write("," + scan.lTimeStamp);
                    }
                    else
                    {
                        dataWriter.Write("," + scan.ulPtpSec);
                        // PTP seconds count from the 1970 UTC epoch; for example, 86400 gives 2
                        // January 1970 at 0:0:0. The date uses the current culture's short date
                        // pattern, and the time is not zero-padded.
                        DateTime epochLocal = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                        date = epochLocal.AddSeconds(scan.ulPtpSec);
                        dataWriter.Write("," + date.ToShortDateString());
                        dataWriter.Write("," + date.Hour + ":" + date.Minute + ":" + date.Second);
                        // Nanoseconds are shown as microseconds with a fraction, so 1500 ns prints
                        // as 1.5.
                        dataWriter.Write("," + Convert.ToString(scan.ulPtpNSec / 1000.0));
                        dataWriter.Write("," + scan.ulPtpLastUpdate);
                    }

                    for (int i = 0; i < numRTDChannels; i++)
                        dataWriter.Write("," + scan.fRtdTemp[i]);

                    for (int i = 0; i < numTempChannels; i++)
                        dataWriter.Write("," + scan.fTcTemp[i]);

                    dataWriter.Write("\r\n");

                    ++iNum;
                    if (bDebug)
                        AppendText("Frame talley  Inc'ed to " + iNum + "\r\n");
                }
            }

            catch
            {
                // Any exception ends the loop. iNum started at 0 and counts the written rows
                // directly, so no adjustment is needed here.
                if (iNum != 0)
                {
                    AppendText("Done converting with " + iNum + " frames\r\n");
                }
                AppendText("With " + iErrors + " total errors\r\n");
            }
            br.Close();
            fStream.Close();
            dataWriter.Close();
            outFileStream.Close();
            if (iNum == 0)
            {
                if (bDebug)
                    AppendText("Delting file " + szOutFile + " no data found\r\n");
                File.Delete(szOutFile);
            }
        }
        #endregion DTS

        #region MPS

        /// <summary>
        /// Converts an MPS file into a single CSV. Each packet's UInt32 type selects one of two
        /// layouts: the compact one, with 4 temperatures and 16 or 32 pressures, or the legacy
        /// 64-pressure one used by types 10 and 11. Frames are expected to be numbered from 1, and
        /// the header is written when frame 1 is read.
        /// </summary>
        private void ConvertMpsFile()
        {
            int iErrors = 0;
            // The frame number expected next, starting at 1. The catch below subtracts one to turn
            // it into the number of rows written.
            int iNum = 1;
            string szOutFile = null;
            StreamWriter dataWriter;
            Stream outFileStream = null;
            DateTime date;
            AppendText("Converting file for MPS\r\n");
            try
            { 
                szOutFile = OutFileBase() + ".CSV";
                if (File.Exists(szOutFile))
                    File.Delete(szOutFile);
                // Deleted first because File.OpenWrite does not truncate an existing file.
                outFileStream = File.OpenWrite(szOutFile);
                dataWriter = new StreamWriter(outFileStream);
                if (bDebug)
                    AppendText("Opened output ASCII file :" + szOutFile + "\r\n");
            }
            catch
            {
                AppendText("ERROR: Opening output ASCII file :" + szOutFile + "\r\n");
                return;
            }

            FileStream fStream;
            BinaryReader br;
            try
            {
                fStream = System.IO.File.OpenRead(sDataFile);
                br = new BinaryReader(fStream);
                AppendText("Opened binary file :" + sDataFile + "\r\n");
            }
            catch
            {
                AppendText("ERROR: Opening input binary file :" + sDataFile + "\r\n");
                dataWriter.Close();
                File.Delete(szOutFile);
                return;
            }

            // Kept across packets, but every compact case sets it, so it always matches the
            // current packet's type when it is read.
            bool bEUProbe = false;
            MpsScan scan = new MpsScan();

            try
            {
                // The loop has no exit of its own. The read that reaches the end of the file
                // throws, and the catch below ends the loop.
                while (true)
                {
                    scan.lPacketType = br.ReadUInt32();         // packet type
                    if (bDebug)
                        AppendText("Packet type " + scan.lPacketType + "\r\n");

                    // Packet types 10 and 11 are the legacy MPS layout, with a 64-pressure block,
                    // and for 11 a statistics block. Every other type uses the compact 16 or 32
                    // channel layout chosen below.
                    if (scan.lPacketType != PACKET_TYPE_DSAPTP_OR_LEGACY_MPS && scan.lPacketType != 11)
                    {
                        // Types 91 and 99 carry raw Int32 pressures, and 93 and 101 carry floats.
                        // Types 91 and 93 have 16 channels, 99 and 101 have 32. Any type other
                        // than 10 and 11 that matches no case falls to the default and is read
                        // like 101.
                        switch (scan.lPacketType)
                        {
                            case PACKET_TYPE_MPS16_RAW:
                                bEUProbe = false;
                                scan.lNumTemperatureChannels = 4;
                                scan.lNumPressureChannels = 16;
                                break;
                            case PACKET_TYPE_MPS16_EU:
                                bEUProbe = true;
                                scan.lNumTemperatureChannels = 4;
                                scan.lNumPressureChannels = 16;
                                break;
                            case PACKET_TYPE_MPS32_RAW:
                                bEUProbe = false;
                                scan.lNumTemperatureChannels = 4;
                                scan.lNumPressureChannels = 32;
                                break;
                            case PACKET_TYPE_MPS32_EU:
                            default:
                                bEUProbe = true;
                                scan.lNumTemperatureChannels = 4;
                                scan.lNumPressureChannels = 32;
                                break;
                        }

                        // A compact packet is 32 + 4 × pressures bytes: type and frame number, PTP
                        // seconds and nanoseconds (16 bytes in all), four float temperatures (16),
                        // then the pressures. That is 96 bytes for 16 channels and 160 for 32.
                        scan.lFrameNum = br.ReadUInt32();       // frame number
                        if (bDebug)
                            AppendText("Converting frame " + scan.lFrameNum + "\r\n");

                        scan.ulPtpFrameSec = br.ReadUInt32();     // PTP frame sampled in seconds
                        scan.ulPtpFrameNSec = br.ReadUInt32();     // PTP frame sampled in nanoseconds

                        for (int i = 0; i < scan.lNumTemperatureChannels; i++)
                            scan.fTemp[i] = br.ReadSingle(); // temperature values

                        if (bEUProbe)
                        {
                            for (int i = 0; i < scan.lNumPressureChannels; i++)
                                scan.fPress[i] = br.ReadSingle();    // pressure values
                        }
                        else
                        {
                            for (int i = 0; i < scan.lNumPressureChannels; i++)
                                scan.lPress[i] = br.ReadInt32();    // pressure values
                        }

                        if (iNum != scan.lFrameNum)
                        {
                            ++iErrors;
                            AppendText("ERROR: File frame " + scan.lFrameNum + " does not match expected frame " + iNum + "\r\n");
                        }

                        // The header is written when frame 1 is read, and its pressure columns
                        // follow that packet's channel count.
                        if (scan.lFrameNum == 1)
                        {
                            dataWriter.Write("Frame");
                            for (int i = 1; i < scan.lNumTemperatureChannels + 1; i++)
                                dataWriter.Write(",Temp" + i);
                            dataWriter.Write(",FTime[s],FTime[ns]");
                            for (int i = 1; i < scan.lNumPressureChannels + 1; i++)
                                dataWriter.Write("," + i.ToString("D2") + "Press");
                            dataWriter.Write("\r\n");
                        }

                        dataWriter.Write(scan.lFrameNum);

                        for (int i = 0; i < scan.lNumTemperatureChannels; i++)
                            dataWriter.Write("," + scan.fTemp[i]);

                        // The frame time takes two columns, seconds and nanoseconds padded to nine
                        // digits, for example 12 and 000005000.
                        dataWriter.Write(",{0},{1:D9}", scan.ulPtpFrameSec, scan.ulPtpFrameNSec);

                        if (bEUProbe)
                        {
                            for (int i = 0; i < scan.lNumPressureChannels; i++)
                                dataWriter.Write("," + scan.fPress[i]);
                        }
                        else
                        {
                            for (int i = 0; i < scan.lNumPressureChannels; i++)
                                dataWriter.Write("," + scan.lPress[i]);
                        }

                        dataWriter.Write("\r\n");

                        ++iNum;
                        if (bDebug)
                            AppendText("Frame talley  Inc'ed to " + iNum+ "\r\n");
                    }
                    else
                    {
 					    // Legacy layout: 8 temperatures and 64 pressures. A type 10 packet is 348
 					    // bytes: eleven 4-byte header fields (44), 8 float temperatures (32), 64
 					    // pressures (256, float or Int32) and four PTP time fields (16). A type 11
 					    // packet, with its statistics block, is 2,140 bytes.
 					    scan.lNumTemperatureChannels = 8;
    					scan.lNumPressureChannels = 64;
                        // The packet-size field is read but does not move the reader; the fixed
                        // reads below do.
                        scan.lPacketSize = br.ReadUInt32();         // packet size
                        scan.lFrameNum = br.ReadUInt32();         // frame number
                        if (bDebug)
                            AppendText("Converting frame " + scan.lFrameNum + "\r\n");
                        scan.lScanType = br.ReadUInt32();         // scan type informatio  
                        scan.fRate = br.ReadSingle();          // frame rate in Hertz
                        scan.lStatus = br.ReadUInt32();         // instrument status
                        scan.lUnitCode = br.ReadUInt32();         // engineering unit code <0-26>
                        scan.fUnitCvt = br.ReadSingle();         // conversion from psi to unit
                        scan.ulPtpStartSec = br.ReadUInt32();     // PTP start in seconds
                        scan.ulPtpStartNSec = br.ReadUInt32();     // PTP start in nanoseconds
                        scan.ulPtpLastUpdate = br.ReadUInt32();     // PTP last update in microseconds

                        for (int i = 0; i < 8; i++)
                            scan.fTemp[i] = br.ReadSingle();     // temperature values
                        // Unit code 27 switches the pressures to Int32 raw counts, and every other
                        // code reads floats. The temperatures are floats either way.
                        if (scan.lUnitCode != 27)
                        { //if none of the packed pressures are "raw" units, use float data for these..
                            for (int i = 0; i < 64; i++)
                                scan.fPress[i] = br.ReadSingle();     // pressure values
                        }
                        else
                        {   //otherwise use integer data for packed pressures in which "raw" units are still supported
                            for (int i = 0; i < 64; i++)
                                scan.lPress[i] = br.ReadInt32();     // pressure values
                        }
                        scan.ulPtpFrameSec = br.ReadUInt32();     // PTP frame sampled in seconds
                        scan.ulPtpFrameNSec = br.ReadUInt32();     // PTP frame sampled in nanoseconds
                        scan.ulXTrigTimeSec = br.ReadUInt32();     // PTP external trigger time when 1 = gate-off in seconds
                        scan.ulXTrigTimeNSec = br.ReadUInt32();     // PTP external trigger time when 1 = gate-off in nanoseconds
   						// Type 11 adds the statistics block, seven arrays of 64 floats, 1,792 bytes.
   						if(scan.lPacketType == 11)
                        {
                            for (int i = 0; i < 64; i++)
                                scan.fAvg[i] = br.ReadSingle();     // pressure values - Average
                            for (int i = 0; i < 64; i++)
                                scan.fMax[i] = br.ReadSingle();     // pressure values - Maximum
                            for (int i = 0; i < 64; i++)
                                scan.fMin[i] = br.ReadSingle();     // pressure values - Minimum
                            for (int i = 0; i < 64; i++)
                                scan.fRms[i] = br.ReadSingle();     // pressure values - RMS
                            for (int i = 0; i < 64; i++)
                                scan.fStdev[i] = br.ReadSingle();     // pressure values - Standard Deviation
                            for (int i = 0; i < 64; i++)
                                scan.fAvgXo[i] = br.ReadSingle();     // pressure values - Average of Oultiers
                            for (int i = 0; i < 64; i++)
                                scan.fNumOvr[i] = br.ReadSingle();     // pressure values - Number of Overrranges
                        }

                        // Counted and reported, but the expectation is not reset, as in the
                        // compact branch.
                        if (iNum != scan.lFrameNum)
                        {
                            ++iErrors;
                            AppendText("ERROR: File frame " + scan.lFrameNum + " does not match expected frame " + iNum + "\r\n");
                        }

                        // Frame 1 writes the preamble and the column header. The statistics
                        // columns appear only if frame 1 is itself type 11.
                        if (scan.lFrameNum == 1)
                        {
                            dataWriter.Write("Rate");
                            dataWriter.Write("," + scan.fRate);
                            dataWriter.Write("\r\n");
                            dataWriter.Write("Units");
                            switch (scan.lUnitCode)
                            {
                                case 0:         //PSI;
                                    dataWriter.Write(",PSI");
                                    break;
                                case 1:         //ATM;
                                    dataWriter.Write(",ATM");
                                    break;
                                case 2:         //BAR;
                                    dataWriter.Write(",BAR");
                                    break;
                                case 3:         //CMHG
                                    dataWriter.Write(",CMHG");
                                    break;
                                case 4:         //CMH2O;
                                    dataWriter.Write(",CMH2O");
                                    break;
                                case 5:         //DECIBAR;
                                    dataWriter.Write(",DECIBAR");
                                    break;
                                case 6:         //FTH2O;
                                    dataWriter.Write(",FTH2O");
                                    break;
                                case 7:         //GCM2;
                                    dataWriter.Write(",GCM2");
                                    break;
                                case 8:         //INHG;
                                    dataWriter.Write(",INHG");
                                    break;
                                case 9:         //INH2O;
                                    dataWriter.Write(",INH2O");
                                    break;
                                case 10:        //KNM2;
                                    dataWriter.Write(",KNM2");
                                    break;
                                case 11:        //KGM2;
                                    dataWriter.Write(",KGM2");
                                    break;
                                case 12:        //KGCM2;
                                    dataWriter.Write(",KGCM2");
                                    break;
                                case 13:        //KPA;
                                    dataWriter.Write(",KPA");
                                    break;
                                case 14:        //KIPIN2;
                                    dataWriter.Write(",KIPIN2");
                                    break;
                                case 15:        //MPA;
                                    dataWriter.Write(",MPA");
                                    break;
                                case 16:        //MBAR;
                                    dataWriter.Write(",MBAR");
                                    break;
                                case 17:        //MH2O;
                                    dataWriter.Write(",MH2O");
                                    break;
                                case 18:        //MMHG;
                                    dataWriter.Write(",MMHG");
                                    break;
                                case 19:        //NM2
                                    dataWriter.Write(",NM2");
                                    break;
                                case 20:        //NCM2;
                                    dataWriter.Write(",NCM2");
                                    break;
                                case 21:        //OZIN2;
                                    dataWriter.Write(",OZIN2");
                                    break;
                                case 22:        //OZFT2;
                                    dataWriter.Write(",OZFT2");
                                    break;
                                case 23:        //PA;
                                    dataWriter.Write(",PA");
                                    break;
                                case 24:        //PSF;
                                    dataWriter.Write(",PSF");
                                    break;
                                case 25:        //TORR;
                                    dataWriter.Write(",TORR");
                                    break;
                                case 26:        //USER;
                                    dataWriter.Write(",USER");
                                    break;
                                case 27:        //RAW;
                                    dataWriter.Write(",RAW");
                                    break;
                                default:
                                    dataWriter.Write(",UNKNOWN");
                                    break;
                            }

                            dataWriter.Write("\r\n");
                            dataWriter.Write("Conversion");
                            dataWriter.Write("," + scan.fUnitCvt);
                            dataWriter.Write("\r\n");
                            // Only whole PTP seconds go into the date, at 10,000,000 ticks per
                            // second; the nanoseconds are printed separately after the time. For
                            // example, 90061 s gives 1970/01/02 01:01:01.
                            Int64 tickTen = (Int64)(scan.ulPtpStartSec) * 10000000;
                            date = UnixTimeToDateTime(tickTen);
                            dataWriter.Write("Date");
                            // In a custom format string, "/" is replaced by the current culture's
                            // date separator, so the separators in the date follow the machine's
                            // culture.
                            dataWriter.Write(",{0:yyyy/MM/dd}\r\n", date);
                            dataWriter.Write("Time");
                            // HH:mm:ss is a zero-padded 24-hour time, followed by the raw
                            // nanoseconds padded to nine digits.
                            dataWriter.Write(",{0:HH:mm:ss}.{1:D9}\r\n", date, scan.ulPtpStartNSec);

                            dataWriter.Write("Frame");
                            dataWriter.Write(",Valve");
                            dataWriter.Write(",XTime");
                                for(int i = 1; i < 9; ++i)
                                    dataWriter.Write(",Temp" + i);
                            dataWriter.Write(",FTime");
                            for (int i = 1; i < 65; i++)
                                dataWriter.Write("," + i.ToString("D2") + "Press");
                            if (scan.lPacketType == 11)
                            {
                                for (int i = 1; i < 65; i++)
                                    dataWriter.Write("," + i.ToString("D2") + "Avg");
                                for (int i = 1; i < 65; i++)
                                    dataWriter.Write("," + i.ToString("D2") + "Max");
                                for (int i = 1; i < 65; i++)
                                    dataWriter.Write("," + i.ToString("D2") + "Min");
                                for (int i = 1; i < 65; i++)
                                    dataWriter.Write("," + i.ToString("D2") + "Rms");
                                for (int i = 1; i < 65; i++)
                                    dataWriter.Write("," + i.ToString("D2") + "Stdev");
                                for (int i = 1; i < 65; i++)
                                    dataWriter.Write("," + i.ToString("D2") + "AvgXo");
                                for (int i = 1; i < 65; i++)
                                    dataWriter.Write("," + i.ToString("D2") + "NumOvr");
                            }
                            dataWriter.Write("\r\n");
                        }

                        dataWriter.Write(scan.lFrameNum);

                     
                        // Bit 0 of the instrument status fills the Valve column: set prints Cal,
                        // and clear prints Px.
                        if ((scan.lStatus & 0x0001) == 1)
                        {
                            dataWriter.Write(",Cal");
                        }
                        else
                        {
                            dataWriter.Write(",Px");
                        }

                        // Trigger and frame times are written as seconds, with the nanoseconds
                        // truncated to whole microseconds. For example, 7 s and 2,500,999 ns give
                        // 2,500 microseconds and print as 7.0025.
                        UInt64 nsec_delta1 = scan.ulXTrigTimeNSec / 1000;
                        double rawTime = scan.ulXTrigTimeSec + nsec_delta1 / 1000000.0;
                        dataWriter.Write("," + rawTime);

                        for (int i = 0; i < 8; i++)
                            dataWriter.Write("," + scan.fTemp[i]);

                        UInt64 nsec_delta2 = scan.ulPtpFrameNSec / 1000;
                        double frameInProcessorTime = scan.ulPtpFrameSec + nsec_delta2 / 1000000.0;
                        dataWriter.Write("," + frameInProcessorTime);

                        if (scan.lUnitCode == 27)        //RAW: Integer values..
                        {
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.lPress[i]);
                        }
                        else
                        {
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fPress[i]);
                        }

                        if (scan.lPacketType == 11)
                        {
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fAvg[i]);
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fMax[i]);
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fMin[i]);
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fRms[i]);
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fStdev[i]);
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fAvgXo[i]);
                            for (int i = 0; i < 64; i++)
                                dataWriter.Write("," + scan.fNumOvr[i]);
                        }
                        dataWriter.Write("\r\n");

                        ++iNum;
                        if (bDebug)
                            AppendText("Frame talley  Inc'ed to " + iNum + "\r\n");
                    }
                }
            }
            catch
            {
                // Any exception ends the loop. iNum was one ahead of the rows written, so 3 rows
                // leave it at 4 and 3 is reported. A file with no complete frame ends at 0, and
                // its CSV is deleted below.
                --iNum;
                AppendText("Done converting " + iNum + " frames\r\n");
                AppendText("With " + iErrors + " total errors\r\n");
            }
            br.Close();
            fStream.Close();
            dataWriter.Close();
            outFileStream.Close();
            if (iNum == 0)
            {
                if (bDebug)
                    AppendText("Delting file " + szOutFile + " no data found\r\n");
                File.Delete(szOutFile);
            }
        }


        #endregion MPS



        /// <summary>
        /// The argument is a count of DateTime ticks of 100 ns each. Callers produce it by dividing
        /// nanoseconds by 100 or multiplying seconds by 10,000,000. The result keeps the epoch's
        /// Utc kind.
        /// </summary>
        DateTime UnixTimeToDateTime(long nsTicks)
        {
            return _epochTime.AddTicks(nsTicks);
        }
    }

}
