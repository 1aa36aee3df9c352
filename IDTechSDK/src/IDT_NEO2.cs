using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace IDTechSDK
{
    /// <summary>
    /// The NEO 2 reader as the program drives it. Work a device-command class already does is
    /// handed to that class; the rest is sent as the library's own commands (Commands.NEO2_*),
    /// whose reply data is [status, code, payload…]: status 0 is success, any other status is
    /// turned into a return code by Common.getIDGError(status, code).
    /// </summary>
    public partial class IDT_NEO2
    {
        public static readonly IDT_NEO2 SharedController = new IDT_NEO2();

        /// <summary>
        /// Whether commands go to the L100 PIN pad behind the NEO 2; set by
        /// device_enableL100PassThrough once the reader accepted it.
        /// </summary>
        public static bool L100PassThrough;

        private const int WAKE_PORT = 9;
        private const int FILE_BLOCK = 4096;
        private const int MERCHANT_RECORDS = 6;
        private const int AMOUNT_DIGITS = 12;

        /// <summary>
        /// Sends a wake-on-LAN magic packet (six 0xFF bytes, then the MAC sixteen times) to UDP port
        /// 9 of ipAddress, or to the broadcast address when no address is given. Without a MAC the
        /// packet carries the broadcast MAC and goes to ipAddress.
        /// </summary>
        public static RETURN_CODE device_wakeDevice(string macAddress, string ipAddress)
        {
            string mac = (macAddress ?? "").Replace(":", "").Replace("-", "");
            string ip = ipAddress ?? "";
            if (mac.Length == 0 && ip.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (mac.Length == 0)
            {
                mac = "FFFFFFFFFFFF";
            }
            if (mac.Length != 12)
            {
                return RETURN_CODE.RETURN_CODE_LENGTH_INVALID;
            }
            byte[] target = new byte[6];
            IPAddress address = IPAddress.Broadcast;
            try
            {
                for (int i = 0; i < target.Length; i++)
                {
                    target[i] = byte.Parse(mac.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                }
                if (ip.Length > 0)
                {
                    address = IPAddress.Parse(ip);
                }
            }
            catch (FormatException)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            byte[] packet = new byte[6 + 16 * 6];
            for (int i = 0; i < packet.Length; i++)
            {
                packet[i] = i < 6 ? (byte)0xFF : target[(i - 6) % 6];
            }
            try
            {
                using (UdpClient udp = new UdpClient())
                {
                    udp.EnableBroadcast = true;
                    udp.Send(packet, packet.Length, new IPEndPoint(address, WAKE_PORT));
                }
            }
            catch (SocketException)
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAIL;
            }
            return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
        }

        /// <summary>
        /// Sends one of the library's own commands to the reader at ip ("" = the current device)
        /// and hands back the payload after the status and code bytes, which must hold at least
        /// minLength bytes.
        /// </summary>
        private static RETURN_CODE neo2Command(byte command, byte subCommand, byte[] data, ref byte[] payload, string ip, int minLength = 0)
        {
            if (IDTechComm.currentComm(ip) == null)
            {
                return RETURN_CODE.RETURN_CODE_NO_COM_PORT;
            }
            byte[] reply = null;
            RETURN_CODE rc = IDT_Device.facadeCommand(command, subCommand, data, ref reply, ip);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            if (reply.Length < minLength)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_RESPONSE_ERR;
            }
            payload = reply;
            return rc;
        }

        private static RETURN_CODE neo2Command(byte command, byte subCommand, byte[] data, string ip)
        {
            byte[] payload = null;
            return neo2Command(command, subCommand, data, ref payload, ip);
        }

        /// <summary>An ASCII name followed by a NUL, then the bytes of rest (if any).</summary>
        private static byte[] nameData(string name, byte[] rest)
        {
            byte[] text = Encoding.ASCII.GetBytes(name ?? "");
            byte[] data = new byte[text.Length + 1 + (rest == null ? 0 : rest.Length)];
            Array.Copy(text, data, text.Length);
            if (rest != null)
            {
                Array.Copy(rest, 0, data, text.Length + 1, rest.Length);
            }
            return data;
        }

        /// <summary>Beeps the PIN pad at 2000 Hz for 200 ms.</summary>
        public RETURN_CODE pin_sendBeep(string ipAddress)
        {
            return L100_pin.IDTech_pin.pin_sendBeep(2000, 200, ipAddress);
        }

        /// <summary>
        /// Arms the MSR for one swipe within timeout seconds (1..255): the card data goes to cb,
        /// and tcb is called when no card comes in time.
        /// </summary>
        public RETURN_CODE msr_startMSRSwipe(int timeout, string ip, MSRCallBack cb, MSRTimeoutCallBack tcb, MSRDecodeErrorCallBack decb)
        {
            if (!IDT_Device.isPromptTimeout(timeout))
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            return IDT_Device.promptCommand(Commands.NEO2_CARD_ENTRY, 0x01, new byte[] { (byte)timeout }, ip, false, delegate (IDTechComm comm)
            {
                comm.msrCallback = cb;
                comm.msrTimeoutCallback = tcb;
                comm.msrDecodeErrorCallback = decb;
                comm.startSwipeTimeout((ushort)timeout);
            });
        }

        /// <summary>
        /// Asks for a card number keyed in within timeout seconds (1..255), with the fields the
        /// flags ask for (MSR_OPTION); the entry goes to cb as card data, tcb is called when none
        /// comes in time.
        /// </summary>
        public RETURN_CODE pin_getPanEntry(bool csc, bool expDate, bool ADR, bool ZIP, bool mod10CK, ushort timeout, bool encPANOnly, string ip, SwipeCallback cb, TimeoutCallback tcb, CancelPromptCallback cbc)
        {
            if (!IDT_Device.isPromptTimeout(timeout))
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            MSR_OPTION option = MSR_OPTION.MSR_ENCRYPTED_OUTPUT_ENABLED | (csc ? MSR_OPTION.MSR_REQUEST_CARD_SEC_CODE : 0) | (expDate ? MSR_OPTION.MSR_REQUEST_EXP_DATA : 0)
                | (ADR ? MSR_OPTION.MSR_REQUEST_ADR_DATA : 0) | (ZIP ? MSR_OPTION.MSR_REQUEST_ZIP_DATA : 0) | (mod10CK ? MSR_OPTION.MSR_PAN_MOD10_CHECK_ENABLED : 0);
            MSR_DATA_FORMAT format = encPANOnly ? MSR_DATA_FORMAT.MSR_DATA_FORMAT_ENCRYPTED_PAN_AND_END_SENT : MSR_DATA_FORMAT.MSR_DATA_FORMAT_ENCRYPTED;
            return IDT_Device.promptCommand(Commands.NEO2_CARD_ENTRY, 0x03, new byte[] { (byte)timeout, (byte)option, (byte)format }, ip, false, delegate (IDTechComm comm)
            {
                comm.msrCallback = cb == null ? null : new MSRCallBack((card, msrIp) => cb(msrIp, card));
                comm.msrTimeoutCallback = tcb == null ? null : new MSRTimeoutCallBack(tcb);
                comm.msrCancelPromptCallback = cbc;
                comm.startSwipeTimeout(timeout);
            });
        }

        /// <summary>Starts PIN capture; the result arrives through the message callback.</summary>
        public RETURN_CODE pin_capturePin(int timeout, int type, string PAN, int minPIN, int maxPIN, string message, string ip)
        {
            return L100_pin.IDTech_pin.pin_capturePin(timeout, type, PAN, minPIN, maxPIN, message, ip, null, null, null, null);
        }

        /// <summary>
        /// Shows message (with its signature) and asks for an amount of minLen to maxLen digits
        /// (1..12) within timeout seconds (1..255); the amount arrives through the message
        /// callback as the key entry.
        /// </summary>
        public RETURN_CODE pin_promptForAmount(int timeout, int minLen, int maxLen, string message, byte[] signature, string ip)
        {
            if (!IDT_Device.isPromptTimeout(timeout) || minLen < 1 || maxLen < minLen || maxLen > AMOUNT_DIGITS)
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            byte[] text = nameData(message, signature);
            byte[] data = new byte[3 + text.Length];
            data[0] = (byte)timeout;
            data[1] = (byte)minLen;
            data[2] = (byte)maxLen;
            Array.Copy(text, 0, data, 3, text.Length);
            return IDT_Device.promptCommand(Commands.NEO2_CARD_ENTRY, 0x02, data, ip, true, null);
        }

        /// <summary>
        /// DO_SUCCESS once the pad took the cancel, which the PIN command reports as CMD_CANCEL.
        /// </summary>
        public RETURN_CODE pin_cancelPINEntry(string ip)
        {
            RETURN_CODE rc = L100_pin.IDTech_pin.pin_cancelPINEntry(ip);
            return rc == RETURN_CODE.RETURN_CODE_CMD_CANCEL ? RETURN_CODE.RETURN_CODE_DO_SUCCESS : rc;
        }

        /// <summary>
        /// Stores merchant record index (1..6): enabled flag, merchant ID and URL (null = none).
        /// </summary>
        public RETURN_CODE device_setMerchantRecord(int index, bool enabled, string merchantID, object url)
        {
            if (index < 1 || index > MERCHANT_RECORDS)
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            if (merchantID == null || merchantID.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            byte[] record = nameData(merchantID, Encoding.ASCII.GetBytes(url == null ? "" : url.ToString()));
            byte[] data = new byte[2 + record.Length];
            data[0] = (byte)index;
            data[1] = (byte)(enabled ? 1 : 0);
            Array.Copy(record, 0, data, 2, record.Length);
            return neo2Command(Commands.NEO2_MERCHANT, 0x01, data, "");
        }

        /// <summary>Reads merchant record index (1..6): enabled flag, merchant ID, NUL, URL.</summary>
        public RETURN_CODE device_getMerchantRecord(int index, ref byte[] record)
        {
            if (index < 1 || index > MERCHANT_RECORDS)
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            return neo2Command(Commands.NEO2_MERCHANT, 0x02, new byte[] { (byte)index }, ref record, "");
        }

        /// <summary>
        /// Starts public-key remote key injection with the demo (isTest) or the production entry
        /// of the program's key-injection settings.
        /// </summary>
        public RETURN_CODE device_startRKI(bool isTest, string IP)
        {
            return NEO2_ws.IDTech_ws.ws_processRKI_TWS(rkiRecord(isTest, "PKI"), IP);
        }

        public RETURN_CODE lcd_startScreenSaver(string name, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_startScreenSaver(name, ip);
        }

        public RETURN_CODE lcd_playAudio(string name, int type, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_playAudio(name, type, ip);
        }

        public RETURN_CODE lcd_stopAudio(string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_stopAudio(ip);
        }

        public RETURN_CODE lcd_startScanQR(ushort timeout, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_startScanQR(timeout, ip);
        }

        public RETURN_CODE lcd_stopScanQR(string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_stopScanQR(ip);
        }

        public RETURN_CODE lcd_startCameraCapture(ushort timeout, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_startCameraCapture(timeout, ip);
        }

        public RETURN_CODE lcd_stopCameraCapture(string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_stopCameraCapture(ip);
        }

        /// <summary>Sends an NFC command to the card in the field; output is the card's answer.</summary>
        public RETURN_CODE ctls_nfcCommand(byte[] data2, ref byte[] output, string IP)
        {
            if (data2 == null || data2.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            return neo2Command(Commands.NEO2_NFC, 0x01, data2, ref output, IP);
        }

        /// <summary>Powers the card in the contact slot; ATR is its answer to reset.</summary>
        public RETURN_CODE icc_powerOnICC(ref byte[] ATR, string ip)
        {
            return neo2Command(Commands.NEO2_ICC, 0x01, null, ref ATR, ip);
        }

        public RETURN_CODE icc_powerOffICC(string ip)
        {
            return neo2Command(Commands.NEO2_ICC, 0x02, null, ip);
        }

        /// <summary>
        /// Sends an APDU to the powered card; response is the card's answer, ending in its status
        /// word.
        /// </summary>
        public RETURN_CODE icc_exchangeAPDU(byte[] apdu, ref byte[] response, string ip)
        {
            if (apdu == null || apdu.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            return neo2Command(Commands.NEO2_ICC, 0x03, apdu, ref response, ip, 2);
        }

        /// <summary>The contact reader's status: bit 0 set when a card is seated, bit 1 when it is powered.</summary>
        public RETURN_CODE icc_getICCReaderStatus(ref byte status, string ip)
        {
            byte[] payload = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_ICC, 0x04, null, ref payload, ip, 1);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                status = payload[0];
            }
            return rc;
        }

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

        /// <summary>Chooses the MSR tracks the reader sends: a mask 0..7 of tracks 1, 2 and 3.</summary>
        public RETURN_CODE msr_setMSRTrack(int trackChoice, string IP)
        {
            if (trackChoice < 0 || trackChoice > 7)
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            return neo2Command(Commands.NEO2_MSR_TRACK, 0x01, new byte[] { (byte)trackChoice }, IP);
        }

        /// <summary>
        /// Starts a contactless transaction (timeout in seconds); flag1 asks for an online
        /// transaction, flag2 for fast EMV.
        /// </summary>
        public RETURN_CODE ctls_activateTransaction(int timeout, byte[] tags, bool flag1, bool flag2)
        {
            IDT_Device._forceOnline = flag1;
            return NEO2_device.IDTech_device.device_activateTransaction(timeout, tags, null, flag2);
        }

        /// <summary>Turns the reader's notifications (card removed, power) on or off.</summary>
        public RETURN_CODE device_listenForNotifications(bool enable, string ip)
        {
            return neo2Command(Commands.NEO2_LOG, 0x04, new byte[] { (byte)(enable ? 1 : 0) }, ip);
        }

        /// <summary>Reads the reader's log and hands its text to callback.</summary>
        public RETURN_CODE device_logRead(DeviceLogCallback callback, string ip)
        {
            byte[] log = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_LOG, 0x01, null, ref log, ip);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS && callback != null)
            {
                callback(Encoding.ASCII.GetString(log), ip);
            }
            return rc;
        }

        public RETURN_CODE device_logClear(string IP)
        {
            return neo2Command(Commands.NEO2_LOG, 0x02, null, IP);
        }

        public RETURN_CODE device_logEnable(bool val, string IP)
        {
            return neo2Command(Commands.NEO2_LOG, 0x03, new byte[] { (byte)(val ? 1 : 0) }, IP);
        }

        /// <summary>Reads the time of day of the reader's daily self-check.</summary>
        public RETURN_CODE device_getSelfCheckTime(ref byte hour, ref byte minute, string IP)
        {
            byte[] time = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_SELF_CHECK, 0x02, null, ref time, IP, 2);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                hour = time[0];
                minute = time[1];
            }
            return rc;
        }

        public RETURN_CODE config_setMasking(byte prePAN, byte postPAN, byte asciiMask, byte hexMask, bool maskExp, string ip = "")
        {
            return NEO2_config.IDTech_config.config_setMasking(prePAN, postPAN, asciiMask, hexMask, maskExp, ip);
        }

        public RETURN_CODE config_getMasking(ref byte prePAN, ref byte postPAN, ref byte asciiMask, ref byte hexMask, ref bool maskExp, string ip = "")
        {
            return NEO2_config.IDTech_config.config_getMasking(ref prePAN, ref postPAN, ref asciiMask, ref hexMask, ref maskExp, ip);
        }

        public RETURN_CODE config_setTrackFormat(byte option, string ip = "")
        {
            return NEO2_config.IDTech_config.config_setTrackFormat(option, ip);
        }

        public RETURN_CODE config_getTrackFormat(ref byte option, string ip = "")
        {
            return NEO2_config.IDTech_config.config_getTrackFormat(ref option, ip);
        }

        public RETURN_CODE config_setWhiteList(byte[] data, string ip = "")
        {
            return NEO2_config.IDTech_config.config_setWhiteList(data, ip);
        }

        public RETURN_CODE config_getWhiteList(ref Dictionary<string, string> data, string ip = "")
        {
            return NEO2_config.IDTech_config.config_getWhiteList(ref data, ip);
        }

        /// <summary>
        /// Lists the files of directory (null or "" = the root), one a line; recursive also lists
        /// those of its subdirectories, sizes adds each file's size after a tab.
        /// </summary>
        public RETURN_CODE device_listDirectory(string directory, bool recursive, bool sizes, ref string listing, string ip)
        {
            byte[] flags = { (byte)(recursive ? 1 : 0), (byte)(sizes ? 1 : 0) };
            byte[] text = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_FILE, 0x03, nameData(directory, flags), ref text, ip);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                listing = Encoding.ASCII.GetString(text);
            }
            return rc;
        }

        public RETURN_CODE device_deleteDirectory(string Directory, string IP)
        {
            if (Directory == null || Directory.Length == 0)
            {
                return RETURN_CODE.IDG_INVALID_FILENAME;
            }
            return neo2Command(Commands.NEO2_FILE, 0x04, nameData(Directory, null), IP);
        }

        /// <summary>
        /// Routes commands to the L100 PIN pad behind the NEO 2 (or back to the NEO 2); the state
        /// is kept in L100PassThrough once the reader accepted it.
        /// </summary>
        public RETURN_CODE device_enableL100PassThrough(bool enable)
        {
            RETURN_CODE rc = neo2Command(Commands.NEO2_PASS_THROUGH, 0x02, new byte[] { (byte)(enable ? 1 : 0) }, "");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                L100PassThrough = enable;
            }
            return rc;
        }

        public RETURN_CODE device_getBootloaderVersion(ref string volts, string IP)
        {
            return versionText(0x01, ref volts, IP);
        }

        /// <summary>The firmware version of the reader's RT1050 processor.</summary>
        public RETURN_CODE device_getRT1050FirmwareVersion(ref string version, string ip)
        {
            return versionText(0x02, ref version, ip);
        }

        private static RETURN_CODE versionText(byte subCommand, ref string version, string ip)
        {
            byte[] text = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_VERSION, subCommand, null, ref text, ip);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                version = Encoding.ASCII.GetString(text);
            }
            return rc;
        }

        public RETURN_CODE lcd_getAllScreens(ref byte screenNumbers, ref Dictionary<ushort, string> returnScreens, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_getAllScreens(ref screenNumbers, ref returnScreens, ip);
        }

        public RETURN_CODE lcd_getAllObjects(string screenName, ref byte objectNumbers, ref Dictionary<ushort, string> returnObjects, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_getAllObjects(screenName, ref objectNumbers, ref returnObjects, ip);
        }

        public RETURN_CODE lcd_queryScreenbyName(string screenName, ref byte result, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_queryScreenbyName(screenName, ref result, ip);
        }

        public RETURN_CODE lcd_queryObjectbyName(string screenName, ref byte objectNumbers, ref List<string> returnItems, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_queryObjectbyName(screenName, ref objectNumbers, ref returnItems, ip);
        }

        public RETURN_CODE lcd_queryScreenbyID(ushort screenID, ref byte result, ref string screenName, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_queryScreenbyID(screenID, ref result, ref screenName, ip);
        }

        public RETURN_CODE lcd_addButton(string screenName, string buttonName, byte type, byte alignment, ushort xCord, ushort yCord, string label, ref lcdItem returnItem, buttonCallback callback, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_addButton(screenName, buttonName, type, alignment, xCord, yCord, label, ref returnItem, callback, ip);
        }

        public RETURN_CODE lcd_addText(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, ushort width, ushort height, byte fontID, byte[] color, string label, ref lcdItem returnItem, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_addText(screenName, objectName, alignment, xCord, yCord, width, height, fontID, color, label, ref returnItem, ip);
        }

        public RETURN_CODE lcd_getButtonEvent(ref ushort screenID, ref ushort objectID, ref string screenName, ref string objectName, ref bool isLongPress, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_getButtonEvent(ref screenID, ref objectID, ref screenName, ref objectName, ref isLongPress, ip);
        }

        public RETURN_CODE lcd_showScreen(string screenName, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_showScreen(screenName, ip);
        }

        public RETURN_CODE lcd_removeItem(string screenName, string objectName, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_removeItem(screenName, objectName, ip);
        }

        public RETURN_CODE config_getEthernetMACAddress(ref byte[] address, string ip)
        {
            return NEO2_config.IDTech_config.config_getEthernetMACAddress(ref address, ip);
        }

        public RETURN_CODE config_getWiFiMACAddress(ref byte[] address, string ip)
        {
            return NEO2_config.IDTech_config.config_getWiFiMACAddress(ref address, ip);
        }

        public RETURN_CODE config_getBLEMACAddress(ref byte[] address, string ip)
        {
            return NEO2_config.IDTech_config.config_getBLEMACAddress(ref address, ip);
        }

        public RETURN_CODE config_setNetworkConfiguration(bool isStatic, string address, string subnet, string gateway, string dns)
        {
            return NEO2_config.IDTech_config.config_setNetworkConfiguration(isStatic, address, subnet, gateway, dns);
        }

        public RETURN_CODE config_getNetworkConfiguration(ref bool isStatic, ref string address, ref string subnet, ref string gateway, ref string dns)
        {
            return NEO2_config.IDTech_config.config_getNetworkConfiguration(ref isStatic, ref address, ref subnet, ref gateway, ref dns);
        }

        public RETURN_CODE config_setSwipeandDone(byte swipeVal, byte doneVal, byte delay)
        {
            return NEO2_config.IDTech_config.config_setSwipeandDone(swipeVal, doneVal, delay);
        }

        public RETURN_CODE config_setWifiConfig(string mode, string ssid, string password, string address, string subnet, string gateway)
        {
            return NEO2_config.IDTech_config.config_setWifiConfig(mode, ssid, password, address, subnet, gateway);
        }

        public RETURN_CODE config_getWifiConfig(ref byte mode, ref string ssid, ref string password, ref string address, ref string subnet, ref string gateway)
        {
            return NEO2_config.IDTech_config.config_getWifiConfig(ref mode, ref ssid, ref password, ref address, ref subnet, ref gateway);
        }

        public RETURN_CODE config_setWirelessWorkMode(string mode)
        {
            return NEO2_config.IDTech_config.config_setWirelessWorkMode(mode);
        }

        public RETURN_CODE config_getWirelessWorkMode(ref byte mode)
        {
            return NEO2_config.IDTech_config.config_getWirelessWorkMode(ref mode);
        }

        public RETURN_CODE lcd_displayMessage(int lineNumber, string message)
        {
            return NEO2_lcd.IDTech_lcd.lcd_displayMessage(lineNumber, message);
        }

        public RETURN_CODE lcd_clearAllLines()
        {
            return NEO2_lcd.IDTech_lcd.lcd_clearAllLines();
        }

        public RETURN_CODE ctls_updateBalance(byte statusCode, byte[] authCode, byte[] date, byte[] time)
        {
            return NEO2_ctls.IDTech_ctls.ctls_updateBalance(statusCode, authCode, date, time);
        }

        /// <summary>Puts the reader at closeIPAddress into standby; device_wakeDevice wakes it.</summary>
        public RETURN_CODE device_enterStandbyMode(string closeIPAddress)
        {
            if (closeIPAddress == null || closeIPAddress.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            return neo2Command(Commands.NEO2_POWER, 0x01, null, closeIPAddress);
        }

        public RETURN_CODE lcd_queryObjectbyID(ushort objectID, ref byte objectNumbers, ref List<string> returnItems, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_queryObjectbyID(objectID, ref objectNumbers, ref returnItems, ip);
        }

        /// <summary>Reads the MSR track mask set by msr_setMSRTrack.</summary>
        public RETURN_CODE msr_getMSRTrack(ref int tracks, string ipVal)
        {
            byte[] choice = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_MSR_TRACK, 0x02, null, ref choice, ipVal, 1);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tracks = choice[0];
            }
            return rc;
        }

        public RETURN_CODE lcd_setBacklight(byte backlightVal, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_setBacklight(backlightVal, ip);
        }

        public RETURN_CODE lcd_storeScreenInfo(string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_storeScreenInfo(ip);
        }

        public RETURN_CODE lcd_loadScreenInfo(string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_loadScreenInfo(ip);
        }

        public RETURN_CODE lcd_clearScreenInfo(string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_clearScreenInfo(ip);
        }

        /// <summary>
        /// Writes data to the reader's file fileName ("dir/name"), in blocks of up to 4096 bytes,
        /// each sent with its offset in the file (4 bytes, big-endian).
        /// </summary>
        public RETURN_CODE device_transferFile(string fileName, byte[] data, string ip)
        {
            if (fileName == null || fileName.Length == 0)
            {
                return RETURN_CODE.IDG_INVALID_FILENAME;
            }
            if (data == null)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            int offset = 0;
            do
            {
                int count = Math.Min(FILE_BLOCK, data.Length - offset);
                byte[] block = new byte[4 + count];
                block[0] = (byte)(offset >> 24);
                block[1] = (byte)(offset >> 16);
                block[2] = (byte)(offset >> 8);
                block[3] = (byte)offset;
                Array.Copy(data, offset, block, 4, count);
                RETURN_CODE rc = neo2Command(Commands.NEO2_FILE, 0x01, nameData(fileName, block), ip);
                if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                {
                    return rc;
                }
                offset += count;
            } while (offset < data.Length);
            return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
        }

        public RETURN_CODE device_deleteFile(string delFile, string ipVal)
        {
            if (delFile == null || delFile.Length == 0)
            {
                return RETURN_CODE.IDG_INVALID_FILENAME;
            }
            return neo2Command(Commands.NEO2_FILE, 0x02, nameData(delFile, null), ipVal);
        }

        /// <summary>
        /// Turns ICC pass-through on or off; while on, the current connection's data is parsed as
        /// pass-through data.
        /// </summary>
        public RETURN_CODE device_enablePassThrough(bool passThrough)
        {
            RETURN_CODE rc = neo2Command(Commands.NEO2_PASS_THROUGH, 0x01, new byte[] { (byte)(passThrough ? 1 : 0) }, "");
            IDTechComm comm = IDTechComm.currentComm("");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS && comm != null)
            {
                comm.enablePassthrough = passThrough;
            }
            return rc;
        }

        public RETURN_CODE device_disBlueLED()
        {
            return neo2Command(Commands.NEO2_LED, 0x01, null, "");
        }

        /// <summary>Starts the blue LED sequence blueSeq (3 to 21 bytes).</summary>
        public RETURN_CODE device_enaBlueLED(byte[] blueSeq)
        {
            if (blueSeq == null || blueSeq.Length < 3 || blueSeq.Length > 21)
            {
                return RETURN_CODE.RETURN_CODE_LENGTH_INVALID;
            }
            return neo2Command(Commands.NEO2_LED, 0x02, blueSeq, "");
        }

        public RETURN_CODE device_onYellowLED()
        {
            return neo2Command(Commands.NEO2_LED, 0x03, null, "");
        }

        public RETURN_CODE device_offYellowLED()
        {
            return neo2Command(Commands.NEO2_LED, 0x04, null, "");
        }

        /// <summary>Sounds the buzzer once.</summary>
        public RETURN_CODE device_buzzerOnOff()
        {
            return neo2Command(Commands.NEO2_LED, 0x05, null, "");
        }

        /// <summary>Reads the light sensor (2 bytes, big-endian).</summary>
        public RETURN_CODE device_getLightSensorVal(ref ushort sensorValue, string ip)
        {
            byte[] value = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_LED, 0x06, null, ref value, ip, 2);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                sensorValue = (ushort)((value[0] << 8) | value[1]);
            }
            return rc;
        }

        /// <summary>Sets the time of day (hour 0..23, minute 0..59) of the daily self-check.</summary>
        public RETURN_CODE device_setSelfCheckTime(byte hour, byte minute, string ip)
        {
            if (hour > 23 || minute > 59)
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            return neo2Command(Commands.NEO2_SELF_CHECK, 0x01, new byte[] { hour, minute }, ip);
        }

        /// <summary>
        /// Enters low-power mode: stop mode (else sleep), waking on a swipe or tap when
        /// bswipeWake is set.
        /// </summary>
        public RETURN_CODE device_lowPowerMode(bool bStopMode, bool bswipeWake)
        {
            return neo2Command(Commands.NEO2_POWER, 0x02, new byte[] { (byte)(bStopMode ? 1 : 0), (byte)(bswipeWake ? 1 : 0) }, "");
        }

        /// <summary>Turns burst mode on (1) or off (0); the connection keeps the mode.</summary>
        public RETURN_CODE device_setBurstMode(byte mode, string ip)
        {
            RETURN_CODE rc = mode > 1 ? RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE : neo2Command(Commands.NEO2_MODE, 0x01, new byte[] { mode }, ip);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                IDTechComm.currentComm(ip).burstMode = mode == 1;
            }
            return rc;
        }

        /// <summary>
        /// Polls for cards all the time (0, auto poll) or only while a transaction asks for one
        /// (1, poll on demand); the connection keeps the mode.
        /// </summary>
        public RETURN_CODE device_setPollMode(byte mode, string ip)
        {
            RETURN_CODE rc = mode > 1 ? RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE : neo2Command(Commands.NEO2_MODE, 0x02, new byte[] { mode }, ip);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                IDTechComm.currentComm(ip).autoPoll = mode == 0;
            }
            return rc;
        }

        /// <summary>
        /// Sets the reader's interfaces: pairs of interface and setting, interface 0xFF standing
        /// for all of them. settings is every interface and its setting after the change.
        /// </summary>
        public RETURN_CODE device_controlInterface(byte[] control, ref byte[] settings, string ip)
        {
            if (control == null || control.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (control.Length % 2 != 0)
            {
                return RETURN_CODE.RETURN_CODE_LENGTH_INVALID;
            }
            return neo2Command(Commands.NEO2_MODE, 0x03, control, ref settings, ip);
        }

        public RETURN_CODE config_setBluetoothParameters(string name, string oldPW, string newPW)
        {
            return NEO2_config.IDTech_config.config_setBluetoothParameters(name, oldPW, newPW);
        }

        public RETURN_CODE lcd_cloneScreen(string screenName, string cloneName, ref ushort cloneID, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_cloneScreen(screenName, cloneName, ref cloneID, ip);
        }

        public RETURN_CODE lcd_addLED(string screenName, string objectName, byte alignment, ushort xCord, ushort yCord, ref lcdItem returnItem, byte[] LED, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_addLED(screenName, objectName, alignment, xCord, yCord, ref returnItem, LED, ip);
        }

        /// <summary>Sets the TransArmor ID (8 characters).</summary>
        public RETURN_CODE device_setTransArmorID(string sTID)
        {
            if (sTID == null || sTID.Length != 8)
            {
                return RETURN_CODE.RETURN_CODE_LENGTH_INVALID;
            }
            return neo2Command(Commands.NEO2_TRANSARMOR, 0x01, Encoding.ASCII.GetBytes(sTID), "");
        }

        public RETURN_CODE device_getTransArmorID(ref string sTID)
        {
            byte[] text = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_TRANSARMOR, 0x02, null, ref text, "");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                sTID = Encoding.ASCII.GetString(text);
            }
            return rc;
        }

        public RETURN_CODE lcd_getActiveScreen(ref string screenName, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_getActiveScreen(ref screenName, ip);
        }

        public RETURN_CODE lcd_createScreen(string screenName, ref ushort screenID, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_createScreen(screenName, ref screenID, ip);
        }

        public RETURN_CODE lcd_updatePosition(string screenName, string objectName, byte alignment, ushort new_xCord, ushort new_yCord, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_updatePosition(screenName, objectName, alignment, new_xCord, new_yCord, ip);
        }

        public RETURN_CODE lcd_updateColor(string screenName, string objectName, byte[] color, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_updateColor(screenName, objectName, color, ip);
        }

        public RETURN_CODE lcd_updateLabel(string screenName, string objectName, string label, string ip)
        {
            return NEO2_lcd.IDTech_lcd.lcd_updateLabel(screenName, objectName, label, ip);
        }
    }
}
