using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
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
            MessageCallBackDelegate callback = find(callbacks, ip);
            if (callback != null)
            {
                byte[] copy = (byte[])data?.Clone();
                post(() => callback(state, copy, cardData, arg4AlwaysNull, rc, ip));
            }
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
            if (callback != null)
            {
                byte[] copy = (byte[])dataAlwaysNull?.Clone();
                post(() => callback(copy, rc, ip));
            }
        }
        public static void logXML(string xml) { throw new NotImplementedException(); }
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

        /// <summary>The callback a firmware update started by the program reports to.</summary>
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
        public RETURN_CODE config_getSerialNumber(ref string sNumber, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_sendDataCommand_ext(string command, bool calcLRC_or_NGA, ref byte[] response, int timeout, bool noResponse, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE emv_authenticateTransaction(byte[] updatedTLV) { throw new NotImplementedException(); }
        public RETURN_CODE emv_completeTransaction(bool commError, byte[] authCode, byte[] iad, byte[] tlvScripts, byte[] tlv) { throw new NotImplementedException(); }
        public RETURN_CODE emv_retrieveTransactionResult(byte[] tags, ref IDTTransactionData tlv) { throw new NotImplementedException(); }
        public RETURN_CODE emv_callbackResponseMSR(byte[] MSR) { throw new NotImplementedException(); }
        public RETURN_CODE device_pingDevice() { throw new NotImplementedException(); }
        public RETURN_CODE device_controlLED_ICC(int mode, int interval) { throw new NotImplementedException(); }
        public RETURN_CODE device_listenForCardRemoval() { throw new NotImplementedException(); }
        public RETURN_CODE emv_cancelTransaction() { throw new NotImplementedException(); }
        public RETURN_CODE msr_cancelMSRSwipe(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_sendDataCommand(string command, bool calcLRC, ref byte[] response) { throw new NotImplementedException(); }
        public RETURN_CODE device_getFirmwareVersion(ref string version, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_cancelTransaction() { throw new NotImplementedException(); }
        public RETURN_CODE pin_promptForInput(int messageID, short timeout, string ip, SwipeCallback inputCallback, SwipeCallback swipeCallback, FailureCallback failureCallback, TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback) { throw new NotImplementedException(); }
        public RETURN_CODE pin_getFunctionKey(int timeout, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_getProductType(ref byte[] type) { throw new NotImplementedException(); }
        public RETURN_CODE device_getProcessorType(ref byte[] type) { throw new NotImplementedException(); }
        public RETURN_CODE device_getHardwareInfor(ref string ascii) { throw new NotImplementedException(); }
        public RETURN_CODE device_getUIDofMCU(ref string uid) { throw new NotImplementedException(); }
        public RETURN_CODE device_getModuleVer(ref string moduleVer) { throw new NotImplementedException(); }
        public RETURN_CODE device_getUsbBootLoader(ref string ver) { throw new NotImplementedException(); }
        public RETURN_CODE device_getDrlReaderRiskPara(byte index, ref byte[] outData) { throw new NotImplementedException(); }
        public RETURN_CODE device_getMsrSecurePar(bool flag1, bool flag2, bool flag3, bool flag4, ref byte[] outData) { throw new NotImplementedException(); }
        public RETURN_CODE device_terminalInfo(ref byte[] data) { throw new NotImplementedException(); }
        public RETURN_CODE device_getBatteryVoltage(ref string voltage) { throw new NotImplementedException(); }
        public RETURN_CODE checkSDKStatus(string IP) { throw new NotImplementedException(); }
        public RETURN_CODE device_updateFirmwareIP(string fileName, int type, FirmwareUpdateCallback callback, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_addImage(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, string filename, ref lcdItem returnItem, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE config_getSwipeandDone(ref byte swipeVal, ref byte doneVal, ref byte delay) { throw new NotImplementedException(); }
        public RETURN_CODE ip_monitorSocketConnectionStatus(bool enable, bool flag, int interval, int value) { throw new NotImplementedException(); }
        public RETURN_CODE ip_autoConnectToSocket() { throw new NotImplementedException(); }
        public bool ip_connectToSocket(string ipAddress, bool useSSL, int value, IDT_DEVICE_Types deviceType, DEVICE_PROTOCOL_Types protocol) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_clearAllLines() { throw new NotImplementedException(); }
        public RETURN_CODE device_updateDeviceFirmware(byte[] firmware, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_addEthernet(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, ref lcdItem returnItem, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_setTransArmorEncryption(byte[] cert) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_destroyScreen(string screenName, string ip) { throw new NotImplementedException(); }
    }
}
