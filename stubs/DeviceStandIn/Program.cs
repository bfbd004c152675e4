// Stand-in for a pressure-scanner device (DSA, DSM/ENCL/RAD or MPS), so that ScanTel can be run
// without one: a Telnet command port on TCP 23 and scan packets sent over UDP. It is not part of
// the program and imitates only what ScanTel uses.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    class Device
    {
        const int Fps = 10;

        readonly string sKind;
        readonly IPAddress ipOwn;
        readonly IPEndPoint epTarget;
        readonly UdpClient udp;
        readonly object oLock = new object();
        readonly float[] fZero = new float[64];
        Socket client;
        bool bEu = true, bZc = false, bFormatted = false, bScan = false, bCalz = false;
        int nFramesPerScan = 0;
        uint nFrame;
        Thread scanThread;

        Device(string kind, IPAddress own, IPEndPoint target)
        {
            sKind = kind;
            ipOwn = own;
            epTarget = target;
            // Bound to the device's own address so that packets of several stand-ins can be told
            // apart by their source.
            udp = new UdpClient(new IPEndPoint(own, 0));
        }

        int NumChan { get { return sKind == "RAD" ? 32 : 16; } }
        uint FirstFrame { get { return sKind == "MPS" ? 1u : 0u; } }

        /// <summary>A slow wave around a per-channel offset, in engineering units.</summary>
        float Raw(uint frame, int chan)
        {
            return 1.0f + 0.25f * chan + 0.5f * (float)Math.Sin(frame * 2 * Math.PI / 100 + chan / 4.0);
        }

        float Value(uint frame, int chan)
        {
            return Raw(frame, chan) - (bZc ? fZero[chan] : 0);
        }

        static int Counts(float v) { return (int)Math.Round(v * 1000); }

        byte[] Packet(uint frame)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int n = NumChan;
            if (sKind == "DSA")
            {
                w.Write((ushort)(bEu ? 5 : 4));
                w.Write((ushort)0);
                w.Write(frame);
                for (int c = 0; c < n; c++)
                {
                    if (bEu) w.Write(Value(frame, c)); else w.Write((short)Counts(Value(frame, c)));
                }
                for (int c = 0; c < n; c++)
                    w.Write((short)(2500 + c));
            }
            else if (sKind == "RAD")
            {
                w.Write((byte)(bEu ? 1 : 2));
                w.Write((byte)1);
                w.Write((ushort)n);
                w.Write(frame);
                w.Write((uint)(frame * 1000 / Fps));
                for (int c = 0; c < n; c++)
                {
                    if (bEu) w.Write(Value(frame, c)); else w.Write(Counts(Value(frame, c)));
                }
            }
            else
            {
                w.Write((uint)(bEu ? 93 : 91));
                w.Write(frame);
                long msNow = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                w.Write((uint)(msNow / 1000));
                w.Write((uint)(msNow % 1000 * 1000000));
                for (int t = 0; t < 4; t++)
                    w.Write(25.0f + 0.1f * t);
                for (int c = 0; c < n; c++)
                {
                    if (bEu) w.Write(Value(frame, c)); else w.Write(Counts(Value(frame, c)));
                }
            }
            w.Flush();
            return ms.ToArray();
        }

        string Text(uint frame)
        {
            StringBuilder sb = new StringBuilder();
            if (bFormatted)
            {
                sb.Append("\x1b[1;1HFRAME " + frame.ToString().PadLeft(8));
                for (int c = 0; c < NumChan; c++)
                {
                    // Eight values of 10 characters to a row, rows 3 onward.
                    sb.AppendFormat("\x1b[{0};{1}H", 3 + c / 8, 1 + (c % 8) * 10);
                    sb.Append(FormatValue(frame, c).PadLeft(10));
                }
            }
            else
            {
                for (int c = 0; c < NumChan; c += 8)
                {
                    sb.Append(frame.ToString().PadLeft(6) + " P" + (c + 1).ToString().PadRight(3));
                    for (int i = c; i < c + 8 && i < NumChan; i++)
                        sb.Append(FormatValue(frame, i).PadLeft(9));
                    sb.Append("\r\n");
                }
            }
            return sb.ToString();
        }

        string FormatValue(uint frame, int c)
        {
            return bEu ? Value(frame, c).ToString("F4") : Counts(Value(frame, c)).ToString();
        }

        void Write(string s)
        {
            lock (oLock)
            {
                try { client?.Send(Encoding.ASCII.GetBytes(s)); } catch (SocketException) { }
            }
        }

        void ScanLoop()
        {
            uint frame = FirstFrame;
            nFrame = frame;
            if (bFormatted)
                Write("\x1b[2J");
            while (bScan)
            {
                byte[] p = Packet(frame);
                udp.Send(p, p.Length, epTarget);
                Write(Text(frame));
                nFrame = frame++;
                if (nFramesPerScan > 0 && frame - FirstFrame >= nFramesPerScan)
                    bScan = false;
                else
                    Thread.Sleep(1000 / Fps);
            }
        }

        string Command(string line)
        {
            string[] w = line.Trim().ToUpperInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return "";
            switch (w[0])
            {
                case "STATUS":
                    return "STATUS: " + (bCalz ? "CALZ" : bScan ? "SCAN" : "READY");
                case "SCAN":
                    // The scan itself starts once this reply is sent.
                    bScan = true;
                    return "OK";
                case "STOP":
                    bScan = false;
                    scanThread?.Join();
                    return "OK";
                case "CALZ":
                    bCalz = true;
                    new Thread(() =>
                    {
                        Thread.Sleep(3000);
                        for (int c = 0; c < fZero.Length; c++)
                            fZero[c] = Raw(nFrame, c);
                        bCalz = false;
                    }) { IsBackground = true }.Start();
                    return "OK";
                case "SET":
                    if (w.Length == 3)
                    {
                        if (w[1] == "EU" && (w[2] == "0" || w[2] == "1")) { bEu = w[2] == "1"; return "OK"; }
                        if (w[1] == "ZC" && (w[2] == "0" || w[2] == "1")) { bZc = w[2] == "1"; return "OK"; }
                        if (w[1] == "FORMAT" && (w[2] == "A" || w[2] == "F")) { bFormatted = w[2] == "F"; return "OK"; }
                        if (w[1] == "FPS" && int.TryParse(w[2], out int n) && n >= 0) { nFramesPerScan = n; return "OK"; }
                    }
                    return "Bad SET command: " + line.Trim();
            }
            return "Command not known: " + line.Trim();
        }

        void Serve()
        {
            TcpListener listener = new TcpListener(ipOwn, 23);
            listener.Start();
            Console.WriteLine(sKind + " stand-in on " + ipOwn + ":23, UDP to " + epTarget);
            while (true)
            {
                Socket s = listener.AcceptSocket();
                Console.WriteLine("Client " + s.RemoteEndPoint);
                lock (oLock) client = s;
                Write(">");
                StringBuilder line = new StringBuilder();
                byte[] buf = new byte[1024];
                int n;
                try
                {
                    while ((n = s.Receive(buf)) > 0)
                    {
                        foreach (char c in Encoding.ASCII.GetString(buf, 0, n))
                        {
                            if (c == '\r')
                            {
                                string reply = Command(line.ToString());
                                Console.WriteLine("> " + line + " : " + reply);
                                Write(reply + "\r\n>");
                                if (bScan && (scanThread == null || !scanThread.IsAlive))
                                {
                                    scanThread = new Thread(ScanLoop) { IsBackground = true };
                                    scanThread.Start();
                                }
                                line.Clear();
                            }
                            else if (c != '\n')
                            {
                                line.Append(c);
                            }
                        }
                    }
                }
                catch (SocketException) { }
                lock (oLock) client = null;
                s.Close();
                Console.WriteLine("Client closed");
            }
        }

        static int Main(string[] args)
        {
            if (args.Length < 1 || Array.IndexOf(new[] { "DSA", "RAD", "MPS" }, args[0].ToUpperInvariant()) < 0)
            {
                Console.WriteLine("usage: DeviceStandIn DSA|RAD|MPS [listen address] [UDP target address] [UDP port]");
                return 1;
            }
            IPAddress own = IPAddress.Parse(args.Length > 1 ? args[1] : "127.0.0.1");
            IPAddress target = IPAddress.Parse(args.Length > 2 ? args[2] : "127.0.0.1");
            int port = args.Length > 3 ? int.Parse(args[3]) : 23;
            Device d = new Device(args[0].ToUpperInvariant(), own, new IPEndPoint(target, port));
            new Thread(d.Serve) { IsBackground = true }.Start();
            // Runs until end of input or Ctrl-C.
            while (Console.In.ReadLine() != null)
            {
            }
            return 0;
        }
    }
}
