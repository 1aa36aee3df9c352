using System;
using System.Collections.Generic;

namespace IDTechSDK
{
    public partial class IDT_Device
    {
        public static IDT_Device SharedController;
        public static IDT_Device sharedController;
        public static IDT_DEVICE_Types getDeviceType() { throw new NotImplementedException(); }
        public static DEVICE_INTERFACE_Types getConnectionType() { throw new NotImplementedException(); }
        public static DEVICE_PROTOCOL_Types getProtocolType() { throw new NotImplementedException(); }
        public static void setDeviceType(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, DEVICE_PROTOCOL_Types protocol, string ip) { throw new NotImplementedException(); }
        public static IDT_DEVICE_Types _deviceType;
        public static DEVICE_INTERFACE_Types _connectionType;
        public static DEVICE_PROTOCOL_Types _protocolType;
        public static string _ip;
        public static int _timeout;
        public static class connectionType { public static readonly DEVICE_INTERFACE_Types COM = DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL; }
        public static bool singleClassInstance;
        public static int getSerialPort() { throw new NotImplementedException(); }
        public static bool useSerialPort(IDT_DEVICE_Types deviceType, DEVICE_PROTOCOL_Types protocol, int portNumber, int baud) { throw new NotImplementedException(); }
        public static int getBaudChoice() { throw new NotImplementedException(); }
        public static int getRecvTimeout() { throw new NotImplementedException(); }
        public static int getPinCanclelPurgeTime() { throw new NotImplementedException(); }
        public static readonly int BAUD_RATE_9600 = 9600;
        public static readonly int BAUD_RATE_14400 = 14400;
        public static readonly int BAUD_RATE_19200 = 19200;
        public static readonly int BAUD_RATE_28800 = 28800;
        public static readonly int BAUD_RATE_38400 = 38400;
        public static readonly int BAUD_RATE_57600 = 57600;
        public static readonly int BAUD_RATE_115200 = 115200;
        public static readonly int BAUD_RATE_230400 = 230400;
        public static List<string> ip_getSocketList() { throw new NotImplementedException(); }
        public static void ip_closeSocket(string ip, IDT_DEVICE_Types deviceType, DEVICE_PROTOCOL_Types protocol) { throw new NotImplementedException(); }
        public static void startUSBMonitoring() { throw new NotImplementedException(); }
        public static void stopUSBMonitoring() { throw new NotImplementedException(); }
        public static void setCallbackIP(MessageCallBackDelegate callback, string ip) { throw new NotImplementedException(); }
        public static void setLongPressCallback(LongPressCallbackDelegate callback, string ip) { throw new NotImplementedException(); }
        public static void sendCallback(DeviceState state, byte[] data, IDTTransactionData cardData, object arg4AlwaysNull, RETURN_CODE rc, string ip) { throw new NotImplementedException(); }
        public static void sendDataSentCallback(IDT_DEVICE_Types deviceType, byte[] data, string ip) { throw new NotImplementedException(); }
        public static void sendFirmwareUpdateCallback(IDT_DEVICE_Types deviceType, byte[] dataAlwaysNull, RETURN_CODE rc, string ip) { throw new NotImplementedException(); }
        /// <summary>
        /// Shows a key-injection stage's result: the text goes to the registered callback as a message.
        /// </summary>
        public static void logXML(string xml)
        {
            sendCallback(DeviceState.Message, System.Text.Encoding.ASCII.GetBytes(xml), null, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, "");
        }
        public static void resetSDKStatus(string ip) { throw new NotImplementedException(); }
        public static void cancelSP() { throw new NotImplementedException(); }
        public static void cancelKIII() { throw new NotImplementedException(); }
        public static bool IsEligible(byte[] data) { throw new NotImplementedException(); }
        public static void processSpectrumGUID(byte[] data, ref SpectrumInfo info) { throw new NotImplementedException(); }
        public static string L100_UID;
        public static void emv_autoAuthenticate(bool enable, byte[] tags) { throw new NotImplementedException(); }
        public static void emv_allowFallback(bool allow) { throw new NotImplementedException(); }
        public static void emv_forceOnline(bool force) { throw new NotImplementedException(); }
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
        public static bool setsoftwareControlMSRLED(bool enable, string ip) { throw new NotImplementedException(); }
        public static bool setsoftwareControlBeeper(bool enable, string ip) { throw new NotImplementedException(); }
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
