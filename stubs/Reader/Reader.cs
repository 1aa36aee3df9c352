// Stand-in for the card reader (not part of the product): a small TCP server on <address>:7091
// that answers the library's envelopes the way a reader would, keeps what set commands send for
// the matching get commands and sends the unsolicited events a reader sends. Serial side:
// socat pty,link=/dev/ttyS40,raw,echo=0 tcp:127.0.0.1:7091
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Reader
{
    /// <summary>
    /// A reader on a TCP port: one thread a client, every request answered by the handler of its
    /// (command, sub-command), RAW_DATA requests by the first raw handler that knows the content.
    /// A request no handler knows is logged and answered with the error status NEO2_FAILED.
    /// </summary>
    public partial class Device
    {
        public const int PORT = 7091;
        internal const byte RAW_DATA = 0xC5;
        internal const byte DEVICE_EVENT = 0xC6;

        /// <summary>Answers one request: the reply DATA, or null when the request is not its own.</summary>
        internal delegate byte[] Handler(Session session, byte[] data);

        /// <summary>
        /// The answer of a handler whose request is sent without waiting: no frame goes back, as
        /// the library takes a frame that no command waits for as data the reader sent unasked.
        /// </summary>
        internal static readonly byte[] NoReply = new byte[0];

        private readonly IPAddress address;
        private readonly int port;
        private readonly Dictionary<int, Handler> handlers = new Dictionary<int, Handler>();
        private readonly List<Handler> rawHandlers = new List<Handler>();
        private readonly List<Session> sessions = new List<Session>();
        private TcpListener listener;

        /// <summary>What set commands stored, for the get commands that read it back.</summary>
        internal readonly Dictionary<string, byte[]> Store = new Dictionary<string, byte[]>();

        public Device(IPAddress address, int port = PORT)
        {
            this.address = address;
            this.port = port;
            addNeo2Replies();
            addLcdReplies();
            addL100Replies();
            addNeo2FacadeReplies();
            addDeviceFacadeReplies();
            addRkiReplies();
            addCardReplies();
            addEmvConfigReplies();
        }

        partial void addNeo2Replies();
        partial void addLcdReplies();
        partial void addL100Replies();
        partial void addNeo2FacadeReplies();
        partial void addDeviceFacadeReplies();
        partial void addRkiReplies();
        partial void addCardReplies();
        partial void addEmvConfigReplies();

        public static void Main(string[] args)
        {
            IPAddress address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Loopback;
            Device device = new Device(address);
            device.Start();
            Console.WriteLine("Reader stand-in listening on " + address + ":" + PORT);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener = new TcpListener(address, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Thread accept = new Thread(acceptClients);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            listener?.Stop();
            lock (sessions)
            {
                foreach (Session s in sessions)
                    s.Close();
                sessions.Clear();
            }
        }

        /// <summary>Registers the handler of an envelope (command, sub-command).</summary>
        internal void On(byte cmd, byte sub, Handler handler)
        {
            handlers[(cmd << 8) | sub] = handler;
        }

        /// <summary>Registers a handler of RAW_DATA content; it returns null for content not its own.</summary>
        internal void OnRaw(Handler handler)
        {
            rawHandlers.Add(handler);
        }

        /// <summary>Keeps a value a set command sent.</summary>
        internal void Keep(string key, byte[] value)
        {
            lock (Store)
                Store[key] = value;
        }

        /// <summary>A kept value, or the device's own when nothing was set.</summary>
        internal byte[] Kept(string key, byte[] own)
        {
            lock (Store)
                return Store.TryGetValue(key, out byte[] v) ? v : own;
        }

        private void acceptClients()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session(this, client);
                lock (sessions)
                    sessions.Add(session);
                Thread t = new Thread(session.Run);
                t.IsBackground = true;
                t.Start();
            }
        }

        internal byte[] Answer(Session session, byte cmd, byte sub, byte[] data)
        {
            Handler h;
            if (cmd == RAW_DATA)
            {
                foreach (Handler raw in rawHandlers)
                {
                    byte[] r = raw(session, data);
                    if (r != null)
                        return r;
                }
            }
            else if (handlers.TryGetValue((cmd << 8) | sub, out h))
            {
                byte[] r = h(session, data);
                if (r != null)
                    return r;
            }
            Log("unknown command " + cmd.ToString("X2") + "/" + sub.ToString("X2") + " with " + data.Length + " bytes of data");
            return new byte[] { NEO2_FAILED, CODE_UNKNOWN_COMMAND };
        }

        /// <summary>The plain success answer: a status byte 0 among zeros.</summary>
        internal static byte[] Success(byte cmd, byte sub)
        {
            return new byte[32];
        }

        /// <summary>A line of the reader's own log, on its console.</summary>
        internal static void Log(string what)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + what);
        }

        /// <summary>Joins byte arrays, ASCII strings and single bytes into one array.</summary>
        internal static byte[] Cat(params object[] parts)
        {
            List<byte> all = new List<byte>();
            foreach (object p in parts)
            {
                if (p is byte[] b)
                    all.AddRange(b);
                else if (p is string t)
                    all.AddRange(Encoding.ASCII.GetBytes(t));
                else if (p is byte one)
                    all.Add(one);
            }
            return all.ToArray();
        }

        internal static byte[] Hex(string hex)
        {
            hex = hex.Replace(" ", "");
            byte[] b = new byte[hex.Length / 2];
            for (int i = 0; i < b.Length; i++)
                b[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return b;
        }

        internal static byte[] BerLength(int length)
        {
            if (length < 0x80)
                return new byte[] { (byte)length };
            if (length < 0x100)
                return new byte[] { 0x81, (byte)length };
            return new byte[] { 0x82, (byte)(length >> 8), (byte)length };
        }

        internal static byte[] Tlv(string tag, byte[] value)
        {
            return Cat(Hex(tag), BerLength(value.Length), value);
        }

        internal static int IndexOf(byte[] data, byte[] part)
        {
            for (int i = 0; i + part.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < part.Length && data[i + j] == part[j])
                    j++;
                if (j == part.Length)
                    return i;
            }
            return -1;
        }

        /// <summary>Fills a buffer with the device's own bytes for one kind of secret (the same each start).</summary>
        internal static byte[] Fill(byte[] buffer, int kind)
        {
            new Random(0x5EED + kind).NextBytes(buffer);
            return buffer;
        }

        internal static void Remove(Device device, Session session)
        {
            lock (device.sessions)
                device.sessions.Remove(session);
        }
    }

    /// <summary>The envelope: "ViVOtech2\0", command, sub/status, length (big-endian), data, CRC low byte first.</summary>
    internal static class Envelope
    {
        internal static readonly byte[] HEADER = { 0x56, 0x69, 0x56, 0x4F, 0x74, 0x65, 0x63, 0x68, 0x32, 0x00 };

        internal static byte[] Build(byte cmd, byte sub, byte[] data)
        {
            if (data == null)
                data = new byte[0];
            byte[] frame = new byte[16 + data.Length];
            Array.Copy(HEADER, frame, 10);
            frame[10] = cmd;
            frame[11] = sub;
            frame[12] = (byte)(data.Length >> 8);
            frame[13] = (byte)data.Length;
            Array.Copy(data, 0, frame, 14, data.Length);
            ushort crc = Crc(frame, 14 + data.Length);
            frame[14 + data.Length] = (byte)crc;
            frame[15 + data.Length] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>CRC-16/CCITT-FALSE: poly 0x1021, init 0xFFFF.</summary>
        internal static ushort Crc(byte[] buf, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= (ushort)(buf[i] << 8);
                for (int b = 0; b < 8; b++)
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
            }
            return crc;
        }

        /// <summary>Reads one envelope; null at the end of the stream. Bytes before "ViVO" are skipped.</summary>
        internal static byte[] Read(Stream stream)
        {
            List<byte> head = new List<byte>();
            while (head.Count < 14)
            {
                int b = stream.ReadByte();
                if (b < 0)
                    return null;
                head.Add((byte)b);
                if (head.Count <= 4 && head[head.Count - 1] != HEADER[head.Count - 1])
                    head.Clear();
            }
            int len = (head[12] << 8) | head[13];
            byte[] frame = new byte[16 + len];
            head.CopyTo(frame);
            int got = 14;
            while (got < frame.Length)
            {
                int n = stream.Read(frame, got, frame.Length - got);
                if (n <= 0)
                    return null;
                got += n;
            }
            ushort crc = Crc(frame, 14 + len);
            if (frame[14 + len] != (byte)crc || frame[15 + len] != (byte)(crc >> 8))
                return new byte[0];
            return frame;
        }
    }

    /// <summary>One client: reads envelopes, answers each, then sends the events the request started.</summary>
    internal class Session
    {
        private readonly Device device;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly List<byte[]> events = new List<byte[]>();
        private readonly List<byte> statuses = new List<byte>();

        internal Session(Device device, TcpClient client)
        {
            this.device = device;
            this.client = client;
            stream = client.GetStream();
        }

        /// <summary>Queues an unsolicited event DATA (with its status byte), sent after the reply to the current request.</summary>
        internal void Event(byte[] data, byte status = 0x00)
        {
            events.Add(data);
            statuses.Add(status);
        }

        internal void Run()
        {
            try
            {
                byte[] frame;
                while ((frame = Envelope.Read(stream)) != null)
                {
                    if (frame.Length == 0)
                        continue;
                    byte[] data = new byte[frame.Length - 16];
                    Array.Copy(frame, 14, data, 0, data.Length);
                    events.Clear();
                    statuses.Clear();
                    byte[] reply = device.Answer(this, frame[10], frame[11], data);
                    if (reply != Device.NoReply)
                        Write(Envelope.Build(frame[10], 0x00, reply));
                    for (int i = 0; i < events.Count; i++)
                    {
                        Thread.Sleep(300);
                        Write(Envelope.Build(Device.DEVICE_EVENT, statuses[i], events[i]));
                    }
                }
            }
            catch (Exception)
            {
            }
            Close();
            Device.Remove(device, this);
        }

        private void Write(byte[] frame)
        {
            lock (stream)
                stream.Write(frame, 0, frame.Length);
        }

        internal void Close()
        {
            try
            {
                client.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
