// Part of a stand-in for an Art-Net node with RDM fixtures, used for runs and tests in place of
// real hardware. The Node answers ArtPoll, ArtTodRequest and ArtRdm on one UDP socket.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ArtNetNode
{
    public class RdmRequest
    {
        public byte CommandClass;
        public ushort Pid;
        public byte[] Dest;
        public byte[] Data;
    }

    public class Node : IDisposable
    {
        public const int ArtNetPort = 6454;

        public string Address;
        public int Port;
        public List<Fixture> Fixtures = new List<Fixture>();

        // Fields carried by the ArtPollReply.
        public byte[] IP;
        public byte VerH = 1, Ver = 4;
        public byte SubH = 0;            // NetSwitch
        public byte Sub = 0;             // SubSwitch
        public byte[] SwOut = { 1, 0, 0, 0 };
        public byte Status1 = 0x02;      // bit 0x02: RDM capable
        public ushort Esta = 0x0934;
        public string ShortName = "ArtNet stand-in";
        public string LongName = "ArtNetNode stand-in with RDM fixtures";

        public List<string> Log = new List<string>();
        public bool Echo = true;         // also print each log line; tests keep to the list
        public List<RdmRequest> Requests = new List<RdmRequest>();

        private Socket socket;
        private Thread thread;
        private volatile bool stopping;

        public Node(string address = "127.0.0.2", int port = ArtNetPort)
        {
            Address = address;
            Port = port;
            IP = IPAddress.Parse(address).GetAddressBytes();
            Fixtures.Add(new Fixture(new byte[] { 0x09, 0x34, 0, 0, 0, 1 }, true, "Stand-in A", 1, 4));
            Fixtures.Add(new Fixture(new byte[] { 0x09, 0x34, 0, 0, 0, 2 }, true, "Stand-in B", 5, 4) { ModelId = 0x0102 });
            Fixtures.Add(new Fixture(new byte[] { 0x7A, 0x70, 0, 0, 0, 3 }, false, "Other maker C", 9, 3)
                { ModelId = 0x0200, ManufacturerLabel = "Other Maker" });
        }

        public void Start()
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.ExclusiveAddressUse = false;
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.ReceiveTimeout = 250; // lets the loop notice Dispose
            socket.Bind(new IPEndPoint(IPAddress.Parse(Address), Port));
            thread = new Thread(ReceiveLoop) { IsBackground = true, Name = "ArtNetNode" };
            thread.Start();
        }

        public void Dispose()
        {
            stopping = true;
            try { socket?.Close(); } catch { }
            if (thread != null && thread != Thread.CurrentThread) thread.Join(2000);
        }

        public string[] LogSnapshot() { lock (Log) return Log.ToArray(); }

        public RdmRequest[] RequestsSnapshot() { lock (Requests) return Requests.ToArray(); }

        private void Write(string line)
        {
            lock (Log) Log.Add(line);
            if (Echo) Console.Out.WriteLine(line);
        }

        private void ReceiveLoop()
        {
            var buffer = new byte[2048];
            while (!stopping)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try { n = socket.ReceiveFrom(buffer, ref from); }
                catch (SocketException) { continue; }   // timeout, or ICMP reset on Windows
                catch (ObjectDisposedException) { break; }
                var sender = ((IPEndPoint)from).Address;
                var packet = new byte[n];
                Array.Copy(buffer, packet, n);
                try { Handle(packet, sender); }
                catch (Exception ex) { if (!stopping) Write($"error {sender} {ex.GetType().Name}: {ex.Message}"); }
            }
        }

        private void Handle(byte[] p, IPAddress from)
        {
            if (p.Length < 10 || Encoding.ASCII.GetString(p, 0, 8) != "Art-Net\0")
            {
                Write($"recv {from} not Art-Net length={p.Length}");
                return;
            }
            int op = p[8] | (p[9] << 8);
            if (op == 0x2000)
            {
                Write($"recv {from} ArtPoll");
                Send(from, BuildPollReply(), "ArtPollReply");
            }
            else if (op == 0x8000 && p.Length >= 24)
            {
                int count = Math.Min(p[23], Math.Max(0, p.Length - 24));
                string addresses = string.Join(",", p.Skip(24).Take(count).Select(a => $"0x{a:X2}"));
                Write($"recv {from} ArtTodRequest net={p[21]} address={addresses}");
                List<Fixture> listed;
                lock (Fixtures) listed = Fixtures.Where(f => f.InToD).ToList();
                // Unlike a real Art-Net node, which answers only for the Port-Addresses listed in
                // the request, this stub sends its whole ToD to any ArtTodRequest, whatever
                // addresses it names.
                Send(from, BuildTodData(listed), $"ArtTodData uids={listed.Count}");
            }
            else if (op == 0x8300 && p.Length >= 49)
            {
                HandleRdm(p, from);
            }
            else
            {
                Write($"recv {from} OpCode 0x{op:X4} length={p.Length}");
            }
        }

        private void HandleRdm(byte[] p, IPAddress from)
        {
            byte[] dest = p.Skip(26).Take(6).ToArray();
            byte[] src = p.Skip(32).Take(6).ToArray();
            byte cc = p[43];
            ushort pid = (ushort)((p[44] << 8) | p[45]);
            byte[] data = p.Skip(47).Take(Math.Min(p[46], Math.Max(0, p.Length - 49))).ToArray();
            string ccName = cc == 0x20 ? "GET" : cc == 0x30 ? "SET" : $"CC_0x{cc:X2}";
            Write($"recv {from} ArtRdm {ccName} 0x{pid:X4} {Fixture.UidToText(dest)} data={BitConverter.ToString(data)}");
            lock (Requests) Requests.Add(new RdmRequest { CommandClass = cc, Pid = pid, Dest = dest, Data = data });

            Fixture fixture;
            lock (Fixtures) fixture = Fixtures.FirstOrDefault(f => f.Uid.SequenceEqual(dest));
            if (fixture == null || (cc != 0x20 && cc != 0x30)) return;

            byte[] answer;
            bool ack;
            lock (fixture)
            {
                if (cc == 0x20) { answer = fixture.Get(pid, data); ack = answer != null; }
                else { ack = fixture.Set(pid, data); answer = new byte[0]; }
            }
            // Every failed GET or SET is NACKed here with reason UNKNOWN_PID, where an RDM
            // responder can give other reasons, such as a data value out of range.
            if (!ack) answer = new byte[] { 0x00, 0x00 }; // NACK_REASON: UNKNOWN_PID

            byte respCc = (byte)(cc + 1);
            var r = new byte[24 + 23 + answer.Length + 2];
            WriteHeader(r, 0x8300);
            r[12] = 1;       // RdmVer
            r[21] = p[21];   // Net
            r[23] = p[23];   // Address
            r[24] = 0x01;    // sub start code
            r[25] = (byte)(24 + answer.Length);
            Array.Copy(src, 0, r, 26, 6);
            Array.Copy(fixture.Uid, 0, r, 32, 6);
            r[38] = p[38];   // transaction number
            r[39] = (byte)(ack ? 0x00 : 0x02);
            r[43] = respCc;
            r[44] = (byte)(pid >> 8);
            r[45] = (byte)pid;
            r[46] = (byte)answer.Length;
            Array.Copy(answer, 0, r, 47, answer.Length);
            int sum = 0xCC;
            for (int i = 24; i < 47 + answer.Length; i++) sum += r[i];
            r[47 + answer.Length] = (byte)(sum >> 8);
            r[48 + answer.Length] = (byte)sum;

            string respName = respCc == 0x21 ? "GET_RESPONSE" : "SET_RESPONSE";
            Send(from, r, $"ArtRdm {respName} 0x{pid:X4} {fixture.UidText} data={BitConverter.ToString(answer)}{(ack ? "" : " NACK_REASON")}");
        }

        private byte[] BuildPollReply()
        {
            var r = new byte[239];
            WriteHeader(r, 0x2100);
            Array.Copy(IP, 0, r, 10, 4);
            r[14] = (byte)(ArtNetPort & 0xFF);
            r[15] = (byte)(ArtNetPort >> 8);
            r[16] = VerH;
            r[17] = Ver;
            r[18] = SubH;
            r[19] = Sub;
            r[23] = Status1;
            r[24] = (byte)(Esta & 0xFF);
            r[25] = (byte)(Esta >> 8);
            CopyText(ShortName, r, 26, 17);
            CopyText(LongName, r, 44, 63);
            // The NodeReport counter stays at [0000] in this stub, while a real node advances it
            // with each ArtPollReply it sends.
            CopyText($"#0001 [0000] {Fixtures.Count(f => f.InToD)} RDM devices", r, 108, 63);
            r[173] = 1;       // NumPorts
            r[174] = 0x80;    // port 0 outputs DMX512
            r[182] = 0x80;    // good output: data being transmitted
            Array.Copy(SwOut, 0, r, 190, 4);
            return r;
        }

        private byte[] BuildTodData(List<Fixture> listed)
        {
            var r = new byte[28 + 6 * listed.Count];
            WriteHeader(r, 0x8100);
            r[12] = 1;        // RdmVer
            r[13] = 1;        // Port
            r[20] = 1;        // BindIndex
            r[21] = SubH;     // Net
            r[22] = 0;        // CommandResponse: full ToD
            r[23] = (byte)((SwOut[0] & 0x0F) | ((Sub << 4) & 0xF0));
            r[24] = (byte)(listed.Count >> 8);
            r[25] = (byte)listed.Count;
            // Every UID goes into one packet with BlockCount 0, so a list longer than the 200 UIDs
            // one ArtTodData can hold is not split into blocks as a real node would split it.
            r[26] = 0;        // BlockCount
            r[27] = (byte)listed.Count;
            for (int i = 0; i < listed.Count; i++) Array.Copy(listed[i].Uid, 0, r, 28 + 6 * i, 6);
            return r;
        }

        private static void WriteHeader(byte[] r, int opCode)
        {
            Encoding.ASCII.GetBytes("Art-Net").CopyTo(r, 0);
            r[8] = (byte)opCode;
            r[9] = (byte)(opCode >> 8);
            r[10] = 0;
            r[11] = 14;
        }

        private static void CopyText(string text, byte[] r, int offset, int max)
        {
            var bytes = Encoding.ASCII.GetBytes(text ?? "");
            Array.Copy(bytes, 0, r, offset, Math.Min(max, bytes.Length)); // the rest stays 0 (NUL)
        }

        private void Send(IPAddress to, byte[] packet, string what)
        {
            socket.SendTo(packet, new IPEndPoint(to, ArtNetPort));
            Write($"send {to} {what}");
        }
    }
}
