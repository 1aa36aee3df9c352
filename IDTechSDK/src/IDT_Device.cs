using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;

namespace IDTechSDK
{
    public partial class IDT_Device
    {
        public static IDT_Device SharedController = new IDT_Device();
        public static IDT_Device sharedController = SharedController;
        public static IDT_DEVICE_Types getDeviceType()
        {
            return _deviceType;
        }
        public static DEVICE_INTERFACE_Types getConnectionType()
        {
            return _connectionType;
        }
        public static DEVICE_PROTOCOL_Types getProtocolType()
        {
            return _protocolType;
        }
        /// <summary>Makes the reader of that type, connection and address the current device.</summary>
        public static void setDeviceType(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, DEVICE_PROTOCOL_Types protocol, string ip)
        {
            _deviceType = deviceType;
            _connectionType = connectionType;
            _protocolType = protocol;
            _ip = ip;
        }
        public static IDT_DEVICE_Types _deviceType;
        public static DEVICE_INTERFACE_Types _connectionType;
        public static DEVICE_PROTOCOL_Types _protocolType;
        public static string _ip;
        public static int _timeout;
        public static class connectionType { public static readonly DEVICE_INTERFACE_Types COM = DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL; }
        public static bool singleClassInstance;
        public static int getSerialPort()
        {
            return serialPort;
        }
        /// <summary>
        /// Opens serial port portNumber (COM&lt;n&gt; on Windows, /dev/ttyS&lt;n&gt; elsewhere) at baud and
        /// makes its reader the current device; false when the port cannot be opened.
        /// </summary>
        public static bool useSerialPort(IDT_DEVICE_Types deviceType, DEVICE_PROTOCOL_Types protocol, int portNumber, int baud)
        {
            string name = (Environment.OSVersion.Platform == PlatformID.Win32NT ? "COM" : "/dev/ttyS") + portNumber;
            Profile.closeDevice(deviceType, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL, name);
            serialPort = portNumber;
            baudChoice = baud;
            serialDeviceType = deviceType;
            serialProtocol = protocol;
            IDTechComm comm = IDTechComm.openSerial(name, baud, deviceType);
            if (comm == null)
            {
                return false;
            }
            Profile.register(comm, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL);
            setDeviceType(deviceType, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL, protocol, name);
            return true;
        }
        /// <summary>Opens the serial port last given to useSerialPort again when it is not open.</summary>
        internal static void reopenSerialPort()
        {
            if (serialPort > 0 && Profile.getComm(serialDeviceType, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL) == null)
            {
                useSerialPort(serialDeviceType, serialProtocol, serialPort, baudChoice);
            }
        }
        /// <summary>The baud rate given to useSerialPort, 0 before a serial port is used.</summary>
        public static int getBaudChoice()
        {
            return baudChoice;
        }
        public static int getRecvTimeout()
        {
            return Profile._profile.commTimeout;
        }
        /// <summary>How long the reader takes to purge its input after a PIN entry is cancelled, in ms.</summary>
        public static int getPinCanclelPurgeTime()
        {
            return pinCancelPurgeTime;
        }
        public static readonly int BAUD_RATE_4800 = 4800;
        public static readonly int BAUD_RATE_9600 = 9600;
        public static readonly int BAUD_RATE_14400 = 14400;
        public static readonly int BAUD_RATE_19200 = 19200;
        public static readonly int BAUD_RATE_28800 = 28800;
        public static readonly int BAUD_RATE_38400 = 38400;
        public static readonly int BAUD_RATE_57600 = 57600;
        public static readonly int BAUD_RATE_115200 = 115200;
        public static readonly int BAUD_RATE_230400 = 230400;
        public static List<string> ip_getSocketList()
        {
            return Profile.ip_getSocketList();
        }
        public static void ip_closeSocket(string ip, IDT_DEVICE_Types deviceType, DEVICE_PROTOCOL_Types protocol)
        {
            Profile.closeDevice(deviceType, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP, ip);
        }
        /// <summary>
        /// Looks for USB readers every second: HID nodes that appear are opened as the NEO II on USB,
        /// those that go are closed, each told through sendCallback (Message, POWER_ON / POWER_OFF).
        /// </summary>
        public static void startUSBMonitoring()
        {
            lock (callbacks)
            {
                if (usbMonitor == null)
                {
                    usbMonitor = new Timer(_ => Profile.scanUSB(), null, 0, 1000);
                }
            }
        }
        public static void stopUSBMonitoring()
        {
            lock (callbacks)
            {
                usbMonitor?.Dispose();
                usbMonitor = null;
            }
        }
        /// <summary>Sets the delegate that receives the events of the reader at ip ("" for all readers).</summary>
        public static void setCallbackIP(MessageCallBackDelegate callback, string ip)
        {
            lock (callbacks)
            {
                callbacks[ip ?? ""] = callback;
            }
        }
        public static void setLongPressCallback(LongPressCallbackDelegate callback, string ip)
        {
            lock (callbacks)
            {
                longPressCallbacks[ip ?? ""] = callback;
            }
        }
        /// <summary>
        /// Hands an event to the delegate set for ip (else the one set for ""), in order, on the
        /// library's callback thread; data is copied first, as the parser clears its buffers.
        /// </summary>
        public static void sendCallback(DeviceState state, byte[] data, IDTTransactionData cardData, object arg4AlwaysNull, RETURN_CODE rc, string ip)
        {
            if (state == DeviceState.TransactionData && cardData != null && promptAnswered(cardData, ip))
            {
                return;
            }
            MessageCallBackDelegate callback = find(callbacks, ip);
            if (callback != null)
            {
                byte[] copy = (byte[])data?.Clone();
                post(() => callback(state, copy, cardData, arg4AlwaysNull, rc, ip));
            }
        }
        /// <summary>
        /// Card data that answers a swipe (track data) or key prompt (PIN_ENTRY) started with a
        /// callback goes to that callback of the connection of ip, once; false when there is none.
        /// </summary>
        private static bool promptAnswered(IDTTransactionData cardData, string ip)
        {
            IDTechComm comm = IDTechComm.currentComm(ip);
            if (comm == null)
            {
                return false;
            }
            MSRCallBack swiped = comm.msrCallback;
            SwipeCallback keyed = comm.pinInputCallback;
            if ((cardData.Event == EVENT_TRANSACTION_DATA_Types.MSR_DATA || cardData.msr_rawData != null) && swiped != null)
            {
                comm.msrCallback = null;
                post(() => swiped(cardData, ip));
                return true;
            }
            if (cardData.Event == EVENT_TRANSACTION_DATA_Types.PIN_ENTRY && keyed != null)
            {
                comm.pinInputCallback = null;
                post(() => keyed(ip, cardData));
                return true;
            }
            return false;
        }
        internal static void sendLongPressCallback(IDT_DEVICE_Types sender, ushort screenID, byte area, string ip)
        {
            LongPressCallbackDelegate callback = find(longPressCallbacks, ip);
            if (callback != null)
            {
                post(() => callback(sender, screenID, area, ip));
            }
        }
        /// <summary>Tells the program what was sent to the reader in answer to an EMV callback.</summary>
        public static void sendDataSentCallback(IDT_DEVICE_Types deviceType, byte[] data, string ip)
        {
            sendCallback(DeviceState.EMV_RESPONSE, data, null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, ip);
        }
        public static void sendFirmwareUpdateCallback(IDT_DEVICE_Types deviceType, byte[] dataAlwaysNull, RETURN_CODE rc, string ip)
        {
            FirmwareUpdateCallback callback = firmwareUpdateCallback;
            if (callback == null)
            {
                sendCallback(DeviceState.Message, dataAlwaysNull, null, null, rc, ip);
                return;
            }
            byte[] copy = (byte[])dataAlwaysNull?.Clone();
            post(() => callback(copy, rc, ip));
        }
        /// <summary>
        /// Shows a key-injection stage's result: the text goes to the registered callback as a message.
        /// </summary>
        public static void logXML(string xml)
        {
            sendCallback(DeviceState.Message, System.Text.Encoding.ASCII.GetBytes(xml), null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, "");
        }
        /// <summary>Ends the event in progress on the reader at ip: its flags go down.</summary>
        public static void resetSDKStatus(string ip)
        {
            IDTechComm.currentComm(ip)?.resetStatus();
            sigEvent = false;
        }
        /// <summary>Stops waiting for the SmartPad behind a Kiosk V.</summary>
        public static void cancelSP()
        {
            IDTechComm comm = Profile.getComm(IDT_DEVICE_Types.IDT_DEVICE_SMARTPAD_III, _connectionType) ?? IDTechComm.currentComm();
            comm?.c_cancelWaitForAdditionalData();
            comm?.resetStatus();
        }
        /// <summary>Stops waiting for the Kiosk III.</summary>
        public static void cancelKIII()
        {
            Profile.KioskIIIComm?.c_cancelWaitForAdditionalData();
            Profile.KioskIIIComm?.resetStatus();
        }
        /// <summary>False when the reader answered the eligibility check with its not-eligible byte 0x83.</summary>
        public static bool IsEligible(byte[] data)
        {
            return data == null || data.Length == 0 || data[0] != 0x83;
        }
        /// <summary>Takes the GUID text of a Spectrum reply (from byte 10 up to its NUL).</summary>
        public static void processSpectrumGUID(byte[] data, ref SpectrumInfo info)
        {
            if (info == null)
            {
                info = new SpectrumInfo();
            }
            if (data == null || data.Length <= 10)
            {
                return;
            }
            int end = Array.IndexOf(data, (byte)0, 10);
            info.GUID = Encoding.ASCII.GetString(data, 10, (end < 0 ? data.Length : end) - 10);
        }
        public static string L100_UID;
        public static void emv_autoAuthenticate(bool enable, byte[] tags)
        {
            _autoAuthenticate = enable;
            _autoAuthenticateTags = tags;
        }
        public static void emv_allowFallback(bool allow)
        {
            _allowFallback = allow;
        }
        public static void emv_forceOnline(bool force)
        {
            _forceOnline = force;
        }
        public static bool _autoAuthenticate;
        public static byte[] _autoAuthenticateTags;
        public static bool _allowFallback;
        public static bool __fallbackEMV;
        public static bool _forceOnline;
        public static bool _bypassCompletion;
        public static bool _cancelEMV;
        public static DateTime lastCancel;
        public static bool allowEncrypt;
        public static bool clearArrays;
        public static bool isMSREncryptionEnabled;
        public static bool isCheckDataKeyExist;
        public static bool sigEvent;
        public static bool bypassCheck;
        public static int _ledStatus;
        public static bool softwareControlICCLED;
        /// <summary>Records whether the MSR LED of the reader at ip is driven by the library; false with no reader.</summary>
        public static bool setsoftwareControlMSRLED(bool enable, string ip)
        {
            softwareControlMSRLED = enable;
            return IDTechComm.currentComm(ip) != null;
        }
        /// <summary>Records whether the beeper of the reader at ip is driven by the library; false with no reader.</summary>
        public static bool setsoftwareControlBeeper(bool enable, string ip)
        {
            softwareControlBeeper = enable;
            return IDTechComm.currentComm(ip) != null;
        }

