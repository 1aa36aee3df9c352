using System;
using System.Collections.Generic;

namespace IDTechSDK
{
    public partial class IDT_NEO2
    {
        public static IDT_NEO2 SharedController;
        public static RETURN_CODE device_wakeDevice(string macAddress, string ipAddress) { throw new NotImplementedException(); }
        public RETURN_CODE pin_sendBeep(string ipAddress) { throw new NotImplementedException(); }
        public RETURN_CODE pin_getPanEntry(bool csc, bool expDate, bool ADR, bool ZIP, bool mod10CK, ushort timeout, bool encPANOnly, string ip, SwipeCallback cb, TimeoutCallback tcb, CancelPromptCallback cbc) { throw new NotImplementedException(); }
        public RETURN_CODE pin_capturePin(int timeout, int type, string PAN, int minPIN, int maxPIN, string message, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE pin_promptForAmount(int timeout, int minLen, int maxLen, string message, byte[] signature, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE pin_cancelPINEntry(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_setMerchantRecord(int index, bool enabled, string merchantID, object arg4OnlyNull) { throw new NotImplementedException(); }
        public RETURN_CODE device_getMerchantRecord(int index, ref byte[] record) { throw new NotImplementedException(); }
        public RETURN_CODE emv_setTerminalMajorConfiguration(int configuration) { throw new NotImplementedException(); }
        /// <summary>
        /// Starts public-key remote key injection with the demo (isTest) or the production entry
        /// of the program's key-injection settings.
        /// </summary>
        public RETURN_CODE device_startRKI(bool isTest, string IP)
        {
            return NEO2_ws.IDTech_ws.ws_processRKI_TWS(rkiRecord(isTest, "PKI"), IP);
        }
        public RETURN_CODE lcd_startScreenSaver(string name, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_playAudio(string name, int type, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_stopAudio(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_startScanQR(ushort timeout, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_stopScanQR(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_startCameraCapture(ushort timeout, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_stopCameraCapture(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE ctls_nfcCommand(byte[] data2, ref byte[] output, string IP) { throw new NotImplementedException(); }
        /// <summary>
        /// Starts symmetric remote key injection: type 0 is Rev A demo, 1 Rev A production, 2 Rev B
        /// demo and 3 Rev B production.
        /// </summary>
        public RETURN_CODE device_SymmetricRKI(int type, string ip)
        {
            return NEO2_ws.IDTech_ws.ws_processRKI_TWS(rkiRecord(type % 2 == 0, type < 2 ? "RevA" : "RevB"), ip);
        }

        /// <summary>
        /// The key-injection record of the program's settings: appSettings "RKI.Demo.*" or
        /// "RKI.Production.*", the application profile named by the record type ("PKIProfile",
        /// "RevAProfile", "RevBProfile").
        /// </summary>
        private static twsRecord rkiRecord(bool isTest, string type)
        {
            System.Collections.Specialized.NameValueCollection settings = System.Configuration.ConfigurationManager.AppSettings;
            string entry = isTest ? "RKI.Demo." : "RKI.Production.";
            twsRecord record = new twsRecord();
            record.remoteKeyInjectionURL = settings[entry + "URL"];
            record.remoteKeyInjectionDiscoveryURL = settings[entry + "DiscoveryURL"];
            record.connectionTimeout = Convert.ToInt32(settings[entry + "ConnectionTimeout"]);
            record.useToken = Convert.ToBoolean(settings[entry + "UseToken"]);
            record.useCSS = Convert.ToBoolean(settings[entry + "UseCSS"]);
            record.token = settings[entry + "Token"];
            record.key = settings[entry + "Key"];
            record.application = settings[entry + "Application"];
            record.applicationProfile = settings[entry + type + "Profile"];
            record.kioskNumber = settings[entry + "KioskNumber"] ?? "";
            record.kioskLocation = settings[entry + "KioskLocation"] ?? "";
            return record;
        }
        public RETURN_CODE msr_setMSRTrack(int trackChoice, string IP) { throw new NotImplementedException(); }
        public RETURN_CODE ctls_activateTransaction(int timeout, byte[] tags, bool flag1, bool flag2) { throw new NotImplementedException(); }
        public RETURN_CODE device_listenForNotifications(bool enable, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_logRead(DeviceLogCallback callback, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_logClear(string IP) { throw new NotImplementedException(); }
        public RETURN_CODE device_logEnable(bool val, string IP) { throw new NotImplementedException(); }
        public RETURN_CODE device_getSelfCheckTime(ref byte hour, ref byte minute, string IP) { throw new NotImplementedException(); }
        public RETURN_CODE config_setMasking(byte prePAN, byte postPAN, byte asciiMask, byte hexMask, bool maskExp, string ip = "") { throw new NotImplementedException(); }
        public RETURN_CODE config_getMasking(ref byte prePAN, ref byte postPAN, ref byte asciiMask, ref byte hexMask, ref bool maskExp, string ip = "") { throw new NotImplementedException(); }
        public RETURN_CODE config_setTrackFormat(byte option, string ip = "") { throw new NotImplementedException(); }
        public RETURN_CODE config_getTrackFormat(ref byte option, string ip = "") { throw new NotImplementedException(); }
        public RETURN_CODE config_setWhiteList(byte[] data, string ip = "") { throw new NotImplementedException(); }
        public RETURN_CODE config_getWhiteList(ref Dictionary<string, string> data, string ip = "") { throw new NotImplementedException(); }
        public RETURN_CODE device_listDirectory(string directory, bool flag1, bool flag2, ref string listing, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_deleteDirectory(string Directory, string IP) { throw new NotImplementedException(); }
        public RETURN_CODE device_enableL100PassThrough(bool enable) { throw new NotImplementedException(); }
        public RETURN_CODE device_getBootloaderVersion(ref string volts, string IP) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_getAllScreens(ref byte screenNumbers, ref Dictionary<ushort, string> returnScreens, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_getAllObjects(string screenName, ref byte objectNumbers, ref Dictionary<ushort, string> returnObjects, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_queryScreenbyName(string screenName, ref byte result, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_queryObjectbyName(string screenName, ref byte objectNumbers, ref List<string> returnItems, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_queryScreenbyID(ushort screenID, ref byte result, ref string screenName, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_addButton(string screenName, string buttonName, byte type, byte alignment, ushort xCord, ushort yCord, string label, ref lcdItem returnItem, buttonCallback callback, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_addText(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, ushort width, ushort height, byte fontID, byte[] color, string label, ref lcdItem returnItem, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_getButtonEvent(ref ushort screenID, ref ushort objectID, ref string screenName, ref string objectName, ref bool isLongPress, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_showScreen(string screenName, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_removeItem(string screenName, string objectName, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE config_getEthernetMACAddress(ref byte[] address, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE config_getWiFiMACAddress(ref byte[] address, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE config_getBLEMACAddress(ref byte[] address, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE config_setNetworkConfiguration(bool isStatic, string address, string subnet, string gateway, string dns) { throw new NotImplementedException(); }
        public RETURN_CODE config_getNetworkConfiguration(ref bool isStatic, ref string address, ref string subnet, ref string gateway, ref string dns) { throw new NotImplementedException(); }
        public RETURN_CODE config_setSwipeandDone(byte swipeVal, byte doneVal, byte delay) { throw new NotImplementedException(); }
        public RETURN_CODE config_setWifiConfig(string mode, string ssid, string password, string address, string subnet, string gateway) { throw new NotImplementedException(); }
        public RETURN_CODE config_getWifiConfig(ref byte mode, ref string ssid, ref string password, ref string address, ref string subnet, ref string gateway) { throw new NotImplementedException(); }
        public RETURN_CODE config_setWirelessWorkMode(string mode) { throw new NotImplementedException(); }
        public RETURN_CODE config_getWirelessWorkMode(ref byte mode) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_displayMessage(int lineNumber, string message) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_clearAllLines() { throw new NotImplementedException(); }
        public RETURN_CODE ctls_updateBalance(byte statusCode, byte[] authCode, byte[] date, byte[] time) { throw new NotImplementedException(); }
        public RETURN_CODE device_enterStandbyMode(string closeIPAddress) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_queryObjectbyID(ushort objectID, ref byte objectNumbers, ref List<string> returnItems, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE msr_getMSRTrack(ref int tracks, string ipVal) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_setBacklight(byte backlightVal, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_storeScreenInfo(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_loadScreenInfo(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_clearScreenInfo(string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_transferFile(string fileName, byte[] data, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_deleteFile(string delFile, string ipVal) { throw new NotImplementedException(); }
        public RETURN_CODE device_enablePassThrough(bool passThrough) { throw new NotImplementedException(); }
        public RETURN_CODE device_disBlueLED() { throw new NotImplementedException(); }
        public RETURN_CODE device_enaBlueLED(byte[] blueSeq) { throw new NotImplementedException(); }
        public RETURN_CODE device_onYellowLED() { throw new NotImplementedException(); }
        public RETURN_CODE device_offYellowLED() { throw new NotImplementedException(); }
        public RETURN_CODE device_buzzerOnOff() { throw new NotImplementedException(); }
        public RETURN_CODE device_getLightSensorVal(ref ushort sensorValue, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_setSelfCheckTime(byte hour, byte minute, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_lowPowerMode(bool bStopMode, bool bswipeWake) { throw new NotImplementedException(); }
        public RETURN_CODE config_setBluetoothParameters(string name, string oldPW, string newPW) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_cloneScreen(string screenName, string cloneName, ref ushort cloneID, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_addLED(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, ref lcdItem returnItem, byte[] LED, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE device_setTransArmorID(string sTID) { throw new NotImplementedException(); }
        public RETURN_CODE device_getTransArmorID(ref string sTID) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_getActiveScreen(ref string screenName, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_createScreen(string screenName, ref ushort screenID, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_updatePosition(string screenName, string objectName, byte alignment, ushort new_xCord, ushort new_yCord, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_updateColor(string screenName, string objectName, byte[] color, string ip) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_updateLabel(string screenName, string objectName, string label, string ip) { throw new NotImplementedException(); }
    }
}
