using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms, the registry and the fixed device port 23 are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenvato.Tests
{
    static class Priv
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static FieldInfo Field(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null)
                    return f;
            }
            return null;
        }

        public static T Get<T>(object o, string name)
        {
            FieldInfo f = Field(o.GetType(), name);
            if (f != null)
                return (T)f.GetValue(o);
            return (T)o.GetType().GetProperty(name, All).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, All).Invoke(o, args);
        }

        /// <summary>Calls a click handler with the sender the designer wires to it.</summary>
        public static void Click(object o, string handler, string senderField = null)
        {
            Call(o, handler, senderField == null ? o : Get<object>(o, senderField), EventArgs.Empty);
        }
    }

    static class Settings
    {
        /// <summary>Writes a setting where Config reads it; the run's HOME is a test folder.</summary>
        public static void Set(string name, object value)
        {
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\ScanTel").SetValue(name, value);
        }

        public static void Device(int ndx, bool header = false)
        {
            Set("DeviceNdx", ndx.ToString());
            Set("Header", header.ToString());
        }
    }

    static class Wait
    {
        public static bool For(Func<bool> cond, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!cond())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Answers the modal windows (dialogs, message boxes) that open on the test's thread, in turn,
    /// each with the next action given; a nested one is answered while the outer one waits.
    /// </summary>
    static class Modal
    {
        public static void Answer(params Action<Form>[] actions)
        {
            Next(new Queue<Action<Form>>(actions), new HashSet<Form>(Application.OpenForms.Cast<Form>()));
        }

        // Mono does not re-enter a timer's Tick, so each window gets a timer of its own.
        static void Next(Queue<Action<Form>> todo, HashSet<Form> seen)
        {
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal && !seen.Contains(x));
                if (f == null)
                    return;
                t.Stop();
                seen.Add(f);
                Action<Form> act = todo.Dequeue();
                if (todo.Count > 0)
                    Next(todo, seen);
                act(f);
            };
            t.Start();
        }

        /// <summary>
        /// Opens a file dialog in the folder of the files (Mono's would start in a folder that the
        /// test's home may lack), types their names and presses Open or Save.
        /// </summary>
        public static Action<Form> File(FileDialog d, params string[] files)
        {
            d.InitialDirectory = System.IO.Path.GetDirectoryName(files[0]);
            string names = files.Length == 1 ? files[0] : string.Join(" ", files.Select(n => "\"" + n + "\""));
            return f =>
            {
                Priv.Get<ComboBox>(d, "fileNameComboBox").Text = names;
                Priv.Get<Button>(d, "openSaveButton").PerformClick();
            };
        }

        public static Action<Form> Press(string button)
        {
            return f => Find<Button>(f, b => b.Text == button).PerformClick();
        }

        public static readonly Action<Form> Close = f => f.Close();

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = (c is T && match((T)c)) ? (T)c : Find(c, match);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>
    /// The program as a user starts it, with the settings a test needs saved first: the device at
    /// 127.0.0.1 and the test UDP port.
    /// </summary>
    sealed class App : IDisposable
    {
        public const int UdpPort = 40124;
        public readonly main Main;

        public App(int device = 0, bool header = false)
        {
            Settings.Device(device, header);
            Settings.Set("IP", "127.0.0.1");
            Settings.Set("Port", UdpPort.ToString());
            Main = new main("");
            Main.Show();
        }

        public Net Net { get { return Priv.Get<Net>(Main, "net"); } }

        public TextBox Screen { get { return Priv.Get<TextBox>(Main, "txtMain"); } }

        public string Status(int n) { return Priv.Get<ToolStripStatusLabel>(Main, "toolStripStatusLabel" + n).Text; }

        public void Click(string handler, string sender = null) { Priv.Click(Main, handler, sender); }

        public void Connect()
        {
            Click("connectToolStripMenuItem_Click");
            Assert.Equal("Connect Status: Connected", Status(1));
        }

        public void Type(char c)
        {
            Priv.Call(Main, "txtMain_KeyPress", Screen, new KeyPressEventArgs(c));
        }

        public void Dispose()
        {
            Main.Close();
            Main.Dispose();
        }
    }

    sealed class TempDir : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scantel-" + Guid.NewGuid().ToString("N"));

        public TempDir() { Directory.CreateDirectory(Path); }

        public string File(string name) { return System.IO.Path.Combine(Path, name); }

        public void Dispose() { try { Directory.Delete(Path, true); } catch { } }
    }

    /// <summary>
    /// A loopback peer on port 23 of the given address: records what it receives, can send, and
    /// answers each received chunk through an optional reply function.
    /// </summary>
    sealed class Peer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly StringBuilder received = new StringBuilder();
        private readonly Func<string, string> reply;
        private Socket client;

        public Peer(string ip, Func<string, string> reply = null)
        {
            this.reply = reply;
            listener = new TcpListener(IPAddress.Parse(ip), 23);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Received { get { lock (received) return received.ToString(); } }

        public bool Connected { get { return client != null; } }

        private void Serve()
        {
            try
            {
                client = listener.AcceptSocket();
                byte[] buf = new byte[4096];
                int n;
                while ((n = client.Receive(buf)) > 0)
                {
                    string s = Encoding.ASCII.GetString(buf, 0, n);
                    lock (received) received.Append(s);
                    string answer = reply == null ? null : reply(s);
                    if (answer != null)
                        Send(answer);
                }
                client.Close();
            }
            catch { }
        }

        public void Send(string s)
        {
            client.Send(Encoding.ASCII.GetBytes(s));
        }

        public bool WaitFor(string text, int ms = 5000)
        {
            return Wait.For(() => Received.Contains(text), ms);
        }

        public void Dispose()
        {
            listener.Stop();
            try { client?.Close(); } catch { }
        }
    }

    static class Udp
    {
        public static void Send(string from, int port, byte[] data)
        {
            using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Parse(from), 0)))
                u.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));
        }
    }

    /// <summary>Little-endian packet builder for the device formats the converters read.</summary>
    sealed class Bin
    {
        private readonly MemoryStream ms = new MemoryStream();
        private readonly BinaryWriter w;

        public Bin() { w = new BinaryWriter(ms); }

        public Bin U8(params byte[] v) { foreach (byte x in v) w.Write(x); return this; }
        public Bin U16(params int[] v) { foreach (int x in v) w.Write((ushort)x); return this; }
        public Bin I16(params int[] v) { foreach (int x in v) w.Write((short)x); return this; }
        public Bin U32(params long[] v) { foreach (long x in v) w.Write((uint)x); return this; }
        public Bin I32(params int[] v) { foreach (int x in v) w.Write(x); return this; }
        public Bin F(params float[] v) { foreach (float x in v) w.Write(x); return this; }
        public Bin Zero(int bytes) { w.Write(new byte[bytes]); return this; }
        public Bin Repeat(int n, Func<int, Bin, Bin> each) { for (int i = 0; i < n; i++) each(i, this); return this; }

        public byte[] Bytes { get { w.Flush(); return ms.ToArray(); } }

        public string Save(string path) { File.WriteAllBytes(path, Bytes); return path; }

        /// <summary>DSA type 5: 16 float pressures and 16 int16 temperatures.</summary>
        public Bin Dsa5(long frame, float p0)
        {
            return U16(5, 0).U32(frame).Repeat(16, (i, b) => b.F(p0 + i)).Repeat(16, (i, b) => b.I16(20 + i));
        }
    }
}