        /// <summary>
        /// The callback a firmware update started by the program reports to; without one the
        /// progress goes to the setCallbackIP delegate as a Message.
        /// </summary>
        internal static FirmwareUpdateCallback firmwareUpdateCallback;
        private static bool softwareControlMSRLED;
        private static bool softwareControlBeeper;
        private static int serialPort;
        private static int baudChoice;
        private static IDT_DEVICE_Types serialDeviceType;
        private static DEVICE_PROTOCOL_Types serialProtocol;
        private static int pinCancelPurgeTime = 200;
        private static Timer usbMonitor;
        private static readonly Dictionary<string, MessageCallBackDelegate> callbacks = new Dictionary<string, MessageCallBackDelegate>();
        private static readonly Dictionary<string, LongPressCallbackDelegate> longPressCallbacks = new Dictionary<string, LongPressCallbackDelegate>();
        private static readonly BlockingCollection<Action> callbackQueue = startCallbackThread();

        private static T find<T>(Dictionary<string, T> table, string ip) where T : class
        {
            lock (callbacks)
            {
                T callback;
                if (ip != null && table.TryGetValue(ip, out callback))
                {
                    return callback;
                }
                return table.TryGetValue("", out callback) ? callback : null;
            }
        }

        private static void post(Action call)
        {
            callbackQueue.Add(call);
        }

