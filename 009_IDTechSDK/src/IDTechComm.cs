using System;

namespace IDTechSDK
{
    public partial class IDTechComm
    {
        public static RETURN_CODE sendCommand(byte[] command, ref byte[] response, bool waitForResponse = false, int timeout = 0, string ip = "") { throw new NotImplementedException(); }
        public static RETURN_CODE sendCommand(byte[] command, ref byte[] response, bool waitForResponse, string ip) { throw new NotImplementedException(); }
        public static RETURN_CODE sendCommandKIII(byte[] command, ref byte[] response, bool waitForResponse, int timeout) { throw new NotImplementedException(); }
        public static RETURN_CODE readAdditionalData(ref byte[] buffer, int timeout) { throw new NotImplementedException(); }
        public static IDTechComm currentComm(string ip = "") { throw new NotImplementedException(); }
        public static void waitForAdditionalData(bool wait, string ip = "") { throw new NotImplementedException(); }
        public static void cancelWaitForAdditionalData(string ip = "") { throw new NotImplementedException(); }
        public static void cancelWaitForAdditionalDataKIII() { throw new NotImplementedException(); }
        public static void setListenTimeout(int milliseconds, string ip = "") { throw new NotImplementedException(); }
        public static void setFastEMV(bool isFastEMV, string ip = "") { throw new NotImplementedException(); }
        public static void possibleResponse(string ip = "") { throw new NotImplementedException(); }
        public static void transactionCancel(string ip) { throw new NotImplementedException(); }
        public static void noResponse(string ip) { throw new NotImplementedException(); }
        public static void forceResetUSBBus() { throw new NotImplementedException(); }
        public static void forceResetUSBBusKIII() { throw new NotImplementedException(); }
        public static void checkForConnect() { throw new NotImplementedException(); }
        public static void checkForDisconect() { throw new NotImplementedException(); }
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

        public RETURN_CODE executeCommand(byte[] command, ref byte[] response, bool waitForResponse, int timeout = 0) { throw new NotImplementedException(); }
        public IDT_DEVICE_Types getDeviceType() { throw new NotImplementedException(); }
        public string IP;
        public IDTech_parse parse;
        public bool parseData(byte[] data) { throw new NotImplementedException(); }
        public bool parserEMVCallback(byte[] data) { throw new NotImplementedException(); }
        public bool injectEMVCommand(byte[] command) { throw new NotImplementedException(); }
        public uint usb_com_Write(byte[] data) { throw new NotImplementedException(); }
        public void usb_Write(byte[] data) { throw new NotImplementedException(); }
        public bool pauseEMVListen() { throw new NotImplementedException(); }
        public void resumeEMVListen() { throw new NotImplementedException(); }
        public void writeARResponsePacket() { throw new NotImplementedException(); }
        public void resetStatus() { throw new NotImplementedException(); }
        public void resetUSB() { throw new NotImplementedException(); }
        public void clearAllCallbacks() { throw new NotImplementedException(); }
        public void startPINTimeout(int timeout) { throw new NotImplementedException(); }
        public void startSwipeTimeout(ushort timeout) { throw new NotImplementedException(); }
        public void _setListenTimeout(int milliseconds) { throw new NotImplementedException(); }
        public void c_waitForAdditionalData(bool wait) { throw new NotImplementedException(); }
        public void c_cancelWaitForAdditionalData() { throw new NotImplementedException(); }
        public void addButtonToDict(string key, buttonCallback callback) { throw new NotImplementedException(); }
        public void removeButtonFromDict(string key) { throw new NotImplementedException(); }
        public void removeTenKeyFromDict(string screenName) { throw new NotImplementedException(); }
        public int isAlternate;
        public bool isFastEMV;
        public bool isSMFallback;
        public bool enablePassthrough;
        public bool burstMode;
        public bool autoPoll;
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
