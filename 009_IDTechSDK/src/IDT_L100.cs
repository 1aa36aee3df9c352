using System;

namespace IDTechSDK
{
    public partial class IDT_L100
    {
        public static IDT_L100 SharedController;
        public RETURN_CODE config_getBaudRate(ref int baud) { throw new NotImplementedException(); }
        public RETURN_CODE config_setBaudRate(int baud) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_getBacklightStatus(ref bool enabled) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_enableBacklight(bool enable) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_displayMessage(int lineNumber, string message) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_displayPrompt(int promptNumber, int lineNumber) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_savePrompt(int promptNumber, string prompt) { throw new NotImplementedException(); }
        public RETURN_CODE lcd_clearDisplay(int lineNumber) { throw new NotImplementedException(); }
        public RETURN_CODE pin_sendBeep(int frequency, int duration) { throw new NotImplementedException(); }
        public RETURN_CODE pin_getFunctionKey() { throw new NotImplementedException(); }
        public RETURN_CODE pin_cancelPINEntry() { throw new NotImplementedException(); }
        public RETURN_CODE pin_promptForAmountInput(int messageID, int languageID, int minLen, int maxLen) { throw new NotImplementedException(); }
        public RETURN_CODE pin_promptForKeyInput(int messageID, int languageID, bool maskInput, int minLen, int maxLen) { throw new NotImplementedException(); }
        public RETURN_CODE device_setSleepModeTime(int timeInMinutes) { throw new NotImplementedException(); }
        public RETURN_CODE device_enterStopMode() { throw new NotImplementedException(); }
        public RETURN_CODE device_setDateTime() { throw new NotImplementedException(); }
        public RETURN_CODE device_getDateTime(ref byte[] rData) { throw new NotImplementedException(); }
        public RETURN_CODE device_getKeyStatus(ref byte[] rData) { throw new NotImplementedException(); }
        public RETURN_CODE config_getModelNumber(ref string mNumber) { throw new NotImplementedException(); }
        public RETURN_CODE config_getSerialNumber(ref string SN) { throw new NotImplementedException(); }
        public RETURN_CODE pin_getEncryptedPIN(int keyType, string PAN, string message, int timeout) { throw new NotImplementedException(); }
        public RETURN_CODE device_rebootDevice() { throw new NotImplementedException(); }
        public RETURN_CODE device_sendDataCommand_ext(string command, bool calcNGA, ref byte[] response, int timeout, bool noResponse) { throw new NotImplementedException(); }
    }
}