        private static BlockingCollection<Action> startCallbackThread()
        {
            BlockingCollection<Action> queue = new BlockingCollection<Action>();
            Thread thread = new Thread(() =>
            {
                foreach (Action call in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        call();
                    }
                    catch (Exception)
                    {
                    }
                }
            });
            thread.IsBackground = true;
            thread.Start();
            return queue;
        }
    }

    public partial class IDT_Device
    {
        private const int FIRMWARE_BLOCK_SIZE = 1024;

        /// <summary>
        /// The NEO II family (NEO2_* device commands) against every other reader (L100_* ones).
        /// </summary>
        private static bool isNEO2Family()
        {
            return Profile.isNEO2(getDeviceType());
        }

        /// <summary>
        /// Sends one of the facades' own commands (Commands.DEVICE_INFO and on) and waits for the
        /// reply, whose data is [status, code, payload...]. A non-zero status gives the reader's
        /// error code; on success payload holds the bytes after the two.
        /// </summary>
        internal static RETURN_CODE facadeCommand(byte command, byte subCommand, byte[] data, ref byte[] payload, string ip = "", int timeout = 0)
        {
            byte[] response = null;
            RETURN_CODE rc = IDTechComm.sendCommand(Common.grsiP2Command(command, subCommand, data), ref response, true, timeout, ip);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            if (response == null || response.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }
            if (response[0] != 0)
            {
                return Common.getIDGError(response[0], response[1]);
            }
            payload = new byte[response.Length - 2];
            Array.Copy(response, 2, payload, 0, payload.Length);
            return rc;
        }

        /// <summary>
        /// Sends a command that starts a swipe or prompt on the reader at ip: the connection's
        /// earlier callbacks go, install sets this one's (null: none) and keyEntry tells the
        /// parser that the reader's answer is key entry. A refused command leaves neither behind.
        /// </summary>
        internal static RETURN_CODE promptCommand(byte command, byte subCommand, byte[] data, string ip, bool keyEntry, Action<IDTechComm> install)
        {
            IDTechComm comm = IDTechComm.currentComm(ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NO_COM_PORT;
            }
            endPrompt(comm);
            install?.Invoke(comm);
            comm.pinpadEvent = keyEntry;
            byte[] payload = null;
            RETURN_CODE rc = facadeCommand(command, subCommand, data, ref payload, ip);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                endPrompt(comm);
            }
            return rc;
        }

        /// <summary>Removes what a swipe or prompt left on the connection: its callbacks and the key entry flag.</summary>
        private static void endPrompt(IDTechComm comm)
        {
            comm.clearAllCallbacks();
            comm.pinpadEvent = false;
        }

        /// <summary>Whether a swipe or prompt can wait timeout seconds (PIN_TIMEOUT_MIN..PIN_TIMEOUT_MAX).</summary>
        internal static bool isPromptTimeout(int timeout)
        {
            return timeout >= (int)PIN_CONSTANTS.PIN_TIMEOUT_MIN && timeout <= (int)PIN_CONSTANTS.PIN_TIMEOUT_MAX;
        }

        /// <summary>
        /// Sends a hex string as it is. The connection wraps it as IDTechComm.calcNextNGA or
        /// calcNextITP ask; a wrap asked for here with neither flag set is the ITP one (LRC).
        /// With noResponse the command is only sent.
        /// </summary>
        internal static RETURN_CODE sendDataCommand(string command, bool wrap, ref byte[] response, int timeout, bool noResponse, string ip)
        {
            if (command == null || command.Replace(" ", "").Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (wrap && !IDTechComm.calcNextNGA)
            {
                IDTechComm.calcNextITP = true;
            }
            return IDTechComm.sendCommand(Common.getByteArray(command.Replace(" ", "")), ref response, !noResponse, noResponse ? Common.PARSE_OPTIONS.RESPONSE_NO_WAIT : timeout, ip);
        }

        /// <summary>
        /// Sends the firmware in blocks on a worker and reports each stage through callback:
        /// DEVICE_TIMEOUT entering the boot loader, DEVICE_SET_MAX_PAYLOAD_FAIL starting,
        /// DEVICE_ERROR_DEVICE_MSG_STATUS with block and count (two big-endian 16-bit values) after
        /// each block, DEVICE_BUSY applying, then DEVICE_SUCCESS or the error that ended it.
        /// </summary>
        private static void updateFirmware(byte[] firmware, byte type, FirmwareUpdateCallback callback, string ip)
        {
            if (ip != null && ip.Length == 0)
            {
                ip = _ip;
            }
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate
            {
                IDTechComm comm = IDTechComm.currentComm(ip);
                if (comm != null)
                {
                    comm.firmwareUpdate = true;
                }
                int blocks = (firmware.Length + FIRMWARE_BLOCK_SIZE - 1) / FIRMWARE_BLOCK_SIZE;
                byte[] payload = null;
                callback(null, RETURN_CODE.DEVICE_TIMEOUT, ip);
                RETURN_CODE rc = facadeCommand(Commands.FIRMWARE_UPDATE, 0x01, new byte[] { type, (byte)(blocks >> 8), (byte)blocks }, ref payload, ip);
                if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                {
                    callback(null, RETURN_CODE.DEVICE_SET_MAX_PAYLOAD_FAIL, ip);
                }
                for (int i = 0; rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS && i < blocks; i++)
                {
                    int length = Math.Min(FIRMWARE_BLOCK_SIZE, firmware.Length - i * FIRMWARE_BLOCK_SIZE);
                    byte[] block = new byte[2 + length];
                    block[0] = (byte)(i >> 8);
                    block[1] = (byte)i;
                    Array.Copy(firmware, i * FIRMWARE_BLOCK_SIZE, block, 2, length);
                    rc = facadeCommand(Commands.FIRMWARE_UPDATE, 0x02, block, ref payload, ip);
                    if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                    {
                        callback(new byte[] { (byte)((i + 1) >> 8), (byte)(i + 1), (byte)(blocks >> 8), (byte)blocks }, RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS, ip);
                    }
                }
                if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                {
                    callback(null, RETURN_CODE.DEVICE_BUSY, ip);
                    rc = facadeCommand(Commands.FIRMWARE_UPDATE, 0x03, null, ref payload, ip);
                }
                if (comm != null)
                {
                    comm.firmwareUpdate = false;
                }
                callback(null, rc, ip);
            };
            worker.RunWorkerAsync();
        }

        public RETURN_CODE config_getSerialNumber(ref string sNumber, string ip)
        {
            if (isNEO2Family())
            {
                return NEO2_config.IDTech_config.config_getSerialNumber(ref sNumber, ip);
            }
            return L100_config.IDTech_config.config_getSerialNumber(ref sNumber, ip);
        }

        public RETURN_CODE device_sendDataCommand_ext(string command, bool calcLRC_or_NGA, ref byte[] response, int timeout, bool noResponse, string ip)
        {
            return sendDataCommand(command, calcLRC_or_NGA, ref response, timeout, noResponse, ip);
        }

        public RETURN_CODE emv_authenticateTransaction(byte[] updatedTLV)
        {
            if (isNEO2Family())
            {
                return NEO2_emv.IDTech_emv.emv_authenticateTransaction(updatedTLV);
            }
            return L100_emv.IDTech_emv.emv_authenticateTransaction(updatedTLV);
        }

        public RETURN_CODE emv_completeTransaction(bool commError, byte[] authCode, byte[] iad, byte[] tlvScripts, byte[] tlv)
        {
            if (isNEO2Family())
            {
                return NEO2_emv.IDTech_emv.emv_completeTransaction(commError, authCode, iad, tlvScripts, tlv);
            }
            return L100_emv.IDTech_emv.emv_completeTransaction(commError, authCode, iad, tlvScripts, tlv);
        }

        /// <summary>
        /// On the NEO II: the tags of the last transaction that tags names (all of them when tags
        /// is null), split into tlv's unencrypted, masked and encrypted tags.
        /// </summary>
        public RETURN_CODE emv_retrieveTransactionResult(byte[] tags, ref IDTTransactionData tlv)
        {
            if (!isNEO2Family())
            {
                return L100_emv.IDTech_emv.emv_retrieveTransactionResult(tags, ref tlv);
            }
            if (tags != null && tags.Length == 0)
            {
                return RETURN_CODE.EMV_RESULT_TAGS_IS_EMPTY;
            }
            byte[] payload = null;
            RETURN_CODE rc = facadeCommand(Commands.DEVICE_TRANSACTION, 0x01, tags, ref payload);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                Common.processTLVStream(payload, ref tlv, true);
            }
            return rc;
        }

        public RETURN_CODE emv_callbackResponseMSR(byte[] MSR)
        {
            if (isNEO2Family())
            {
                return NEO2_emv.IDTech_emv.emv_callbackResponseMSR(MSR);
            }
            return L100_emv.IDTech_emv.emv_callbackResponseMSR(MSR);
        }

        public RETURN_CODE device_pingDevice()
        {
            byte[] payload = null;
            return facadeCommand(Commands.DEVICE_INFO, 0x01, null, ref payload);
        }

        /// <summary>
        /// Sets the ICC LED: mode as the parser passes it (0x00 off, 0x02 blinking) and the blink
        /// interval in milliseconds, sent big-endian.
        /// </summary>
        public RETURN_CODE device_controlLED_ICC(int mode, int interval)
        {
            byte[] payload = null;
            return facadeCommand(Commands.DEVICE_CONTROL, 0x01, new byte[] { (byte)mode, (byte)(interval >> 8), (byte)interval }, ref payload);
        }

        /// <summary>
        /// Returns once the reader reports the card removed, or with the error that ended the wait.
        /// </summary>
        public RETURN_CODE device_listenForCardRemoval()
        {
            byte[] payload = null;
            return facadeCommand(Commands.DEVICE_CONTROL, 0x02, null, ref payload);
        }

        public RETURN_CODE emv_cancelTransaction()
        {
            if (isNEO2Family())
            {
                return NEO2_emv.IDTech_emv.emv_cancelTransaction();
            }
            return L100_emv.IDTech_emv.emv_cancelTransaction();
        }

        /// <summary>
        /// On the NEO II: ends the swipe or prompt in progress. Its callbacks go before the reader
        /// is told, so card data still on its way reaches the message callback instead.
        /// </summary>
        public RETURN_CODE msr_cancelMSRSwipe(string ip)
        {
            if (!isNEO2Family())
            {
                return L100_msr.IDTech_msr.msr_cancelMSRSwipe(ip);
            }
            IDTechComm comm = IDTechComm.currentComm(ip);
            if (comm != null)
            {
                endPrompt(comm);
            }
            byte[] payload = null;
            return facadeCommand(Commands.DEVICE_CARD_ENTRY, 0x01, null, ref payload, ip);
        }

        public RETURN_CODE device_sendDataCommand(string command, bool calcLRC, ref byte[] response)
        {
            return sendDataCommand(command, calcLRC, ref response, 0, false, "");
        }

        public RETURN_CODE device_getFirmwareVersion(ref string version, string ip)
        {
            if (!isNEO2Family())
            {
                return L100_device.IDTech_device.device_getVersion(0, ref version);
            }
            byte[] payload = null;
            RETURN_CODE rc = facadeCommand(Commands.DEVICE_INFO, 0x02, null, ref payload, ip);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                version = Encoding.ASCII.GetString(payload);
            }
            return rc;
        }

        public RETURN_CODE device_cancelTransaction()
        {
            byte[] payload = null;
            RETURN_CODE rc = facadeCommand(Commands.DEVICE_CONTROL, 0x03, null, ref payload);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                IDTechComm.cancelWaitForAdditionalData("");
            }
            return rc;
        }

        /// <summary>
        /// On the NEO II: shows the reader's message messageID (1..255) and asks for keys within
        /// timeout seconds (1..255); the keys go to inputCallback, timeoutCallback is called when
        /// none come in time.
        /// </summary>
        public RETURN_CODE pin_promptForInput(int messageID, short timeout, string ip, SwipeCallback inputCallback, SwipeCallback swipeCallback, FailureCallback failureCallback, TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback)
        {
            if (!isNEO2Family())
            {
                return L100_pin.IDTech_pin.pin_promptForInput(messageID, timeout, ip, inputCallback, swipeCallback, failureCallback, timeoutCallback, cancelPromptCallback);
            }
            if (messageID < 1 || messageID > 255 || !isPromptTimeout(timeout))
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            return promptCommand(Commands.DEVICE_CARD_ENTRY, 0x02, new byte[] { (byte)messageID, (byte)timeout }, ip, true, delegate (IDTechComm comm)
            {
                comm.pinInputCallback = inputCallback;
                comm.pinSwipeCallback = swipeCallback;
                comm.pinFailureCallback = failureCallback;
                comm.pinTimeoutCallback = timeoutCallback;
                comm.pinCancelPromptCallback = cancelPromptCallback;
                comm.startPINTimeout(timeout);
            });
        }

        public RETURN_CODE pin_getFunctionKey(int timeout, string ip)
        {
            return L100_pin.IDTech_pin.pin_getFunctionKey(timeout, ip, null, null, null, null);
        }

        public RETURN_CODE device_getProductType(ref byte[] type)
        {
            return NEO2_device.IDTech_device.device_getProductType(ref type);
        }

        public RETURN_CODE device_getProcessorType(ref byte[] type)
        {
            return NEO2_device.IDTech_device.device_getProcessorType(ref type);
        }

        public RETURN_CODE device_getHardwareInfor(ref string ascii)
        {
            return NEO2_device.IDTech_device.device_getHardwareInfor(ref ascii);
        }

        public RETURN_CODE device_getUIDofMCU(ref string uid)
        {
            return NEO2_device.IDTech_device.device_getUIDofMCU(ref uid);
        }

        public RETURN_CODE device_getModuleVer(ref string moduleVer)
        {
            return NEO2_device.IDTech_device.device_getModuleVer(ref moduleVer);
        }

        public RETURN_CODE device_getUsbBootLoader(ref string ver)
        {
            byte[] payload = null;
            RETURN_CODE rc = facadeCommand(Commands.DEVICE_INFO, 0x05, null, ref payload);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                ver = Encoding.ASCII.GetString(payload);
            }
            return rc;
        }

        public RETURN_CODE device_getDrlReaderRiskPara(byte index, ref byte[] outData)
        {
            return facadeCommand(Commands.DEVICE_INFO, 0x06, new byte[] { index }, ref outData);
        }

        /// <summary>
        /// Asks for the MSR secure parameters the four flags select; flag1 is bit 0 of the one
        /// byte sent, flag4 bit 3.
        /// </summary>
        public RETURN_CODE device_getMsrSecurePar(bool flag1, bool flag2, bool flag3, bool flag4, ref byte[] outData)
        {
            byte flags = (byte)((flag1 ? 1 : 0) | (flag2 ? 2 : 0) | (flag3 ? 4 : 0) | (flag4 ? 8 : 0));
            return facadeCommand(Commands.DEVICE_INFO, 0x07, new byte[] { flags }, ref outData);
        }

        /// <summary>
        /// The terminal information as the reader's TLV data.
        /// </summary>
        public RETURN_CODE device_terminalInfo(ref byte[] data)
        {
            return facadeCommand(Commands.DEVICE_INFO, 0x03, null, ref data);
        }

        /// <summary>
        /// The battery voltage as a decimal string of the reader's big-endian 16-bit value, in
        /// hundredths of a volt (thousandths for idtech_neo2_115792), e.g. 0x019C gives "412".
        /// </summary>
        public RETURN_CODE device_getBatteryVoltage(ref string voltage)
        {
            byte[] payload = null;
            RETURN_CODE rc = facadeCommand(Commands.DEVICE_INFO, 0x04, null, ref payload);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            if (payload.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_PARSING_FAILURE;
            }
            voltage = ((payload[0] << 8) + payload[1]).ToString();
            return rc;
        }

        /// <summary>
        /// DEVICE_SUCCESS when the connection of IP is open and idle; DEVICE_BUSY while a firmware
        /// update, transaction or PIN entry is running on it.
        /// </summary>
        public RETURN_CODE checkSDKStatus(string IP)
        {
            IDTechComm comm = IDTechComm.currentComm(IP);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
            }
            if (comm.firmwareUpdate || comm.processingEMV || comm.emvEvent || comm.ctlsEvent || comm.pinpadEvent)
            {
                return RETURN_CODE.DEVICE_BUSY;
            }
            return RETURN_CODE.DEVICE_SUCCESS;
        }

        /// <summary>
        /// Reads the firmware file and starts its update (type 0 = K81, 1 = 1050RT); progress
        /// and result come through callback.
        /// </summary>
        public RETURN_CODE device_updateFirmwareIP(string fileName, int type, FirmwareUpdateCallback callback, string ip)
        {
            if (callback == null || type < 0 || type > 1 || !File.Exists(fileName))
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            byte[] firmware = File.ReadAllBytes(fileName);
            if (firmware.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            updateFirmware(firmware, (byte)type, callback, ip);
            return RETURN_CODE.DEVICE_SUCCESS;
        }

        public RETURN_CODE lcd_addImage(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, string filename, ref lcdItem returnItem, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_addImage(screenName, objectName, alignment, xCord, yCord, filename, ref returnItem, ip);
        }

        public RETURN_CODE config_getSwipeandDone(ref byte swipeVal, ref byte doneVal, ref byte delay)
        {
            if (isNEO2Family())
            {
                return NEO2_config.IDTech_config.config_getSwipeandDone(ref swipeVal, ref doneVal, ref delay);
            }
            return L100_config.IDTech_config.config_getSwipeandDone(ref swipeVal, ref doneVal, ref delay);
        }

        /// <summary>Starts or stops checking the IP readers every interval seconds.</summary>
        public RETURN_CODE ip_monitorSocketConnectionStatus(bool enable, bool flag, int interval, int value)
        {
            return Profile.monitorSockets(enable, interval);
        }

        /// <summary>Connects to every reader listed in NEO2_Devices.xml.</summary>
        public RETURN_CODE ip_autoConnectToSocket()
        {
            return Profile.autoConnect();
        }

        /// <summary>Connects to the reader at ipAddress and makes it the current device.</summary>
        public bool ip_connectToSocket(string ipAddress, bool useSSL, int value, IDT_DEVICE_Types deviceType, DEVICE_PROTOCOL_Types protocol)
        {
            return IDTechComm.connectSocket(ipAddress, useSSL, deviceType, protocol);
        }

        public RETURN_CODE lcd_clearAllLines()
        {
            if (isNEO2Family())
            {
                return NEO2_lcd.IDTech_lcd.lcd_clearAllLines();
            }
            return L100_lcd.IDTech_lcd.lcd_clearAllLines();
        }

        /// <summary>
        /// Starts the update of the current reader with firmware; progress and result go to
        /// sendFirmwareUpdateCallback.
        /// </summary>
        public RETURN_CODE device_updateDeviceFirmware(byte[] firmware, string ip)
        {
            if (firmware == null || firmware.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (!isNEO2Family())
            {
                return L100_device.IDTech_device.device_updateFirmware(firmware);
            }
            updateFirmware(firmware, 0, delegate (byte[] data, RETURN_CODE rc, string deviceIP)
            {
                sendFirmwareUpdateCallback(getDeviceType(), data, rc, deviceIP);
            }, ip);
            return RETURN_CODE.DEVICE_SUCCESS;
        }

        public RETURN_CODE lcd_addEthernet(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, ref lcdItem returnItem, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_addEthernet(screenName, objectName, alignment, xCord, yCord, ref returnItem, ip);
        }

        /// <summary>
        /// Sends the TransArmor certificate (the PEM text the form reads) to the reader.
        /// </summary>
        public RETURN_CODE device_setTransArmorEncryption(byte[] cert)
        {
            if (cert == null || cert.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            byte[] payload = null;
            return facadeCommand(Commands.DEVICE_CONTROL, 0x04, cert, ref payload);
        }

        public RETURN_CODE lcd_destroyScreen(string screenName, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_destroyScreen(screenName, ip);
        }
    }
}
