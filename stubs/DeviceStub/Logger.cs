// Stand-in for the network data logger device, which cannot be had here. It answers as one
// logger the way the project's own code (ARCONN, the Search Tool, the Configuration Tool)
// expects: commands on TCP 51122, file data on TCP 51123, search on UDP 57188. The card is a
// folder on disk; every answer is computed from it and from the state kept here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStub
{
    public class Logger
    {
        private const long CardKB = 4L * 1024 * 1024;
        private static readonly byte[] Ok = Encoding.ASCII.GetBytes("command ok");
        private static readonly byte[] Failed = Encoding.ASCII.GetBytes("command failed");
        private static readonly byte[] Unsupported = Encoding.ASCII.GetBytes("unsupported command");

        private readonly object sync = new object();
        private readonly List<Socket> sockets = new List<Socket>();
        private readonly List<Thread> threads = new List<Thread>();
        private readonly string card, model, defaultAlias;
        private readonly IPAddress address;
        private readonly int channels;
        private byte[] mac, trigger = Framed(new byte[21]), selected;
        private int listFolder = -1;
        private bool formatting, stopped;
        private string note;

        public string Alias { get; private set; }
        public string Ip { get; private set; }
        public string Mask { get; private set; }
        public string Gateway { get; private set; }
        public bool Dhcp { get; private set; }
        public bool Overwrite { get; private set; }
        public bool DeleteAfter { get; private set; }
        public DateTime? LastClock { get; private set; }
        public int Reboots { get; private set; }
        public int Factories { get; private set; }
        public string Mac
        {
            get { return string.Join(":", mac.Select(b => b.ToString("X2"))); }
        }

        public Logger(string cardFolder, string address, string model, string alias, string mac, int channels)
        {
            card = cardFolder;
            this.address = address == null || address == "all" ? IPAddress.Any : IPAddress.Parse(address);
            this.model = model;
            Alias = defaultAlias = alias;
            this.mac = ParseMac(mac);
            this.channels = channels;
            Ip = this.address.Equals(IPAddress.Any) ? "127.0.0.1" : this.address.ToString();
            Mask = "255.255.255.0";
            Gateway = Ip.Substring(0, Ip.LastIndexOf('.')) + ".1";
        }

        public void Start()
        {
            Socket cmd = Listen(51122), data = Listen(51123);
            Socket udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            udp.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            udp.EnableBroadcast = true;
            udp.Bind(new IPEndPoint(IPAddress.Any, 57188));
            lock (sync)
            {
                stopped = false;
                sockets.AddRange(new[] { cmd, data, udp });
            }
            Run(() => Accept(cmd, ServeCommands));
            Run(() => Accept(data, ServeData));
            Run(() => ServeSearch(udp));
        }

        public void Stop()
        {
            List<Socket> open;
            List<Thread> running;
            lock (sync)
            {
                stopped = true;
                open = new List<Socket>(sockets);
                running = new List<Thread>(threads);
                sockets.Clear();
                threads.Clear();
            }
            foreach (Socket s in open)
                s.Close();
            foreach (Thread t in running)
                t.Join();
        }

        private Socket Listen(int port)
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s.Bind(new IPEndPoint(address, port));
            s.Listen(8);
            return s;
        }

        private void Run(ThreadStart work)
        {
            Thread t = new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception)
                {
                }
            });
            t.IsBackground = true;
            lock (sync)
                threads.Add(t);
            t.Start();
        }

        private void Accept(Socket listener, Action<Socket> serve)
        {
            while (true)
            {
                Socket c = listener.Accept();
                lock (sync)
                {
                    if (stopped)
                    {
                        c.Close();
                        return;
                    }
                    sockets.Add(c);
                }
                Run(() =>
                {
                    try
                    {
                        serve(c);
                    }
                    finally
                    {
                        c.Close();
                        lock (sync)
                            sockets.Remove(c);
                    }
                });
            }
        }

        private static void Log(string line)
        {
            Console.WriteLine(line);
            Console.Out.Flush();
        }

        private static byte[] Read(Socket c, int n)
        {
            byte[] b = new byte[n];
            for (int got = 0, r; got < n; got += r)
            {
                r = c.Receive(b, got, n - got, SocketFlags.None);
                if (r == 0)
                    return null;
            }
            return b;
        }

        // Command port: 8-byte header (Type, Index, Size, little-endian) and payload; the reply
        // echoes the header's Type and Index.
        private void ServeCommands(Socket c)
        {
            byte[] head, p;
            while ((head = Read(c, 8)) != null && (p = Read(c, BitConverter.ToInt32(head, 4))) != null)
            {
                ushort type = BitConverter.ToUInt16(head, 0), index = BitConverter.ToUInt16(head, 2);
                byte[] reply;
                lock (sync)
                {
                    try
                    {
                        reply = Handle(type, index, p);
                    }
                    catch (Exception e)
                    {
                        reply = Say("command failed: " + e.Message, Failed);
                    }
                    Log(string.Format("CMD  {0:X4}/{1:X4}: {2}", type, index, note));
                }
                c.Send(head.Take(4).Concat(BitConverter.GetBytes(reply.Length)).Concat(reply).ToArray());
            }
        }

        private byte[] Handle(ushort type, ushort index, byte[] p)
        {
            switch (type)
            {
                case 0xA001:
                    return Say("status: idle, card " + (Directory.Exists(card) ? "present" : "missing") + ", battery normal",
                        new byte[] { 0, (byte)(Directory.Exists(card) ? 0 : 7), 0x0C, 0xE4, 0, 0, 0, 0 });
                case 0xA012:
                    if (index == 1)
                        return Say("channel count " + channels, new[] { (byte)channels });
                    if (index == 2)
                        return Say("LSB 312.50", BE(31250, 2));
                    if (index == 3)
                        return Say("MAC " + Mac, (byte[])mac.Clone());
                    if (index == 4)
                        return Say("model " + model, Encoding.UTF8.GetBytes(model + "\0"));
                    if (index == 5)
                        return Say("alias " + Alias, Encoding.UTF8.GetBytes(Alias + "\0"));
                    break;
                case 0xD101:
                    return Say("temperature 25.3", BE(253, 2));
                case 0xA009:
                    Check(p);
                    LastClock = new DateTime(2000 + p[2], p[3], p[4], p[5], p[6], p[7]);
                    return Say("clock set to " + LastClock.Value.ToString("yyyy-MM-dd HH:mm:ss"), Ok);
                case 0xFFFF:
                    return Say("handler " + (index == 1 ? "on" : "off"), Ok);
                case 0xFFF0:
                    return Say("client closing", Ok);
                case 0xD105:
                    Check(p);
                    if (p[2] == 0 && p[3] == 1)
                        return Say("reboot #" + ++Reboots, Ok);
                    if (p[2] == 1 && p[3] == 1)
                        return Say(Factory(), Ok);
                    throw new InvalidDataException("unknown reset " + p[2] + " " + p[3]);
                case 0xA018:
                    Check(p);
                    if (index == 1)
                        return Say("overwrite set " + (Overwrite = p[2] == 1), Ok);
                    if (index == 2)
                        return Say("delete-after set " + (DeleteAfter = p[2] == 1), Ok);
                    break;
                case 0xA017:
                    if (index == 1)
                        return Say("overwrite is " + Overwrite, new[] { (byte)(Overwrite ? 1 : 0) });
                    if (index == 2)
                        return Say("delete-after is " + DeleteAfter, new[] { (byte)(DeleteAfter ? 1 : 0) });
                    break;
                case 0xA002:
                    long used = (new DirectoryInfo(card).GetFiles("*", SearchOption.AllDirectories).Sum(f => f.Length) + 1023) / 1024;
                    return Say("space: total " + CardKB + " KB, free " + (CardKB - used) + " KB",
                        BE(CardKB, 4).Concat(BE(CardKB - used, 4)).Concat(new byte[1]).ToArray());
                case 0xA003:
                    foreach (string d in Directory.GetDirectories(card))
                        Directory.Delete(d, true);
                    foreach (string f in Directory.GetFiles(card))
                        File.Delete(f);
                    formatting = true;
                    return Say("format started: card emptied", Ok);
                case 0xA004:
                    bool was = formatting;
                    formatting = false;
                    return Say("format status: " + (was ? "formatting" : "idle"), new[] { (byte)(was ? 5 : 0) });
                case 0xC010:
                    string[] folders = Folders();
                    if (index == 0x5566)
                        return Say("folder count " + folders.Length, Framed(BE(folders.Length, 2)));
                    return Say("folder name " + folders[index], Framed(Encoding.Default.GetBytes(folders[index])));
                case 0xC020:
                    if (index >= 0xE000)
                    {
                        int count = Files(index & 0x0FFF).Length;
                        if (index < 0xF000)
                            listFolder = index - 0xE000;
                        return Say((index < 0xF000 ? "listing started, " : "") + "file count " + count + " in folder " + (index & 0x0FFF),
                            Framed(BE(count, 2)));
                    }
                    return List(index);
                case 0xD002:
                    return Say("file list ready", new byte[] { 3 });
                case 0xD004:
                    Check(p);
                    FileInfo gone = Find(Encoding.Default.GetString(p, 4, p[2]), Encoding.Default.GetString(p, 4 + p[2], p[3]));
                    if (gone == null)
                        return Say("delete: no such file", Failed);
                    gone.Delete();
                    return Say("deleted " + gone.Directory.Name + "/" + gone.Name, Ok);
                case 0xD005:
                    Check(p);
                    FileInfo pick = Find(Encoding.Default.GetString(p, 14, p[12]), Encoding.Default.GetString(p, 14 + p[12], p[13]))
                        ?? Files(p[6] << 8 | p[7])[p[8] << 8 | p[9]];
                    selected = File.ReadAllBytes(pick.FullName);
                    return Say("selected " + pick.Directory.Name + "/" + pick.Name + ", " + selected.Length + " bytes", Ok);
                case 0xD100:
                    if (index == 1)
                        return Say("packet count " + (selected.Length + 1459) / 1460, BE((selected.Length + 1459) / 1460, 2));
                    if (index == 0)
                    {
                        selected = null;
                        return Say("download mode off", Ok);
                    }
                    break;
                case 0xC001:
                    trigger = Check(p);
                    return Say("trigger settings stored, mode " + p[2] + ", " + p.Length + " bytes", Ok);
                case 0xC002:
                    return Say("trigger settings, mode " + trigger[2] + ", " + trigger.Length + " bytes", trigger);
            }
            return Say("unsupported", Unsupported);
        }

        private byte[] Say(string what, byte[] reply)
        {
            note = what;
            return reply;
        }

        private string Factory()
        {
            trigger = Framed(new byte[21]);
            Overwrite = DeleteAfter = false;
            Alias = defaultAlias;
            return "factory settings #" + ++Factories;
        }

        private string[] Folders()
        {
            return Directory.GetDirectories(card).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        private FileInfo[] Files(int folder)
        {
            return new DirectoryInfo(Path.Combine(card, Folders()[folder])).GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal).ToArray();
        }

        private FileInfo Find(string folder, string file)
        {
            int f = Array.IndexOf(Folders(), folder);
            return f < 0 ? null : Files(f).FirstOrDefault(i => i.Name == file);
        }

        // File list from file start of the listed folder: HEXSIZE#NAME*@ entries, at most 60 (the
        // library reads them into blocks of 60) and as many as fit in 1443 bytes with the length
        // word and the closing XOR byte.
        private byte[] List(int start)
        {
            FileInfo[] files = Files(listFolder);
            List<byte> text = new List<byte>();
            int i = start;
            for (; i < files.Length && i - start < 60; i++)
            {
                byte[] entry = Encoding.Default.GetBytes(files[i].Length.ToString("X") + "#" + files[i].Name + "*@");
                if (text.Count + entry.Length + 3 > 1443)
                    break;
                text.AddRange(entry);
            }
            return Say("file list of folder " + listFolder + ": " + Math.Max(0, i - start) + " entries from " + start, Framed(text.ToArray()));
        }

        // Data port: 0x05 0xB4 starts the selected file, each 2-byte acknowledgement asks for the
        // next piece of at most 1460 bytes; the connection closes after the last piece.
        private void ServeData(Socket c)
        {
            byte[] file = null, ask;
            int at = 0;
            while ((ask = Read(c, 2)) != null)
            {
                if (ask[0] == 0x05 && ask[1] == 0xB4)
                {
                    lock (sync)
                        file = selected;
                    at = 0;
                }
                int n = Math.Min(1460, file.Length - at);
                c.Send(file, at, n, SocketFlags.None);
                Log(string.Format("DATA piece {0}/{1}: {2} bytes at {3}", at / 1460 + 1, (file.Length + 1459) / 1460, n, at));
                if ((at += n) >= file.Length)
                    return;
            }
        }

        private void ServeSearch(Socket udp)
        {
            byte[] buf = new byte[1024];
            while (true)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                string request = Encoding.ASCII.GetString(buf, 0, udp.ReceiveFrom(buf, ref from)).TrimEnd('\r', '\n', '\0');
                IPAddress sender = ((IPEndPoint)from).Address;
                string reply = null;
                lock (sync)
                {
                    try
                    {
                        reply = Search(request.Split(','));
                    }
                    catch (Exception e)
                    {
                        note = "bad request: " + e.Message;
                    }
                    Log("UDP  " + request + " from " + sender + ": " + (reply == null ? note : "answered " + reply));
                }
                if (reply != null)
                {
                    byte[] bytes = Encoding.ASCII.GetBytes(reply + "\r\n");
                    udp.SendTo(bytes, new IPEndPoint(sender, 54325));
                }
            }
        }

        private string Search(string[] parts)
        {
            note = "ignored";
            if (parts[0] != "LANNOTRA7188E" || parts.Length < 2)
                return null;
            string head = "LANNOTRA7188E," + parts[1];
            if (parts[1] == "60")
                return head + ",NAME=" + model + ",ALIAS=" + Alias + ",IP=" + Ip + ",MASK=" + Mask + ",GATEWAY=" + Gateway + ",MAC=" + Mac
                    + ",DHCP=" + (Dhcp ? 1 : 0) + ",FWVER=1.00,SDCARD=" + (Directory.Exists(card) ? 1 : 0) + ",BATT=1";
            Dictionary<string, string> arg = new Dictionary<string, string>();
            foreach (string[] kv in parts.Skip(2).Select(s => s.Split(new[] { '=' }, 2)).Where(kv => kv.Length == 2))
                arg[kv[0].ToUpperInvariant()] = kv[1];
            string to;
            if (!arg.TryGetValue("TO", out to) || !string.Equals(to, Mac, StringComparison.OrdinalIgnoreCase))
            {
                note = "not for this device";
                return null;
            }
            if (parts[1] == "61")
            {
                string alias = arg["ALIAS"], ip = arg["IP"], mask = arg["MASK"], gateway = arg["GATEWAY"];
                Dhcp = arg["DHCP"] == "1";
                Alias = alias;
                Ip = ip;
                Mask = mask;
                Gateway = gateway;
            }
            else if (parts[1] == "64")
                mac = ParseMac(arg["MAC"]);
            else if (parts[1] == "65")
            {
                if (arg["REBOOT"] == "1")
                    Reboots++;
                if (arg["FACTORY"] == "1")
                    Factory();
            }
            else
                return null;
            return head + ",MAC=" + Mac + ",OK";
        }

        private static byte[] ParseMac(string text)
        {
            byte[] b = text.Split(':').Select(s => Convert.ToByte(s, 16)).ToArray();
            if (b.Length != 6)
                throw new FormatException("MAC must have 6 parts: " + text);
            return b;
        }

        private static byte[] BE(long value, int n)
        {
            byte[] b = new byte[n];
            for (int i = 0; i < n; i++)
                b[i] = (byte)(value >> 8 * (n - 1 - i));
            return b;
        }

        private static byte Xor(byte[] b, int n)
        {
            byte x = 0;
            for (int i = 0; i < n; i++)
                x ^= b[i];
            return x;
        }

        private static byte[] Framed(byte[] body)
        {
            byte[] f = new byte[body.Length + 3];
            f[0] = (byte)(f.Length >> 8);
            f[1] = (byte)f.Length;
            body.CopyTo(f, 2);
            f[f.Length - 1] = Xor(f, f.Length - 1);
            return f;
        }

        private static byte[] Check(byte[] p)
        {
            if (p.Length < 3 || (p[0] << 8 | p[1]) != p.Length || Xor(p, p.Length - 1) != p[p.Length - 1])
                throw new InvalidDataException("bad length or checksum");
            return p;
        }
    }
}
