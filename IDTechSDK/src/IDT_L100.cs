using System;

namespace IDTechSDK
{
    /// <summary>
    /// The L100 PIN pad reached through the NEO II's L100 pass-through: the L100_* device
    /// commands, and the facade's own commands for what none of them does.
    /// </summary>
    public partial class IDT_L100
    {
        public static IDT_L100 SharedController = new IDT_L100();

        public RETURN_CODE config_getBaudRate(ref int baud)
        {
            return L100_config.IDTech_config.config_getBaudRate(ref baud);
        }

        /// <summary>
        /// Takes the form's baud code (2 = 2400, 3 = 4800, 4 = 9600, 6 = 19200, 7 = 38400,
        /// 9 = 115200) and sets that rate. Any other code goes on as 0, which the rate check rejects.
        /// </summary>
        public RETURN_CODE config_setBaudRate(int baud)
        {
            int[] rates = { 0, 0, 2400, 4800, 9600, 0, 19200, 38400, 0, 115200 };
            return L100_config.IDTech_config.config_setBaudRate(baud > 0 && baud < rates.Length ? rates[baud] : 0);
        }

        public RETURN_CODE lcd_getBacklightStatus(ref bool enabled)
        {
            return L100_lcd.IDTech_lcd.lcd_getBacklightStatus(ref enabled);
        }

        public RETURN_CODE lcd_enableBacklight(bool enable)
        {
            return L100_lcd.IDTech_lcd.lcd_enableBacklight(enable);
        }

        public RETURN_CODE lcd_displayMessage(int lineNumber, string message)
        {
            return L100_lcd.IDTech_lcd.lcd_displayMessage(lineNumber, message);
        }

        public RETURN_CODE lcd_displayPrompt(int promptNumber, int lineNumber)
        {
            return L100_lcd.IDTech_lcd.lcd_displayPrompt(promptNumber, lineNumber);
        }

        public RETURN_CODE lcd_savePrompt(int promptNumber, string prompt)
        {
            return L100_lcd.IDTech_lcd.lcd_savePrompt(promptNumber, prompt);
        }

        public RETURN_CODE lcd_clearDisplay(int lineNumber)
        {
            return L100_lcd.IDTech_lcd.lcd_clearDisplay(lineNumber);
        }

        public RETURN_CODE pin_sendBeep(int frequency, int duration)
        {
            return L100_pin.IDTech_pin.pin_sendBeep(frequency, duration, "");
        }

        public RETURN_CODE pin_getFunctionKey()
        {
            return L100_pin.IDTech_pin.pin_getFunctionKey(0, "", null, null, null, null);
        }

        public RETURN_CODE pin_cancelPINEntry()
        {
            return IDT_NEO2.SharedController.pin_cancelPINEntry("");
        }

        public RETURN_CODE pin_promptForAmountInput(int messageID, int languageID, int minLen, int maxLen)
        {
            return L100_pin.IDTech_pin.pin_promptForAmountInput(messageID, languageID, minLen, maxLen);
        }

        /// <summary>
        /// Encrypted key entry showing the secure message of messageID in languageID.
        /// </summary>
        public RETURN_CODE pin_promptForKeyInput(int messageID, int languageID, bool maskInput, int minLen, int maxLen)
        {
            return L100_pin.IDTech_pin.pin_promptForKeyInputEnc(Common.getByteArray(L100_pin.IDTech_pin.pin_getSecureMessage(messageID, languageID)), maskInput, minLen, maxLen);
        }

        /// <summary>
        /// Sets the idle time in minutes before the PIN pad sleeps, sent big-endian.
        /// </summary>
        public RETURN_CODE device_setSleepModeTime(int timeInMinutes)
        {
            if (timeInMinutes < 0 || timeInMinutes > 0xFFFF)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            byte[] payload = null;
            return IDT_Device.facadeCommand(Commands.DEVICE_CONTROL, 0x07, new byte[] { (byte)(timeInMinutes >> 8), (byte)timeInMinutes }, ref payload);
        }

        public RETURN_CODE device_enterStopMode()
        {
            byte[] payload = null;
            return IDT_Device.facadeCommand(Commands.DEVICE_CONTROL, 0x06, null, ref payload);
        }

        /// <summary>
        /// Sets the PIN pad's clock to this computer's: year (two digits), month, day, hour,
        /// minute, second, one BCD byte each.
        /// </summary>
        public RETURN_CODE device_setDateTime()
        {
            DateTime now = DateTime.Now;
            int[] fields = { now.Year % 100, now.Month, now.Day, now.Hour, now.Minute, now.Second };
            byte[] data = new byte[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                data[i] = (byte)(((fields[i] / 10) << 4) | (fields[i] % 10));
            }
            byte[] payload = null;
            return IDT_Device.facadeCommand(Commands.DEVICE_CLOCK, 0x01, data, ref payload);
        }

        /// <summary>
        /// The PIN pad's clock in the layout device_setDateTime sends.
        /// </summary>
        public RETURN_CODE device_getDateTime(ref byte[] rData)
        {
            return IDT_Device.facadeCommand(Commands.DEVICE_CLOCK, 0x02, null, ref rData);
        }

        /// <summary>
        /// Six status bytes: PIN DUKPT, PIN master, PIN session, MSR DUKPT, ICC DUKPT and admin
        /// key; 0x01 loaded, 0xFF stopped, anything else not loaded.
        /// </summary>
        public RETURN_CODE device_getKeyStatus(ref byte[] rData)
        {
            return IDT_Device.facadeCommand(Commands.DEVICE_CLOCK, 0x03, null, ref rData);
        }

        public RETURN_CODE config_getModelNumber(ref string mNumber)
        {
            return L100_config.IDTech_config.config_getModelNumber(ref mNumber);
        }

        public RETURN_CODE config_getSerialNumber(ref string SN)
        {
            return L100_config.IDTech_config.config_getSerialNumber(ref SN, "");
        }

        /// <summary>
        /// PIN entry for PAN with message shown, 4 to 12 digits.
        /// </summary>
        public RETURN_CODE pin_getEncryptedPIN(int keyType, string PAN, string message, int timeout)
        {
            return L100_pin.IDTech_pin.pin_capturePin(timeout, keyType, PAN, 4, 12, message, "", null, null, null, null);
        }

        public RETURN_CODE device_rebootDevice()
        {
            byte[] payload = null;
            return IDT_Device.facadeCommand(Commands.DEVICE_CONTROL, 0x05, null, ref payload);
        }

        public RETURN_CODE device_sendDataCommand_ext(string command, bool calcNGA, ref byte[] response, int timeout, bool noResponse)
        {
            if (calcNGA)
            {
                IDTechComm.calcNextNGA = true;
            }
            return IDT_Device.sendDataCommand(command, calcNGA, ref response, timeout, noResponse, "");
        }
    }
}
