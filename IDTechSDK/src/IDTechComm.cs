/*
 * Moves commands and replies between the host and one reader over a serial port, TCP (optionally
 * TLS) or a HID node, and routes everything the reader sends. The static entry points find the
 * current connection through Profile and IDT_Device and call its instance methods. executeCommand
 * wraps a command with envelope, writes it under writeLock and blocks in awaitFrame, while the
 * listener thread started by open runs readFrame and received. received and awaitFrame meet under
 * waitLock: the awaited reply goes into reply, extra frames of the last command into additional,
 * and every other frame becomes an action on the events queue, run in order by the dispatch thread
 * or held while listening is paused. commandLock keeps one command in flight per connection, and
 * close wakes any waiter and ends the dispatch queue.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace IDTechSDK
{
    /// <summary>
    /// One connection to a reader: a serial port, a TCP socket on IP_PORT (in TLS when asked) or a
    /// USB HID node written and read in REPORT_LENGTH-byte reports. Every frame, both ways, is the
    /// envelope "ViVOtech2\0", command, sub-command (status in a reply), data length (big-endian),
    /// data, CRC-16 low byte first (Common.grsiP2Command). A listener thread reads the frames: the
    /// one whose command answers the waiting command hands its data back to it, further frames of
    /// the last command are kept as its additional data while more data is expected or waited for
    /// (within the listen timeout), and any other frame goes to the parser on a dispatch thread
    /// (the data of the reader's own DEVICE_EVENT frames, other frames whole). A DEVICE_EVENT frame whose status byte
    /// is BUTTON_EVENT is a button press; its data has the layout of the polled button event
    /// (lcd_getButtonEvent): [0] status 0, [3..4] screen ID, [5..6] object ID, [7..8] FF FF when no
    /// names follow, else [9..10] name data length and from [11] one byte, the screen name, a NUL,
    /// one byte, the object name, a NUL; the byte before the last is 1 for a long press.
    /// </summary>
    public partial class IDTechComm
    {
        /// <summary>
        /// Resolves the connection for ip (an empty string means the current device's address) and
        /// runs the command on it; the flag and timeout pass unchanged to executeCommand, where 0
        /// means the profile's timeout and a negative value sends without waiting.
        /// </summary>
        public static RETURN_CODE sendCommand(byte[] command, ref byte[] response, bool waitForResponse = false, int timeout = 0, string ip = "")
        {
            IDTechComm comm = currentComm(ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
            }
            return comm.executeCommand(command, ref response, waitForResponse, timeout);
        }
        /// <summary>
        /// Same as the overload above with timeout 0, so the profile's comm timeout applies.
        /// </summary>
        public static RETURN_CODE sendCommand(byte[] command, ref byte[] response, bool waitForResponse, string ip)
        {
            return sendCommand(command, ref response, waitForResponse, 0, ip);
        }
        /// <summary>
        /// Uses the separate connection held in Profile.KioskIIIComm instead of the one found by
        /// device type, connection type and address.
        /// </summary>
        public static RETURN_CODE sendCommandKIII(byte[] command, ref byte[] response, bool waitForResponse, int timeout)
        {
            if (Profile.KioskIIIComm == null)
            {
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
            }
            return Profile.KioskIIIComm.executeCommand(command, ref response, waitForResponse, timeout);
        }
        /// <summary>
        /// The next data the current reader sends after the reply of its last command, within the
        /// timeout; an empty buffer and RETURN_CODE_ERR_TIMEOUT when none comes.
        /// </summary>
        public static RETURN_CODE readAdditionalData(ref byte[] buffer, int timeout)
        {
            IDTechComm comm = currentComm();
            if (comm == null)
            {
                buffer = new byte[0];
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
            }
            // ADDITIONAL never equals a command byte, so only frames that received keeps as
            // additional data of the last command, or ones already kept, can end this wait; a
            // timeout of 5 waits 5000 ms.
            return comm.awaitFrame(ADDITIONAL, toMilliseconds(timeout), ref buffer);
        }
        public static IDTechComm currentComm(string ip = "")
        {
            // Only an empty string is replaced by the current device's address; null goes to
            // Profile.getComm as it is.
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }
            return Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
        }
        /// <summary>
        /// This and the setters below do nothing when no connection matches ip.
        /// </summary>
        public static void waitForAdditionalData(bool wait, string ip = "")
        {
            currentComm(ip)?.c_waitForAdditionalData(wait);
        }
        public static void cancelWaitForAdditionalData(string ip = "")
        {
            currentComm(ip)?.c_cancelWaitForAdditionalData();
        }
        public static void cancelWaitForAdditionalDataKIII()
        {
            Profile.KioskIIIComm?.c_cancelWaitForAdditionalData();
        }
        public static void setListenTimeout(int milliseconds, string ip = "")
        {
            currentComm(ip)?._setListenTimeout(milliseconds);
        }
        public static void setFastEMV(bool isFastEMV, string ip = "")
        {
            IDTechComm comm = currentComm(ip);
            if (comm != null)
            {
                comm.isFastEMV = isFastEMV;
            }
        }
        /// <summary>Marks that the next command may be answered by more than its first reply.</summary>
        public static void possibleResponse(string ip = "")
        {
            IDTechComm comm = currentComm(ip);
            if (comm != null)
            {
                // expectResponse stays set until noResponse or a cancel clears it, and while set,
                // frames of the last command are kept as additional data with no time limit.
                comm.expectResponse = true;
            }
        }
        public static void transactionCancel(string ip)
        {
            IDTechComm comm = currentComm(ip);
            if (comm != null)
            {
                // Clearing the wait flags after marking the cancel makes later frames of the last
                // command fall through to the parser instead of the additional queue.
                comm._lastTransCancelled = true;
                comm.c_cancelWaitForAdditionalData();
            }
        }
        public static void noResponse(string ip)
        {
            IDTechComm comm = currentComm(ip);
            if (comm != null)
            {
                comm.expectResponse = false;
            }
        }
        public static void forceResetUSBBus()
        {
            // Only a HID connection is reopened; see resetUSB.
            currentComm()?.resetUSB();
        }
        public static void forceResetUSBBusKIII()
        {
            Profile.KioskIIIComm?.resetUSB();
        }
        /// <summary>
        /// Both the connect and the disconnect check just rescan USB through Profile.
        /// </summary>
        public static void checkForConnect()
        {
            Profile.scanUSB();
        }
        public static void checkForDisconect()
        {
            Profile.scanUSB();
        }
        /// <summary>
        /// calcNextNGA and calcNextITP are static, so the wrapping envelope picks from them applies
        /// to non-envelope commands on every connection.
        /// </summary>
        public static bool calcNextNGA;
        public static bool calcNextITP;
        public static bool emvTerminate;
        public static readonly int PACKET_LENGTH = 1024;
        public static readonly int MIN_COMMAND_BUFF_SIZE = 10;
        public static readonly int IS_HID = 1;
        public static readonly int MIN_IDG_PACKET_SIZE = 2;
        public static readonly int IDG_HEADER_SZ = 1;
        public static readonly int STX_ETX = 1;
        public static readonly int IDTECH_HEADER_LENGTH = 0;
        public static readonly int CTYPE = 0;
        public static readonly byte CTYPE_COMMAND_STATUS = 0x43;
        public static readonly byte CTYPE_INTERFACE_STATUS = 0x49;
        /// <summary>
        /// Every socket connection uses this port; REPORT_LENGTH is the payload size of one HID
        /// report, and BUTTON_EVENT is matched against the status byte of a DEVICE_EVENT frame.
        /// </summary>
        public static readonly int IP_PORT = 7091;
        public static readonly int REPORT_LENGTH = 64;
        public static readonly byte BUTTON_EVENT = 0x01;

        /// <summary>
        /// The three wait markers are negative so they can never equal a command byte (0 to 255):
        /// NOTHING means no waiter, ANY_REPLY takes the next non-event frame of any command,
        /// ADDITIONAL takes only kept additional data.
        /// </summary>
        private const int NOTHING = -1;
        private const int ANY_REPLY = -2;
        private const int ADDITIONAL = -3;
        /// <summary>
        /// Framing bytes of the NGA and ITP packets built by envelope.
        /// </summary>
        private const byte STX = 0x02;
        private const byte ETX = 0x03;

        private IDT_DEVICE_Types deviceType;
        private Stream input;
        private Stream output;
        private SerialPort serial;
        private TcpClient tcp;
        private bool hid;
        private bool socket;
        private bool connected;
        private int baud;
        internal bool useSSL;
        /// <summary>
        /// commandLock keeps one command in flight, writeLock keeps the bytes or reports of one
        /// frame from interleaving with another writer, and waitLock guards waitFor, reply,
        /// lastCommand and additional and is the monitor that received pulses.
        /// </summary>
        private readonly object commandLock = new object();
        private readonly object writeLock = new object();
        private readonly object waitLock = new object();
        /// <summary>
        /// The command byte the blocked caller expects, or one of the markers above.
        /// </summary>
        private int waitFor = NOTHING;
        /// <summary>
        /// Data of the matched frame, taken and cleared by awaitFrame.
        /// </summary>
        private byte[] reply;
        /// <summary>
        /// Command byte of the most recently sent frame; only frames with this byte can be kept as
        /// additional data.
        /// </summary>
        private int lastCommand = NOTHING;
        /// <summary>
        /// Cleared at each new command, so kept frames of one command never reach the next
        /// command's caller.
        /// </summary>
        private readonly Queue<byte[]> additional = new Queue<byte[]>();
        /// <summary>
        /// Replaced on each open; the dispatch thread of that open consumes it.
        /// </summary>
        private BlockingCollection<Action> events;
        /// <summary>
        /// Guarded by the heldEvents lock, not waitLock.
        /// </summary>
        private bool listenPaused;
        private readonly List<Action> heldEvents = new List<Action>();
        /// <summary>
        /// Keyed by screen name followed by object name, with no separator.
        /// </summary>
        private readonly Dictionary<string, buttonCallback> buttons = new Dictionary<string, buttonCallback>();
        private readonly Dictionary<string, tenKeyCallback> tenKeys = new Dictionary<string, tenKeyCallback>();
        private Timer pinTimer;
        private Timer swipeTimer;
        private bool waitingForData;
        private bool expectResponse;
        /// <summary>
        /// Zero or less means no time limit while waitingForData is set.
        /// </summary>
        private int listenTimeout;
        /// <summary>
        /// End of the keep window, set by c_waitForAdditionalData.
        /// </summary>
        private DateTime listenUntil;

        /// <summary>
        /// IP holds whatever address the connection is opened on: a port name, an IP address or a
        /// device node path.
        /// </summary>
        private IDTechComm(IDT_DEVICE_Types deviceType, string ip)
        {
            this.deviceType = deviceType;
            IP = ip;
            parse = new IDTech_parse();
        }

        /// <summary>Opens a serial port (COM&lt;n&gt; or /dev/ttyS&lt;n&gt;); null when it cannot be opened.</summary>
        internal static IDTechComm openSerial(string portName, int baud, IDT_DEVICE_Types deviceType)
        {
            IDTechComm comm = new IDTechComm(deviceType, portName);
            // A baud of 0 or less falls back to 9600 in open.
            comm.baud = baud;
            return comm.open() ? comm : null;
        }

        /// <summary>Opens a TCP connection to a reader on IP_PORT; null when none answers.</summary>
        internal static IDTechComm openSocket(string ip, bool useSSL, IDT_DEVICE_Types deviceType)
        {
            IDTechComm comm = new IDTechComm(deviceType, ip);
            comm.useSSL = useSSL;
            comm.socket = true;
            return comm.open() ? comm : null;
        }

        /// <summary>Opens a USB HID node (/dev/hidraw&lt;n&gt;); null when it cannot be opened.</summary>
        internal static IDTechComm openHID(string node, IDT_DEVICE_Types deviceType)
        {
            IDTechComm comm = new IDTechComm(deviceType, node);
            comm.hid = true;
            return comm.open() ? comm : null;
        }

        /// <summary>
        /// Connects to the reader at ip on IP_PORT and registers it as the current device; false when
        /// it cannot be reached.
        /// </summary>
        internal static bool connectSocket(string ip, bool useSSL, IDT_DEVICE_Types deviceType, DEVICE_PROTOCOL_Types protocol)
        {
            // Any connection Profile holds for this device type and address is closed before the
            // new one is opened.
            Profile.closeDevice(deviceType, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP, ip);
            IDTechComm comm = openSocket(ip, useSSL, deviceType);
            if (comm == null)
            {
                return false;
            }
            Profile.register(comm, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP);
            // Only a successful connection changes the current device; a failed one returns false
            // with the old connection already closed.
            IDT_Device.setDeviceType(deviceType, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP, protocol, ip);
            return true;
        }

        private bool open()
        {
            try
            {
                if (hid)
                {
                    // Reads and writes use separate FileStreams on the same node;
                    // FileShare.ReadWrite lets both be open at once, and the write buffer fits one
                    // report plus its leading byte.
                    input = new FileStream(IP, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, REPORT_LENGTH);
                    output = new FileStream(IP, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, REPORT_LENGTH + 1);
                }
                else if (socket)
                {
                    TcpClient client = new TcpClient();
                    tcp = client;
                    // Connect runs on a background thread so the wait can be capped at the
                    // profile's comm timeout; a connect that fails or is still pending leaves
                    // Connected false, and the client is closed.
                    Thread connect = new Thread(() =>
                    {
                        try
                        {
                            client.Connect(IP, IP_PORT);
                        }
                        catch (Exception)
                        {
                        }
                    });
                    connect.IsBackground = true;
                    connect.Start();
                    if (!connect.Join(Profile._profile.commTimeout) || !client.Connected)
                    {
                        client.Close();
                        return false;
                    }
                    input = tcp.GetStream();
                    if (useSSL)
                    {
                        SslStream ssl = new SslStream(input);
                        // The reader's address is the target host for the TLS handshake; a failed
                        // handshake throws and lands in the outer catch.
                        ssl.AuthenticateAsClient(IP);
                        input = ssl;
                    }
                    output = input;
                }
                else
                {
                    // 8 data bits, no parity, one stop bit at the given baud.
                    serial = new SerialPort(IP, baud > 0 ? baud : 9600, Parity.None, 8, StopBits.One);
                    try
                    {
                        serial.Open();
                        input = serial.BaseStream;
                        output = input;
                    }
                    catch (IOException) when (Environment.OSVersion.Platform == PlatformID.Unix && File.Exists(IP))
                    {
                        // A port without modem lines (a pseudo-terminal) is read and written as it is.
                        serial.Dispose();
                        serial = null;
                        input = new FileStream(IP, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
                        output = new FileStream(IP, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure closes whatever streams were opened before it and reports the
                // connection as unopened.
                closeStreams();
                return false;
            }
            connected = true;
            // Each open makes a new queue and new threads; the locals pin this open's queue and
            // stream to them, so threads of an earlier open stay on their own queue and stream.
            events = new BlockingCollection<Action>();
            BlockingCollection<Action> queue = events;
            Stream stream = input;
            Thread listener = new Thread(() => listen(stream));
            listener.IsBackground = true;
            listener.Start();
            Thread dispatcher = new Thread(() => dispatch(queue));
            dispatcher.IsBackground = true;
            dispatcher.Start();
            return true;
        }

        /// <summary>Closes the connection; a command waiting on it returns at once.</summary>
        internal void close()
        {
            // connected goes false first, so awaitFrame's loop and listen's drop check see the
            // close; the pulse then wakes a waiting command, which returns
            // RETURN_CODE_NO_COMMS_ERROR.
            connected = false;
            closeStreams();
            // Completing the queue lets the dispatcher run handlers already queued and then end;
            // later queueEvent calls are dropped.
            events?.CompleteAdding();
            stopTimers();
            lock (waitLock)
            {
                Monitor.PulseAll(waitLock);
            }
        }

        internal bool isConnected()
        {
            return connected;
        }

        private void closeStreams()
        {
            // For sockets and serial ports input and output are the same stream; exceptions from
            // any close are swallowed so callers never see one from here.
            try
            {
                input?.Close();
                output?.Close();
                serial?.Close();
                tcp?.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends a command and hands back the data of its reply. Every command waits for its reply
        /// within the timeout, whatever the flag says: callers pass it with other meanings
        /// (logging, HID, an ACK expected) and read the reply after passing false. A negative
        /// timeout (Common.PARSE_OPTIONS.RESPONSE_NO_WAIT) sends without waiting.
        /// </summary>
        public RETURN_CODE executeCommand(byte[] command, ref byte[] response, bool waitForResponse, int timeout = 0)
        {
            if (!connected)
            {
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
            }
            // A null command sends nothing and waits for the next non-event frame of any command,
            // or kept additional data, within the timeout.
            if (command == null)
            {
                return awaitFrame(ANY_REPLY, toMilliseconds(timeout), ref response);
            }
            // frame[10] is the command byte, right after the ten header bytes; it both matches the
            // reply and marks frames of this command as possible additional data.
            byte[] frame = envelope(command);
            bool wait = timeout >= 0;
            lock (commandLock)
            {
                // The waiter is registered before the write so a reply arriving before awaitFrame
                // starts is still stored in reply rather than sent to the parser; clearing
                // additional and reply drops leftovers of the previous command.
                lock (waitLock)
                {
                    additional.Clear();
                    reply = null;
                    lastCommand = frame[10];
                    // lastCommand is set even when not waiting, so later frames of a no-wait
                    // command can still be kept as additional data.
                    waitFor = wait ? frame[10] : NOTHING;
                }
                if (!write(frame))
                {
                    lock (waitLock)
                    {
                        // Unregistering after a failed write keeps a stray frame of that command
                        // from being taken as a reply.
                        waitFor = NOTHING;
                    }
                    return RETURN_CODE.RETURN_CODE_SEND_FAIL;
                }
                if (!wait)
                {
                    return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                }
                // commandLock is held through the wait, so a second command on this connection
                // blocks until this one gets its reply or times out.
                return awaitFrame(frame[10], toMilliseconds(timeout), ref response);
            }
        }

        /// <summary>A timeout in ms: 0 is the profile's, 1 to 99 are seconds.</summary>
        private static int toMilliseconds(int timeout)
        {
            // Examples: 0 gives the profile's commTimeout, 30 gives 30000 ms, 250 stays 250 ms; a
            // negative value stays negative, which awaitFrame treats as already expired.
            if (timeout == 0)
            {
                return Profile._profile.commTimeout;
            }
            return timeout < 100 ? timeout * 1000 : timeout;
        }

        /// <summary>
        /// Waits for the reply to command (or any reply, or additional data) and hands its data
        /// back; kept additional data of the last command is taken first.
        /// </summary>
        private RETURN_CODE awaitFrame(int command, int milliseconds, ref byte[] response)
        {
            // The deadline is fixed once and each wake recomputes the time left, so unrelated
            // pulses do not extend the wait.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // Only ANY_REPLY and ADDITIONAL callers may take kept additional data; a caller
            // waiting for a specific command gets only a frame stored in reply.
            bool kept = command == ANY_REPLY || command == ADDITIONAL;
            lock (waitLock)
            {
                // Setting waitFor here (again, after executeCommand) makes received route the next
                // matching frame to reply.
                waitFor = command;
                while (connected && reply == null && !(kept && additional.Count > 0))
                {
                    int left = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (left <= 0)
                    {
                        break;
                    }
                    // Monitor.Wait releases waitLock so the listener can run received, and returns
                    // on its PulseAll, on close, or when left ms pass.
                    Monitor.Wait(waitLock, left);
                }
                // A reply takes priority over kept data; kept frames are dequeued oldest first,
                // one per call.
                byte[] r = reply ?? (kept && additional.Count > 0 ? additional.Dequeue() : null);
                reply = null;
                waitFor = NOTHING;
                if (r == null)
                {
                    // Only the additional-data wait resets the caller's buffer on failure; other
                    // callers keep what response held.
                    if (command == ADDITIONAL)
                    {
                        response = new byte[0];
                    }
                    // A close during the wait reports NO_COMMS, a plain timeout ERR_TIMEOUT.
                    return connected ? RETURN_CODE.RETURN_CODE_ERR_TIMEOUT : RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
                }
                response = r;
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
        }

        /// <summary>
        /// The frame to send: an envelope as given, anything else as the data of a RAW_DATA
        /// envelope, wrapped first as an NGA packet (STX, length little-endian, data, XOR, sum, ETX)
        /// or an ITP packet (STX, data, ETX, LRC) when calcNextNGA / calcNextITP ask for it.
        /// </summary>
        private static byte[] envelope(byte[] command)
        {
            // A command that already starts with the envelope header bytes, the same four
            // readFrame scans for, is sent unchanged and the NGA/ITP flags are ignored.
            if (command.Length >= 4 && command[0] == 0x56 && command[1] == 0x69 && command[2] == 0x56 && command[3] == 0x4F)
            {
                return command;
            }
            byte[] data = command;
            // NGA wins when both flags are set; neither flag is cleared here. Example: 10 20
            // becomes 02 02 00 10 20 30 30 03, the length low byte first, then XOR 30 and sum 30.
            if (calcNextNGA)
            {
                data = new byte[command.Length + 6];
                data[0] = STX;
                data[1] = (byte)command.Length;
                data[2] = (byte)(command.Length >> 8);
                Array.Copy(command, 0, data, 3, command.Length);
                // XOR and sum cover only the command bytes; the byte sum wraps modulo 256, so F0
                // plus 20 gives 10.
                byte xor = 0, sum = 0;
                foreach (byte b in command)
                {
                    xor ^= b;
                    sum += b;
                }
                data[command.Length + 3] = xor;
                data[command.Length + 4] = sum;
                data[command.Length + 5] = ETX;
            }
            else if (calcNextITP)
            {
                // Example: 10 20 becomes 02 10 20 03 31, the LRC being the XOR of STX, the data
                // and ETX (02^10^20^03 = 31).
                data = new byte[command.Length + 3];
                data[0] = STX;
                Array.Copy(command, 0, data, 1, command.Length);
                data[command.Length + 1] = ETX;
                byte lrc = 0;
                for (int i = 0; i < command.Length + 2; i++)
                {
                    lrc ^= data[i];
                }
                data[command.Length + 2] = lrc;
            }
            // Everything not already an envelope goes out as the data of a RAW_DATA command with
            // sub-command 0.
            return Common.grsiP2Command(Commands.RAW_DATA, 0x00, data);
        }

        private bool write(byte[] data)
        {
            try
            {
                // writeLock keeps the reports of one frame together when injectEMVCommand, ACKs or
                // raw writes run beside a command.
                lock (writeLock)
                {
                    if (hid)
                    {
                        // Each report is REPORT_LENGTH+1 bytes: the leading byte stays 0 and up to
                        // 64 frame bytes follow, the last report zero-padded. A 70-byte frame goes
                        // as two reports, bytes 0 to 63, then 64 to 69 plus 58 zeros.
                        for (int i = 0; i < data.Length; i += REPORT_LENGTH)
                        {
                            byte[] report = new byte[REPORT_LENGTH + 1];
                            Array.Copy(data, i, report, 1, Math.Min(REPORT_LENGTH, data.Length - i));
                            output.Write(report, 0, report.Length);
                            output.Flush();
                        }
                    }
                    else
                    {
                        output.Write(data, 0, data.Length);
                        output.Flush();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any write exception is reported as false; the connection is not closed here.
                return false;
            }
        }

        private void listen(Stream stream)
        {
            try
            {
                byte[] frame;
                // Frames are handled one at a time on this thread, which is why received hands
                // handler work to the dispatch thread instead of running it.
                while ((frame = readFrame(stream)) != null)
                {
                    received(frame);
                }
            }
            catch (Exception)
            {
            }
            // After resetUSB reopens the node, input is a new stream; a listener of the old stream
            // returns here without closing the new connection.
            if (input != stream)
            {
                return;
            }
            // connected is read before close so only an unexpected end, not one after close(), is
            // reported to Profile as a dropped connection.
            bool dropped = connected;
            close();
            if (dropped)
            {
                Profile.connectionDropped(this);
            }
        }

        /// <summary>Reads the next envelope with a good CRC; null at the end of the stream.</summary>
        private byte[] readFrame(Stream stream)
        {
            while (true)
            {
                int match = 0;
                while (match < 4)
                {
                    int b = stream.ReadByte();
                    if (b < 0)
                    {
                        return null;
                    }
                    // A mismatching byte restarts the match at 1 when it is 'V', else at 0, so
                    // "VViVO" still matches and padding bytes between frames are skipped.
                    match = b == "ViVO"[match] ? match + 1 : (b == 'V' ? 1 : 0);
                }
                // header[12] and header[13] hold the data length, high byte first; the frame adds
                // 14 header bytes and 2 CRC bytes, so length 01 02 (258) gives a 274-byte frame.
                byte[] header = new byte[14];
                Array.Copy(Encoding.ASCII.GetBytes("ViVO"), header, 4);
                if (!readFully(stream, header, 4, 10))
                {
                    return null;
                }
                byte[] frame = new byte[16 + header[12] * 256 + header[13]];
                Array.Copy(header, frame, 14);
                if (!readFully(stream, frame, 14, frame.Length - 14))
                {
                    return null;
                }
                byte[] data = new byte[frame.Length - 16];
                Array.Copy(frame, 14, data, 0, data.Length);
                // The CRC is checked by rebuilding the envelope from the command, sub-command and
                // data and comparing the last two bytes; on a mismatch the frame is dropped and
                // scanning resumes after it.
                byte[] check = Common.grsiP2Command(frame[10], frame[11], data);
                if (check.Length == frame.Length && check[frame.Length - 2] == frame[frame.Length - 2] && check[frame.Length - 1] == frame[frame.Length - 1])
                {
                    return frame;
                }
            }
        }

        private static bool readFully(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                // Read may return fewer bytes than asked, so this loops; 0 means the stream ended
                // and the partial frame is discarded.
                int n = stream.Read(buffer, offset, count);
                if (n <= 0)
                {
                    return false;
                }
                offset += n;
                count -= n;
            }
            return true;
        }

        private void received(byte[] frame)
        {
            byte command = frame[10];
            byte[] data = new byte[frame.Length - 16];
            Array.Copy(frame, 14, data, 0, data.Length);
            // DEVICE_EVENT frames never count as replies or additional data; they always go to the
            // handlers.
            if (command != Commands.DEVICE_EVENT)
            {
                lock (waitLock)
                {
                    // The reply is matched by command byte only, and the caller gets only the
                    // data, not the status byte.
                    if (waitFor == command || waitFor == ANY_REPLY)
                    {
                        reply = data;
                        waitFor = NOTHING;
                        Monitor.PulseAll(waitLock);
                        return;
                    }
                    // A frame of the last command is kept while expectResponse is set, or while
                    // waitingForData is set and the window is unlimited or still open. With
                    // listenTimeout 2000 and c_waitForAdditionalData(true) called at t, frames
                    // until t+2s are kept and later ones go to the parser.
                    if (command == lastCommand && (expectResponse || (waitingForData && (listenTimeout <= 0 || DateTime.Now < listenUntil))))
                    {
                        additional.Enqueue(data);
                        Monitor.PulseAll(waitLock);
                        return;
                    }
                }
            }
            // Any frame that reaches the handlers stops the PIN and swipe timeouts, since the
            // reader has sent something.
            stopTimers();
            Action handle;
            if (command == Commands.DEVICE_EVENT && frame[11] == BUTTON_EVENT)
            {
                handle = () => buttonPressed(data);
            }
            else
            {
                // Other DEVICE_EVENT frames reach the parser as their data only; every other frame
                // goes as the whole envelope.
                byte[] item = command == Commands.DEVICE_EVENT ? data : frame;
                handle = () => parse.processReceivedData(deviceType, item, this);
            }
            // The pause check shares the heldEvents lock with resumeEMVListen, so held handlers
            // are queued before any handler that sees the pause lifted.
            lock (heldEvents)
            {
                if (listenPaused)
                {
                    heldEvents.Add(handle);
                    return;
                }
            }
            queueEvent(handle);
        }

        private void queueEvent(Action handle)
        {
            try
            {
                // After close completes the queue, Add throws InvalidOperationException and the
                // event is dropped.
                events.Add(handle);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private static void dispatch(BlockingCollection<Action> queue)
        {
            // Runs handlers one at a time in arrival order; an exception from one is swallowed so
            // the rest still run, and the loop ends once the queue is completed and drained.
            foreach (Action handle in queue.GetConsumingEnumerable())
            {
                try
                {
                    handle();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Calls the button callback stored for the pressed screen and object names.</summary>
        private void buttonPressed(byte[] data)
        {
            // Fewer than 11 bytes cannot hold the IDs and the name marker bytes, so the press is
            // ignored.
            if (data.Length < 11)
            {
                return;
            }
            // IDs are big-endian: bytes 01 2C give 300.
            ushort screenID = (ushort)(data[3] * 256 + data[4]);
            ushort objectID = (ushort)(data[5] * 256 + data[6]);
            string screenName = "";
            string objectName = "";
            // Names are parsed unless bytes 7 and 8 are both FF. Example: AB at 12-13, NUL at 14,
            // one byte at 15, OK at 16-17, NUL at 18 gives screen name AB and object name OK.
            if (data[7] != 0xFF || data[8] != 0xFF)
            {
                int end = Array.IndexOf(data, (byte)0, 12);
                int objectEnd = end < 0 ? -1 : Array.IndexOf(data, (byte)0, end + 2);
                // A screen or object name without its closing NUL drops the press.
                if (objectEnd < 0)
                {
                    return;
                }
                screenName = Encoding.UTF8.GetString(data, 12, end - 12);
                objectName = Encoding.UTF8.GetString(data, end + 2, objectEnd - end - 2);
            }
            // The long-press byte is read from the byte before the last whether or not names are
            // present.
            bool isLongPress = data[data.Length - 2] == 1;
            buttonCallback callback;
            lock (buttons)
            {
                // Screen name AB and object name OK look up key ABOK.
                buttons.TryGetValue(screenName + objectName, out callback);
            }
            // The callback runs outside the buttons lock, so it may add or remove buttons.
            if (callback != null)
            {
                callback(deviceType, screenID, objectID, screenName, objectName, isLongPress, IP);
            }
            else if (isLongPress)
            {
                // An unregistered long press goes to the general long-press callback with the
                // object ID cut to its low byte, so 0x0105 becomes 05.
                IDT_Device.sendLongPressCallback(deviceType, screenID, (byte)objectID, IP);
            }
        }

        public IDT_DEVICE_Types getDeviceType()
        {
            return deviceType;
        }
        public string IP;
        public IDTech_parse parse;
        /// <summary>Hands a packet to the parser as if the reader had sent it.</summary>
        public bool parseData(byte[] data)
        {
            if (data == null)
            {
                return false;
            }
            // Runs on the caller's thread, not the dispatch thread, and ignores the listening
            // pause.
            parse.processReceivedData(deviceType, data, this);
            return true;
        }
        /// <summary>Hands an EMV callback packet to the parser while an EMV exchange runs.</summary>
        public bool parserEMVCallback(byte[] data)
        {
            if (data == null)
            {
                return false;
            }
            // Setting these flags lets injectEMVCommand write until resetStatus clears them.
            processingEMV = true;
            emvEvent = true;
            parse.processReceivedData(deviceType, data, this);
            return true;
        }
        /// <summary>Sends a command into a running EMV exchange without waiting; false when none runs.</summary>
        public bool injectEMVCommand(byte[] command)
        {
            if (command == null || !connected || !(emvEvent || processingEMV))
            {
                return false;
            }
            // Writes without commandLock or a waiter; nothing here waits for the reader's answer,
            // which received routes by its command byte like any other frame.
            return write(envelope(command));
        }
        public uint usb_com_Write(byte[] data)
        {
            // Writes the bytes as given, with no envelope, in HID reports on a HID connection;
            // returns the byte count, or 0 on null or a failed write.
            return data != null && write(data) ? (uint)data.Length : 0;
        }
        public void usb_Write(byte[] data)
        {
            if (data != null)
            {
                write(data);
            }
        }
        public bool pauseEMVListen()
        {
            lock (heldEvents)
            {
                // Returns true only when this call started the pause on a live connection; a
                // second call returns false. Replies and additional data still reach waiting
                // commands, and only handler work is held.
                bool was = listenPaused;
                listenPaused = true;
                return connected && !was;
            }
        }
        public void resumeEMVListen()
        {
            lock (heldEvents)
            {
                // Held handlers are queued in the order their frames arrived.
                listenPaused = false;
                foreach (Action handle in heldEvents)
                {
                    queueEvent(handle);
                }
                heldEvents.Clear();
            }
        }
        /// <summary>Acknowledges the reader's last packet (an ACK as raw data).</summary>
        public void writeARResponsePacket()
        {
            // Goes through envelope, so NGA or ITP wrapping applies to the ACK too when a flag is
            // set; nothing waits for an answer.
            write(envelope(new byte[] { CMD_Result.ACK }));
        }
        public void resetStatus()
        {
            // Clears the event flags, closing injectEMVCommand's window, stops keeping frames for
            // a waitForAdditionalData request and cancels the timers; expectResponse is left as it
            // is.
            emvEvent = false;
            ctlsEvent = false;
            pinpadEvent = false;
            creditdebitEvent = false;
            cardSwiped = false;
            cameraEvent = false;
            getEvent = false;
            processingEMV = false;
            waitingForData = false;
            stopTimers();
        }
        /// <summary>Reopens a USB HID connection; a serial or IP connection has no USB link to reset.</summary>
        public void resetUSB()
        {
            if (!hid)
            {
                return;
            }
            // open reuses the node path in IP and starts new listener and dispatch threads;
            // handlers still on the old queue run before its dispatcher ends.
            close();
            open();
        }
        public void clearAllCallbacks()
        {
            pinInputCallback = null;
            pinSwipeCallback = null;
            pinFailureCallback = null;
            pinTimeoutCallback = null;
            pinCancelPromptCallback = null;
            msrCallback = null;
            msrTimeoutCallback = null;
            msrDecodeErrorCallback = null;
            msrCancelPromptCallback = null;
            // Stopping the timers too leaves nothing scheduled on this connection.
            stopTimers();
        }
        /// <summary>Calls pinTimeoutCallback when the reader sends nothing within timeout seconds.</summary>
        public void startPINTimeout(int timeout)
        {
            // Starting either timer stops both, so at most one timeout is pending; it fires once
            // on a pool thread timeout*1000 ms later (30 gives 30000), unless a frame reaching the
            // handlers stops it first.
            stopTimers();
            // The lambda reads pinTimeoutCallback when it fires, so a callback set or cleared
            // after the start is the one used.
            pinTimer = new Timer(_ => pinTimeoutCallback?.Invoke(IP), null, timeout * 1000, Timeout.Infinite);
        }
        /// <summary>Calls msrTimeoutCallback when the reader sends nothing within timeout seconds.</summary>
        public void startSwipeTimeout(ushort timeout)
        {
            stopTimers();
            swipeTimer = new Timer(_ => msrTimeoutCallback?.Invoke(IP), null, timeout * 1000, Timeout.Infinite);
        }
        private void stopTimers()
        {
            pinTimer?.Dispose();
            swipeTimer?.Dispose();
            pinTimer = null;
            swipeTimer = null;
        }
        public void _setListenTimeout(int milliseconds)
        {
            // Takes effect at the next c_waitForAdditionalData, which computes the window end from
            // it.
            listenTimeout = milliseconds;
        }
        public void c_waitForAdditionalData(bool wait)
        {
            waitingForData = wait;
            // The window starts now: with listenTimeout 3000, frames of the last command are kept
            // for 3 seconds after this call. Passing false also resets the window but stops
            // keeping until it is set again.
            listenUntil = DateTime.Now.AddMilliseconds(listenTimeout);
        }
        public void c_cancelWaitForAdditionalData()
        {
            // Clears both keep conditions so later frames of the last command go to the parser;
            // frames already kept stay queued until the next command clears them.
            waitingForData = false;
            expectResponse = false;
        }
        public void addButtonToDict(string key, buttonCallback callback)
        {
            lock (buttons)
            {
                // Storing under an existing key replaces its callback.
                buttons[key] = callback;
            }
        }
        public void removeButtonFromDict(string key)
        {
            lock (buttons)
            {
                buttons.Remove(key);
            }
        }
        public void removeTenKeyFromDict(string screenName)
        {
            lock (tenKeys)
            {
                // Removes every key beginning with screenName, compared culture-sensitively as
                // StartsWith(string) does; the keys are copied first because entries cannot be
                // removed while the dictionary is enumerated.
                foreach (string key in new List<string>(tenKeys.Keys))
                {
                    if (key.StartsWith(screenName))
                    {
                        tenKeys.Remove(key);
                    }
                }
            }
        }
        public int isAlternate;
        public bool isFastEMV;
        public bool isSMFallback;
        public bool enablePassthrough;
        public bool burstMode;
        public bool autoPoll;
        /// <summary>
        /// emvEvent and processingEMV open injectEMVCommand's window; resetStatus clears them with
        /// the other event flags.
        /// </summary>
        public bool emvEvent;
        public bool ctlsEvent;
        public bool pinpadEvent;
        public bool creditdebitEvent;
        public bool cardSwiped;
        public bool cameraEvent;
        public bool getEvent;
        public bool processingEMV;
        public bool rkiUpdate;
        public bool firmwareUpdate;
        public bool manual;
        public bool timeoutValid;
        public bool _waitForSecondResponse;
        public bool _lastTransCancelled;
        public byte fwResponseCode;
        public string firmwareVersion;
        /// <summary>
        /// The timers invoke pinTimeoutCallback and msrTimeoutCallback with this connection's IP;
        /// clearAllCallbacks resets all nine callbacks.
        /// </summary>
        public SwipeCallback pinInputCallback;
        public SwipeCallback pinSwipeCallback;
        public FailureCallback pinFailureCallback;
        public TimeoutCallback pinTimeoutCallback;
        public CancelPromptCallback pinCancelPromptCallback;
        public MSRCallBack msrCallback;
        public MSRTimeoutCallBack msrTimeoutCallback;
        public MSRDecodeErrorCallBack msrDecodeErrorCallback;
        public CancelPromptCallback msrCancelPromptCallback;
    }
}
