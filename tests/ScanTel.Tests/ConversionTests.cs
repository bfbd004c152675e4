/*
 * Runs the binary-to-CSV converter end to end for each device setting. Each test builds a packet
 * file with Bin and passes it through Convert. It then compares the CSV (or TXT) lines and the
 * status text against values worked out from the same numbers put in the packets. The small
 * helpers build expected column names and row values in the same comma-joined form the converter
 * writes. Every test works under a TempDir, whose File helper gives the paths the converter reads
 * and writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Zenvato.Tests
{
    public class ConversionTests
    {
        /// <summary>Converts as main's Convert Binary File does; returns the status text.</summary>
        static string Convert(string dat, string device, bool header = false)
        {
            // The status box is read only after ShowDialog returns, so this helper depends on the
            // dialog running the conversion and closing with no input. The text returned holds the
            // "With N total errors", "Done converting" and error lines the tests search for.
            using (BinCvt cv = new BinCvt(dat, false, header, device, true))
            {
                cv.ShowDialog();
                return Priv.Get<TextBox>(cv, "txtStatus").Text;
            }
        }

        static string Join(params object[] values) { return string.Join(",", values); }
        /// <summary>
        /// Names("P", 3) gives ",P1,P2,P3". Every name carries its own leading comma, so the result
        /// is appended straight after "Frame" or after another name list.
        /// </summary>
        static string Names(string prefix, int n, string suffix = "") { return string.Concat(Enumerable.Range(1, n).Select(i => "," + prefix + i + suffix)); }
        /// <summary>
        /// Numbered(2, "Press") gives ",01Press,02Press": a two-digit number comes before the
        /// suffix, matching the pressure and statistics column names.
        /// </summary>
        static string Numbered(int n, string suffix) { return string.Concat(Enumerable.Range(1, n).Select(i => "," + i.ToString("D2") + suffix)); }
        /// <summary>
        /// Floats(3, 1.5f) gives 1.5, 2.5, 3.5, and Floats(3, 0.5f, 0.5f) gives 0.5, 1, 1.5.
        /// </summary>
        static float[] Floats(int n, float first, float step = 1) { return Enumerable.Range(0, n).Select(i => first + i * step).ToArray(); }
        /// <summary>
        /// Ints(3, 100) gives 100, 101, 102.
        /// </summary>
        static int[] Ints(int n, int first) { return Enumerable.Range(first, n).ToArray(); }

        [Fact]
        public void DsaTypesWriteTheHeaderAndRowsOfTheirBranch()
        {
            using (TempDir dir = new TempDir())
            {
                // Integer and float sets start at different values, so a row shows which branch
                // the converter took for pressures and for temperatures.
                int[] ip = Ints(16, 100), it = Ints(16, 20);
                float[] fp = Floats(16, 1.5f), ft = Floats(16, 30.25f);
                foreach (int type in new[] { 4, 5, 6, 7, 9 })
                {
                    // floatP marks types 5, 7 and 9, whose pressures are floats; only type 9 also
                    // has float temperatures. timed marks types 6 and 7, whose extra time word
                    // adds a "Time (ms)" or "Time (us)" column after Frame.
                    bool floatP = type == 5 || type == 7 || type == 9, timed = type == 6 || type == 7;
                    Bin b = new Bin();
                    for (int frame = 0; frame < 2; frame++)
                    {
                        // Frames start at 0, so the second packet is CSV row 2 and its frame field
                        // reads "1".
                        b.U16(type, 0).U32(frame);
                        if (floatP) b.F(fp); else b.I16(ip);
                        if (type == 9) b.F(ft); else b.I16(it);
                        // For frame 1 the time word is 1000 * 1 + 5 = 1005, the value the expected
                        // row puts after the frame number.
                        if (timed) b.U32(1000 * frame + 5, type == 6 ? 1 : 2);
                    }
                    string dat = b.Save(dir.File("dsa" + type + ".dat"));
                    Assert.Contains("With 0 total errors", Convert(dat, "DSA"));
                    string[] csv = File.ReadAllLines(dir.File("dsa" + type + ".CSV"));
                    string time = type == 6 ? ",Time (ms)" : type == 7 ? ",Time (us)" : "";
                    Assert.Equal("Frame" + time + Names("P", 16) + Names("T", 16), csv[0]);
                    string row = "1" + (timed ? ",1005" : "") + "," + (floatP ? Join(fp.Cast<object>().ToArray()) : Join(ip.Cast<object>().ToArray()))
                        + "," + (type == 9 ? Join(ft.Cast<object>().ToArray()) : Join(it.Cast<object>().ToArray()));
                    // Three lines are the header plus one row per frame. A row holds the frame, 16
                    // pressures and 16 temperatures (33 fields), plus one more field when timed.
                    Assert.Equal(new[] { 3, 33 + (timed ? 1 : 0) }, new[] { csv.Length, csv[2].Split(',').Length });
                    Assert.Equal(row, csv[2]);
                }

                // Frame 2 follows frame 0. The converter expects frame 1, reports the mismatch and
                // counts it as one error, yet still writes its summary.
                string gap = new Bin().Dsa5(0, 1).Dsa5(2, 1).Save(dir.File("gap.dat"));
                string status = Convert(gap, "DSA");
                Assert.Contains("File frame 2 does not match expected frame 1", status);
                Assert.Contains("With 1 total errors", status);

                // A last packet cut short ends the file: the rows before it are kept and counted.
                byte[] whole = new Bin().Dsa5(0, 1).Dsa5(1, 2).Dsa5(2, 3).Bytes;
                // Removing the last 10 bytes leaves only part of the frame-2 packet, so the header
                // and the rows for frames 0 and 1 make the three lines checked below.
                File.WriteAllBytes(dir.File("cut.dat"), whole.Take(whole.Length - 10).ToArray());
                // Another program reading the input does not stop the conversion.
                using (new FileStream(dir.File("cut.dat"), FileMode.Open, FileAccess.Read, FileShare.Read))
                    status = Convert(dir.File("cut.dat"), "DSA");
                // This passes only because the conversion opened the input while the test's
                // handle, opened for reading with FileShare.Read, was still held. Such an open
                // succeeds only for read access.
                Assert.Contains("Done converting with 2 frames", status);
                Assert.Equal(3, File.ReadAllLines(dir.File("cut.CSV")).Length);
            }
        }

        /// <summary>
        /// Builds one PTP-stamped packet with rate 100, the unit word, conversion 2.5 and a start
        /// time of 1000000000 s plus 250000000 ns. Next come the 77 that ends each row, then 16
        /// temperatures and 16 pressures (integers when unit is 27, floats otherwise), and last a
        /// frame time of 1000000001 + frame seconds plus 500000 ns.
        /// </summary>
        static Bin Ptp(Bin b, int frame, int unit)
        {
            b.U32(10, 192, frame, 8).F(100f).U32(0, unit).F(2.5f).U32(1000000000, 250000000, 77);
            if (unit == 27) b.I32(Ints(16, -5)).I32(Ints(16, 4000)); else b.F(Floats(16, 21.5f)).F(Floats(16, 0.25f));
            return b.U32(1000000001 + frame, 500000, 0, 0);
        }

        [Fact]
        public void DsaPtpWritesRateUnitsConversionDateAndTimeThenRows()
        {
            using (TempDir dir = new TempDir())
            {
                // Unit 0 is written as PSI and unit 27 as RAW, and only unit 27 packs the channels
                // as integers.
                foreach (int unit in new[] { 0, 27 })
                {
                    string dat = Ptp(Ptp(new Bin(), 0, unit), 1, unit).Save(dir.File("ptp" + unit + ".dat"));
                    Assert.Contains("With 0 total errors", Convert(dat, "DSA"));
                    string[] csv = File.ReadAllLines(dir.File("ptp" + unit + ".CSV"));
                    // 1000000000 s reads as 2001/9/9 1:46:40. The 250000000 ns add ".250" to the
                    // time and .25 to the seconds figure after it, and the date here has no zero
                    // padding.
                    Assert.Equal(new[] { "Rate,100", unit == 0 ? "Units,PSI" : "Units,RAW", "Conversion,2.5", "Date,2001/9/9", "Time,1:46:40.250," + 1000000000.25 },
                        csv.Take(5));
                    // The header lists pressures before temperatures, the reverse of their order
                    // in the packet.
                    Assert.Equal("Frame,FTime" + Numbered(16, "Press") + Names("Temp", 16), csv[5]);
                    object[] press = unit == 27 ? Ints(16, 4000).Cast<object>().ToArray() : Floats(16, 0.25f).Cast<object>().ToArray();
                    object[] temp = unit == 27 ? Ints(16, -5).Cast<object>().ToArray() : Floats(16, 21.5f).Cast<object>().ToArray();
                    // The frame-1 row (csv[6] is frame 0) has FTime = 1000000001 + 1 seconds and
                    // 500000 ns = 1000000002.0005, then pressures, temperatures and the trailing
                    // 77.
                    Assert.Equal(Join(1, 1000000002.0005) + "," + Join(press) + "," + Join(temp) + ",77", csv[7]);
                    // Five preamble lines, the header and two rows make 8 lines.
                    Assert.Equal(8, csv.Length);
                }
            }
        }

        /// <summary>
        /// Builds one packet with the frame number, 1700000000 s and 123 ns, then two module blocks
        /// numbered 12 and 34 with 16 pressures and 16 temperatures each. Module 12's pressures
        /// start at the frame number and module 34's at its negative, so a row shows which block
        /// fed which columns.
        /// </summary>
        static Bin Frame5k(Bin b, int frame)
        {
            b.U16(512, 2).U32(frame, 1700000000, 123).Zero(12);
            b.U16(0x8000 | 12).U8(1, 0).Zero(8).F(Floats(16, frame)).F(Floats(16, 25f));
            return b.U16(34).U8(2, 0).Zero(8).F(Floats(16, -frame)).F(Floats(16, 30f));
        }

        [Fact]
        public void Dsa5000FramesConvertFromDsaAndFromDts()
        {
            using (TempDir dir = new TempDir())
            {
                string dat = Frame5k(Frame5k(new Bin(), 1), 2).Save(dir.File("m5k.dat"));
                // Column names carry the module number of each block, pressures before
                // temperatures within each module.
                string header = "Frame,FTime[s],FTime[ns]" + Names("M12-P", 16) + Names("M12-T", 16) + Names("M34-P", 16) + Names("M34-T", 16);
                string row2 = Join(2, 1700000000, 123) + "," + Join(Floats(16, 2).Cast<object>().ToArray()) + "," + Join(Floats(16, 25f).Cast<object>().ToArray())
                    + "," + Join(Floats(16, -2).Cast<object>().ToArray()) + "," + Join(Floats(16, 30f).Cast<object>().ToArray());
                foreach (string device in new[] { "DSA", "DTS" })
                {
                    File.Delete(dir.File("m5k.CSV"));
                    Assert.Contains("With 0 total errors", Convert(dat, device));
                    Assert.Equal(new[] { header, row2 }, File.ReadAllLines(dir.File("m5k.CSV")).Where((l, i) => i != 1));
                }
            }
        }

        /// <summary>
        /// Builds one packet: type, frame, tc values from 20, rtd values from 5, the time 1000 +
        /// frame, tc zero words, then the PTP seconds followed by 1500, 9 and 0.
        /// </summary>
        static Bin Dts(Bin b, int type, int frame, int tc, int rtd, long ptpSec)
        {
            return b.U32(type, 0, frame).F(Floats(tc, 20)).F(Floats(rtd, 5)).U32(1000 + frame).Repeat(tc, (i, x) => x.U32(0)).U32(ptpSec, 1500, 9, 0);
        }

        [Fact]
        public void Dts3000And4000TypesSetTheChannelsAndPtpColumns()
        {
            using (TempDir dir = new TempDir())
            {
                // Each triple is packet type, tc count and rtd count: type 0 has 16 and 2, type 2
                // has 32 and 4, and the header follows these counts.
                foreach (int[] t in new[] { new[] { 0, 16, 2 }, new[] { 2, 32, 4 } })
                {
                    string dat = Dts(Dts(new Bin(), t[0], 0, t[1], t[2], 0), t[0], 1, t[1], t[2], 0).Save(dir.File("dts" + t[0] + ".dat"));
                    Assert.Contains("With 0 total errors", Convert(dat, "DTS"));
                    string[] csv = File.ReadAllLines(dir.File("dts" + t[0] + ".CSV"));
                    // RTD columns come before TC columns, the reverse of the packet order.
                    Assert.Equal("Frame,Time" + Names("RTD", t[2]) + Names("TC", t[1]), csv[0]);
                    Assert.Equal(Join(1, 1001) + "," + Join(Floats(t[2], 5).Cast<object>().ToArray()) + "," + Join(Floats(t[1], 20).Cast<object>().ToArray()), csv[2]);
                }

                // Type 3 with 64 tc and 8 rtd values adds the PTP columns. 86400 s is one day
                // after 1970/1/1, so the date is 1970/1/2 at 0:0:0; the 1500 shows as 1.5 under uS
                // and the 9 under TSLU.
                string ptp = Dts(new Bin(), 3, 0, 64, 8, 86400).Save(dir.File("dts3.dat"));
                Convert(ptp, "DTS");
                string[] lines = File.ReadAllLines(dir.File("dts3.CSV"));
                Assert.Equal("Frame,PTP Sec, Date, Time, uS, TSLU" + Names("RTD", 8) + Names("TC", 64), lines[0]);
                // StartsWith checks only up to the first two RTD values, 5 and 6. The expected
                // date comes from ToShortDateString, so it follows the current culture.
                Assert.StartsWith(Join(0, 86400, new DateTime(1970, 1, 2).ToShortDateString(), "0:0:0", 1.5, 9, 5, 6), lines[1]);

                // The second packet has type 7 and no channels. The converter names the type and
                // counts one error, but still writes the row "1,1001" with only frame and time.
                string bad = Dts(Dts(new Bin(), 0, 0, 16, 2, 0), 7, 1, 0, 0, 0).Save(dir.File("bad.dat"));
                string status = Convert(bad, "DTS");
                Assert.Contains("ERROR: Invalid packet type 7", status);
                Assert.Contains("With 1 total errors", status);
                Assert.Equal("1,1001", File.ReadAllLines(dir.File("bad.CSV"))[2]);
            }
        }

        static Bin Mps(Bin b, int type, int frame, int n, bool eu)
        {
            b.U32(type, frame, 1700000000, 5).F(25f, 25.5f, 26f, 26.5f);
            return eu ? b.F(Floats(n, 0.5f, 0.5f)) : b.I32(Ints(n, 1000));
        }

        static Bin Legacy(Bin b, int type, int frame, int unit, int status)
        {
            b.U32(type, 0, frame, 0).F(50f).U32(status, unit).F(1f).U32(1000000000, 5, 0).F(Floats(8, 20));
            if (unit == 27) b.I32(Ints(64, 0)); else b.F(Floats(64, 0.5f));
            b.U32(1000000002, 250000, 4, 2000500);
            return type == 11 ? b.F(Floats(7 * 64, 0, 0.25f)) : b;
        }

        [Fact]
        public void MpsCompactLegacyAndStatisticsPackets()
        {
            using (TempDir dir = new TempDir())
            {
                // Types 91 and 99 carry 16 and 32 raw integers, and types 93 and 101 carry 16 and
                // 32 floats. All four go to one CSV whose header names only 16 pressures, while
                // the later rows hold 32 values.
                string dat = Mps(Mps(Mps(Mps(new Bin(), 91, 1, 16, false), 93, 2, 16, true), 99, 3, 32, false), 101, 4, 32, true).Save(dir.File("mps.dat"));
                Assert.Contains("With 0 total errors", Convert(dat, "MPS"));
                string[] csv = File.ReadAllLines(dir.File("mps.CSV"));
                Assert.Equal("Frame" + Names("Temp", 4) + ",FTime[s],FTime[ns]" + Numbered(16, "Press"), csv[0]);
                // The 5 ns are written zero-padded to nine digits.
                string temps = Join(25f, 25.5f, 26f, 26.5f, 1700000000, "000000005");
                Assert.Equal(Join(1, temps) + "," + Join(Ints(16, 1000).Cast<object>().ToArray()), csv[1]);
                Assert.Equal(Join(2, temps) + "," + Join(Floats(16, 0.5f, 0.5f).Cast<object>().ToArray()), csv[2]);
                Assert.Equal(Join(3, temps) + "," + Join(Ints(32, 1000).Cast<object>().ToArray()), csv[3]);
                Assert.Equal(Join(4, temps) + "," + Join(Floats(32, 0.5f, 0.5f).Cast<object>().ToArray()), csv[4]);

                // Frame 1 has status 1 and unit 0 (float channels); frame 2 has status 0 and unit
                // 27 (integer channels). The single preamble shows PSI, the first packet's unit.
                string legacy = Legacy(Legacy(new Bin(), 10, 1, 0, 1), 10, 2, 27, 0).Save(dir.File("legacy.dat"));
                Assert.Contains("With 0 total errors", Convert(legacy, "MPS"));
                csv = File.ReadAllLines(dir.File("legacy.CSV"));
                // Unlike the PTP preamble above, the date here is padded as yyyy/MM/dd and the
                // time carries nine fraction digits.
                Assert.Equal(new[] { "Rate,50", "Units,PSI", "Conversion,1", string.Format("Date,{0:yyyy/MM/dd}", new DateTime(2001, 9, 9)), "Time,01:46:40.000000005" }, csv.Take(5));
                string columns = "Frame,Valve,XTime" + Names("Temp", 8) + ",FTime" + Numbered(64, "Press");
                Assert.Equal(columns, csv[5]);
                string front = Join(4.002, Join(Floats(8, 20).Cast<object>().ToArray()), 1000000002.00025);
                // Status 1 shows as "Cal" and status 0 as "Px". FTime 1000000002 s plus 250000 ns
                // gives 1000000002.00025.
                Assert.Equal(Join(1, "Cal", front, Join(Floats(64, 0.5f).Cast<object>().ToArray())), csv[6]);
                Assert.Equal(Join(2, "Px", front, Join(Ints(64, 0).Cast<object>().ToArray())), csv[7]);

                // Type 11 appends 7 × 64 floats, which fill seven further blocks of 64 columns,
                // Avg through NumOvr.
                string stats = Legacy(new Bin(), 11, 1, 0, 0).Save(dir.File("stats.dat"));
                Assert.Contains("With 0 total errors", Convert(stats, "MPS"));
                csv = File.ReadAllLines(dir.File("stats.CSV"));
                Assert.Equal(columns + Numbered(64, "Avg") + Numbered(64, "Max") + Numbered(64, "Min") + Numbered(64, "Rms")
                    + Numbered(64, "Stdev") + Numbered(64, "AvgXo") + Numbered(64, "NumOvr"), csv[5]);
                Assert.Equal(Join(1, "Px", front, Join(Floats(64, 0.5f).Cast<object>().ToArray()), Join(Floats(7 * 64, 0, 0.25f).Cast<object>().ToArray())), csv[6]);
            }
        }

        /// <summary>
        /// Builds a 136-size header: date and time text, eight FPS values of 10, two more sets of
        /// eight words, a period of 100 and further fields, then eight words from 300 and eight of
        /// 32. The TXT checks read back the size, date, time, FPS1, period and the last channel
        /// count.
        /// </summary>
        static Bin ScanHeader(Bin b)
        {
            b.U16(136).U8(Encoding.ASCII.GetBytes("2026/12/13")).U8(Encoding.ASCII.GetBytes("10:00:00"));
            b.Repeat(8, (i, x) => x.U32(10)).Repeat(8, (i, x) => x.U16(1)).Repeat(8, (i, x) => x.U16(32));
            b.F(100f).U16(0x0414, 0).F(1f, 15f, -15f);
            return b.Repeat(8, (i, x) => x.U16(300 + i)).Repeat(8, (i, x) => x.U16(32));
        }

        [Fact]
        public void GroupPacketsGoToOneCsvPerGroupAndTheHeaderToText()
        {
            using (TempDir dir = new TempDir())
            {
                Bin b = ScanHeader(new Bin());
                // This packet becomes rad_0's frame-0 row: time 1000000001 s plus 42 ns, values
                // 1.25 and 2.5. Its 1000000000 s and 5 ns also give that file's Date and Time
                // lines.
                b.U8(5, 1).U16(2).U32(0).U32(1000000000, 5, 1000000001, 42).F(1.25f, 2.5f);
                // This packet becomes rad_1's frame-0 row, time 100, and its channels are named
                // M1-P1 and M1-P2.
                b.U8(3, 2).U16(2).U32(0).U32(100).F(3.5f).I16(1, 1).F(4.5f).I16(1, 2);
                b.U8(0xFF);
                // The next rad_0 packet has frame 5 after frame 0. The status reports a
                // realignment at file frame 5, yet no error is counted.
                b.U8(6, 1).U16(2).U32(5).U32(1000000000, 5, 1000000002, 7).I32(-3, 4);
                // This packet is rad_1's frame-1 row, time 200, with integer values 7 and 8.
                b.U8(4, 2).U16(2).U32(1).U32(200).I32(7).I16(1, 1).I32(8).I16(1, 2);
                string dat = b.Save(dir.File("rad.dat"));

                // With header set to true, the leading header is also written to rad.TXT.
                string status = Convert(dat, "DSM/ENCL/RAD", header: true);
                Assert.Contains("REALLIGNED: File frame 5", status);
                Assert.Contains("With 0 total errors", status);
                Assert.Equal(new[] { "Date,2001/9/9", "Time,1:46:40.000000005", "Frame,Time", "0,1000000001.000000042,1.25,2.5", "5,1000000002.000000007,-3,4" },
                    File.ReadAllLines(dir.File("rad_0.CSV")));
                Assert.Equal(new[] { "Frame,Time,M1-P1,M1-P2", "0,100,3.5,4.5", "1,200,7,8" }, File.ReadAllLines(dir.File("rad_1.CSV")));
                // Groups that received no packets get no CSV.
                for (int g = 2; g < 8; g++)
                    Assert.False(File.Exists(dir.File("rad_" + g + ".CSV")));
                string[] txt = File.ReadAllLines(dir.File("rad.TXT"));
                Assert.Equal(new[] { "Size: 136", "Date: 2026/12/13", "Time: 10:00:00", "FPS1: 10" }, txt.Take(4));
                Assert.Contains("Period: 100", txt);
                Assert.Equal("Number of channels8: 32", txt.Last());
            }
        }

        [Fact]
        public void EmptyFileLeavesNoCsv()
        {
            using (TempDir dir = new TempDir())
            {
                File.WriteAllBytes(dir.File("empty.dat"), new byte[0]);
                File.WriteAllBytes(dir.File("one.dat"), new byte[] { 5 });
                // These two conversions of an empty file have no status check; only the directory
                // listing below checks that they wrote nothing.
                Convert(dir.File("empty.dat"), "MPS");
                Convert(dir.File("empty.dat"), "DSM/ENCL/RAD");
                // DSA and DTS read the first word to pick a layout; a file too short or missing is
                // reported.
                foreach (string device in new[] { "DSA", "DTS" })
                    foreach (string name in new[] { "empty.dat", "one.dat", "missing.dat" })
                        Assert.Contains("ERROR: Reading input binary file", Convert(dir.File(name), device));
                // After all eight conversions the folder still holds just the two inputs: no CSV,
                // TXT or other file was left.
                Assert.Equal(new[] { dir.File("empty.dat"), dir.File("one.dat") }, Directory.GetFiles(dir.Path).OrderBy(f => f));
            }
        }

        [Fact]
        public void SeveralFilesChosenAtOnceAreEachConverted()
        {
            using (TempDir dir = new TempDir())
            using (App app = new App(device: 3))
            {
                Mps(new Bin(), 93, 1, 16, true).Save(dir.File("u1.dat"));
                Mps(new Bin(), 93, 1, 16, true).Save(dir.File("u2.dat"));
                // The answers are queued in order: the open dialog picks both files, then one
                // Close is queued per conversion dialog.
                Modal.Answer(Modal.File(app.Main.rfd, dir.File("u1.dat"), dir.File("u2.dat")), Modal.Press("Close"), Modal.Press("Close"));
                app.Click("openFileToConvertToolStripMenuItem_Click");
                Assert.True(File.Exists(dir.File("u1.CSV")));
                Assert.True(File.Exists(dir.File("u2.CSV")));
            }
        }
    }
}
