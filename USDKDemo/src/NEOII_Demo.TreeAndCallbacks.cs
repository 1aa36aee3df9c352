using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    public partial class NEOII_Demo
    {
        string currentSerialPort;
        bool formIsClosing;
        /// <summary>
        /// The last line written by SetOutputTextCL, so the next progress line can replace it.
        /// </summary>
        string lastProgressLine;
        /// <summary>
        /// Digits entered on the on-screen PIN pad while the reader waits for a PIN.
        /// </summary>
        StringBuilder pinDigits = new StringBuilder();
        /// <summary>
        /// Set once the current EMV transaction is authenticated, so that the next card result
        /// is completed rather than authenticated again.
        /// </summary>
        bool emvAuthenticated;

        /// <summary>
        /// Appends text to the output box. Safe from any thread: a call from a device thread is
        /// handed to the UI thread, and nothing is written once the form is closing.
        /// </summary>
        private void SetOutputText(string text)
        {
            if (formIsClosing || this.IsDisposed || tbOutput.IsDisposed)
            {
                return;
            }
            if (tbOutput.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { SetOutputText(text); }));
                return;
            }
            lastProgressLine = null;
            tbOutput.AppendText(text);
        }

        /// <summary>
        /// Like SetOutputText, but a line replaces the progress line written just before it, so a
        /// counter such as "Sent block x of y" stays on one line.
        /// </summary>
        private void SetOutputTextCL(string text)
        {
            if (formIsClosing || this.IsDisposed || tbOutput.IsDisposed)
            {
                return;
            }
            if (tbOutput.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { SetOutputTextCL(text); }));
                return;
            }
            if (lastProgressLine != null && tbOutput.Text.EndsWith(lastProgressLine))
            {
                tbOutput.Text = tbOutput.Text.Substring(0, tbOutput.Text.Length - lastProgressLine.Length);
            }
            tbOutput.AppendText(text);
            lastProgressLine = text;
        }

        /// <summary>
        /// Writes to the simulated reader display. With append set the text is added as a new line;
        /// otherwise it replaces the display, and an empty text clears it.
        /// </summary>
        private void SetOutputTextLCD(string text, bool append)
        {
            if (formIsClosing || this.IsDisposed || tbLCD.IsDisposed)
            {
                return;
            }
            if (tbLCD.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { SetOutputTextLCD(text, append); }));
                return;
            }
            if (append && tbLCD.Text.Length > 0)
            {
                tbLCD.AppendText("\r\n" + text);
            }
            else
            {
                tbLCD.Text = text;
            }
        }

        /// <summary>
        /// A command that ends in an exception (a table the sources do not hold, a reply the
        /// library cannot read) reports its message in the output box; the form stays open.
        /// </summary>
        internal void showException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            SetOutputText(command + " failed: " + e.Exception.Message + "\r\n");
        }

        /// <summary>
        /// Called after a failed command. Reports when no reader connection is open for the
        /// current device; otherwise asks the SDK for its status and prints it when the SDK is
        /// not idle.
        /// </summary>
        private void checkLastExtendedErrorCode()
        {
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), "");
            if (comm == null)
            {
                SetOutputText("Extended Error: no open connection to the selected device\r\n");
                return;
            }
            RETURN_CODE rc = IDT_Device.SharedController.checkSDKStatus(comm.IP == null ? "" : comm.IP);
            if (rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                SetOutputText("Extended Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        /// <summary>
        /// Prints every field of the transaction data that is set: text and byte arrays that are
        /// not empty (arrays in hex), flags that are true, numbers and enum values that are not
        /// zero.
        /// </summary>
        private void displayCardData(IDTTransactionData data)
        {
            if (data == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            foreach (FieldInfo field in typeof(IDTTransactionData).GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(data);
                if (value == null)
                {
                    continue;
                }
                string text;
                if (value is byte[])
                {
                    byte[] bytes = (byte[])value;
                    if (bytes.Length == 0)
                    {
                        continue;
                    }
                    text = Common.getHexStringFromBytes(bytes);
                }
                else if (value is string)
                {
                    if (((string)value).Length == 0)
                    {
                        continue;
                    }
                    text = (string)value;
                }
                else if (value is bool)
                {
                    if (!(bool)value)
                    {
                        continue;
                    }
                    text = "True";
                }
                else
                {
                    if (Convert.ToInt64(value) == 0)
                    {
                        continue;
                    }
                    text = value.ToString();
                }
                sb.Append(field.Name + ": " + text + "\r\n");
            }
            SetOutputText(sb.ToString());
        }

        /// <summary>
        /// Returns one "tag: value" line per tag of a TLV stream.
        /// </summary>
        private string tlvToValues(byte[] tlv)
        {
            StringBuilder sb = new StringBuilder();
            if (tlv == null || tlv.Length == 0)
            {
                return "";
            }
            Dictionary<string, string> values = Common.processTLVUnencrypted(tlv, false);
            foreach (KeyValuePair<string, string> item in values)
            {
                sb.Append(item.Key + ": " + item.Value + "\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// A PIN pad digit while the reader waits for a PIN: it is kept for the PIN and only a
        /// mask character is shown.
        /// </summary>
        private void InputNum(int digit)
        {
            pinDigits.Append(digit);
            SetOutputTextLCD(new string('*', pinDigits.Length), false);
        }

        /// <summary>
        /// A PIN pad key pressed outside PIN entry; runs on a worker thread and reports the key
        /// together with the keys entered so far.
        /// </summary>
        private void InputNum(object value)
        {
            SetOutputText("Key " + value + " pressed, entered: " + codes + "\r\n");
        }

        /// <summary>
        /// The LCD line box as a number; text that is not one is reported and gives false.
        /// </summary>
        private bool readLineNumber(out int lineNumber)
        {
            if (Int32.TryParse(tblcdLine.Text, out lineNumber))
                return true;
            tbOutput.AppendText("Invalid Line Number\r\n");
            return false;
        }

        /// <summary>
        /// The two-letter language code of the user's interface language, as two ASCII bytes
        /// ("EN" gives 0x45, 0x4E).
        /// </summary>
        private byte[] convertLang()
        {
            return Encoding.ASCII.GetBytes(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant());
        }

        /// <summary>
        /// The display text of a reader message. Only the messages this program shows are known,
        /// in English: 3 is the approval, 35 the idle display. Any other message is shown by
        /// language and number.
        /// </summary>
        private string getLCDDisplayMessage(byte[] language, int messageID)
        {
            switch (messageID)
            {
                case 3:
                    return "APPROVED";
                case 35:
                    return "WELCOME";
            }
            return Encoding.ASCII.GetString(language) + " MESSAGE " + messageID;
        }

        /// <summary>
        /// Device events: card data, transaction results, prompts and connection changes. They
        /// arrive on a device thread and are handled on the UI thread. With "auto authenticate" or
        /// "auto complete" checked an EMV transaction goes on by itself.
        /// </summary>
        private void MessageCallBack(DeviceState state, byte[] data, IDTTransactionData cardData, object emvCallback, RETURN_CODE transactionResultCode, string ip)
        {
            if (formIsClosing || this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { MessageCallBack(state, data, cardData, emvCallback, transactionResultCode, ip); }));
                return;
            }
            logOutput.AppendText(GetTimestamp() + ip + " " + state + " 0x" + string.Format("{0:X}", (ushort)transactionResultCode) + "\r\n");
            if (emvCallback is EmvCallbackInfo && ((EmvCallbackInfo)emvCallback).callbackType == EMV_CALLBACK_TYPE.EMV_CALLBACK_TYPE_PINPAD)
            {
                // The reader asks for a PIN: the on-screen PIN pad collects it until Enter.
                pinMode = true;
                pinDigits.Clear();
                SetOutputTextLCD("ENTER PIN", false);
            }
            switch (state)
            {
                case DeviceState.TransactionData:
                    SetOutputText(ip + ": Transaction Data, Result: 0x" + string.Format("{0:X}", (ushort)transactionResultCode) + ": " + errorCode.getErrorString(transactionResultCode) + "\r\n");
                    if (data != null)
                    {
                        SetOutputText("Data: " + Common.getHexStringFromBytes(data) + "\r\n");
                    }
                    displayCardData(cardData);
                    if (cardData != null && cardData.Event == EVENT_TRANSACTION_DATA_Types.EMV_TRANSACTION_STARTED)
                    {
                        continueEMVTransaction(cardData.emv_resultCode);
                    }
                    break;
                case DeviceState.Message:
                    SetOutputText(ip + ": Device Message" + (cardData != null ? ": " + cardData.Notification : "") + "\r\n");
                    // A reader that comes or goes is announced here, so the device list is read
                    // again.
                    refreshDevices();
                    break;
                case DeviceState.PIN_TIMEOUT:
                    pinMode = false;
                    pinDigits.Clear();
                    SetOutputText(ip + ": PIN Timeout\r\n");
                    break;
                case DeviceState.Card:
                    SetOutputText(ip + ": Card Action: " + (data != null && data.Length > 0 ? ((CARD_ACTION)data[0]).ToString() : "") + "\r\n");
                    break;
                case DeviceState.SIGNATURE:
                    SetOutputText(ip + ": Signature received, " + (data == null ? 0 : data.Length) + " bytes\r\n");
                    break;
                default:
                    SetOutputText(ip + ": " + state + ", Result: 0x" + string.Format("{0:X}", (ushort)transactionResultCode) + ": " + errorCode.getErrorString(transactionResultCode) + "\r\n");
                    if (data != null)
                    {
                        SetOutputText("Data: " + Common.getHexStringFromBytes(data) + "\r\n");
                    }
                    displayCardData(cardData);
                    break;
            }
        }

        /// <summary>
        /// After an EMV result: a card waiting for authentication is authenticated when "auto
        /// authenticate" is checked; the same result after authentication (the card asks to go
        /// online) is completed with the panel's host response when "auto complete" is checked.
        /// </summary>
        private void continueEMVTransaction(EMV_RESULT_CODE result)
        {
            RETURN_CODE rc;
            switch (result)
            {
                case EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_BY_OFFLINE_AUTH_FAILURE:
                    if (emvAuthenticated)
                    {
                        break;
                    }
                    if (!cbAutoAuthenticate.Checked)
                    {
                        return;
                    }
                    emvAuthenticated = true;
                    rc = IDT_Device.SharedController.emv_authenticateTransaction(Common.getByteArray(tbAuthenticate.Text));
                    SetOutputText("Auto Authenticate: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                    return;
                case EMV_RESULT_CODE.EMV_RESULT_CODE_TC:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_AAC:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_DECLINED_GENERIC:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_ONLINE_AUTH_APPROVED:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_ONLINE_AUTH_DECLINED:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_ADVICE:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_ADVICE_REVERSAL:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_ADVICE_REVERSAL_ONLINE:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_ANCILLARY_DATA_AVAILABLE_REVERSAL:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_ASSESS_LIMIT_EXCEEDED:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_CANCELLED:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_TIMEOUT:
                case EMV_RESULT_CODE.EMV_RESULT_CODE_EMV_CARD_IN_NON_EMV_MODE:
                    return;
            }
            if (!cbAutoComplete.Checked)
            {
                return;
            }
            emvAuthenticated = false;
            rc = IDT_Device.SharedController.emv_completeTransaction(cbNoHost.Checked, Common.getByteArray(responseCode8A.Text), null, null, Common.getByteArray(tbComplete.Text));
            SetOutputText("Auto Complete: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
        }

        /// <summary>
        /// Fills the command tree with every command the dispatcher runs, grouped under parent
        /// nodes whose texts run no command. Labels that differ only by trailing spaces sit under
        /// different parents. The L100 commands are listed only while L100 pass-through is on.
        /// </summary>
        private void buildNEOTree()
        {
            tvCommands.Nodes.Clear();
            addCommandGroup("MSR",
                "Start MSR", "Start MSR w/Prompt", "Cancel MSR", "Disable MSR", "Set Tracks", "Get Tracks",
                "Set Track Format", "Get Track Format", "Set Masking", "Get Masking", "Set White List ",
                "Get White List ", "Get MSR Secure Parameters");
            addCommandGroup("Transaction",
                "Start Trans", "Cancel Trans", "Get Transaction Results");
            addCommandGroup("Device EMV Transaction",
                "Start Trans  ", "Complete EMV Trans  ", "Cancel EMV Trans  ");
            addCommandGroup("EMV Transaction",
                "Start EMV Trans", "Authenticate EMV Trans", "Complete EMV Trans", "Cancel EMV Trans",
                "Retrieve Tags", "Kernel Version", "Kernel Checksum", "Config Checksum");
            addCommandGroup("EMV AID",
                "Retrieve AID", "Remove AID", "List AID", "Save AID", "Remove All AID", "Load Default AID");
            addCommandGroup("EMV Terminal",
                "Get Terminal Data", "Remove Terminal Data", "Save Terminal Data", "Set Major Term Config",
                "Get Terminal Config", "Set Config #1", "Set Config #2", "Set Config #3", "Set Config #4",
                "Set Config #5");
            addCommandGroup("EMV CAPK",
                "Retrieve CAPK", "Remove CAPK", "List CAPK", "Save CAPK", "Remove All CAPK",
                "Load Default CAPK", "Load CAPK From Disk");
            addCommandGroup("EMV CRL",
                "Remove CRL", "List CRL", "Save CRL", "Remove All CRL");
            addCommandGroup("ICC",
                "Power On ICC", "Power Off ICC", "Send APDU", "Get ICC Reader Status",
                "Enable ICC Passthrough", "Disable ICC Passthrough");
            addCommandGroup("CTLS Transaction",
                "Start CTLS Trans", "Cancel CTLS Trans", "Activate Transaction", "Approve Online CTLS Trans",
                "Burst Mode On", "Burst Mode Off", "Auto Poll", "Poll On Demand", "Send NFC Command",
                "Show ApplePay VAS Tags");
            addCommandGroup("CTLS AID / Groups / Terminal",
                "List CTLS AID", "Retrieve AID ", "Remove AID ", "Save AID ", "Get Terminal Data ",
                "Save Terminal Data ", "Get All Config Groups ", "Get Config Group ", "Remove Config Group ",
                "Reset Config Group", "Save Configuration Group");
            addCommandGroup("CTLS CAPK",
                "Retrieve CAPK ", "Remove CAPK ", "List CAPK ", "Save CAPK ", "Remove All CAPK ",
                "Load Default CAPK ", "Load CTLS CAPK From Disk ");
            addCommandGroup("Device AID / Terminal",
                "List ALL AIDs", "Get Terminal Data  ", "Save Terminal Data  ");
            addCommandGroup("PIN",
                "Capture PIN", "Prompt Key Input", "Prompt Amt Input", "Cancel PIN Entry",
                "Get Function Key", "Send Beep", "Get Pan");
            addCommandGroup("LCD Screens",
                "Create Screen", "Destroy Screen", "Clone Screen", "Show Screen", "Get Active Screen",
                "Add Button", "Add Text", "Add Image", "Add Ethernet", "Add LED", "Update Label",
                "Update Color", "Update Position", "Remove Object", "Get Button Event", "Store Screen Info",
                "Load Screen Info", "Clear Screen Info", "Get All Screens", "Get All Objects on Screen",
                "Query Screen by Name", "Query Object by Name", "Query Screen by ID", "Query Object by ID",
                "Display Message", "Clear Display", "Set Backlight");
            addCommandGroup("Media",
                "Play Audio", "Stop Audio", "Start QR Scan", "Stop QR Scan", "Start Camera Capture",
                "Stop Camera Capture", "Start Screen Saver");
            addCommandGroup("Device Information",
                "Firmware Version", "Bootloader Version", "Get RT1050 Firmware Version", "Ping Device",
                "Get Serial Number", "Terminal Info", "SDK Status", "Get Product Type", "Get Processor Type",
                "Get Hardware Information", "Get UID of MCU", "Get Module Version Information",
                "Get USB Boot Loader Information", "Get DRL Reader Risk Parameters", "Battery Voltage",
                "Update Device Firmware", "Update Device Firmware IP");
            addCommandGroup("Device Control",
                "Reset USB", "Reboot Device", "Enter Low Power Mode", "Disable Blue LED Sequence",
                "Enable Blue LED Sequence", "Turn Off Yellow LED", "Turn On Yellow LED", "Buzzer On/Off",
                "Get Light Sensor Value", "Set Self-Check Time", "Get Self-Check Time", "Set Swipe and Done",
                "Get Swipe and Done");
            addCommandGroup("Network / WiFi / BLE",
                "Set Network", "Get Network", "Get Ethernet Mac Address", "Get WiFi Mac Address",
                "Get BLE Mac Address", "Set Wifi Configuration", "Get Wifi Configuration",
                "Set Wireless Work Mode", "Get Wireless Work Mode", "Set BLE Parameters",
                "Reset BLE Password");
            addCommandGroup("Raw Commands",
                "Send NEO Command", "Send Data Command", "Interface Control");
            addCommandGroup("L100 Passthrough",
                "Enable L100 Passthrough", "Disable L100 Passthrough");
            addCommandGroup("File System",
                "Delete File", "Transfer File", "Delete Directory", "List Directory");
            addCommandGroup("Logs / Notifications",
                "Read Log", "Clear Log", "Enable Log", "Disable Log", "Start Listen Notifications",
                "Stop Listen Notifications");
            addCommandGroup("RKI",
                "Execute RKI", "RKI Rev B (DEMO)", "RKI Rev B (PRODUCTION)", "RKI Rev A (DEMO)",
                "RKI Rev A (PRODUCTION)", "PKI RKI (Demo)", "PKI RKI (Production)");
            addCommandGroup("TransArmor / Merchant",
                "Get TransArmor ID", "Set TransArmor ID", "Set TransArmor Encryption", "Set Merchant Record",
                "Get Merchant Record");
            addCommandGroup("IP Connections",
                "Established IP Sockets", "Start IP Connection Monitor", "Stop IP Connection Monitor");
            if (l100PassThroughEnabled())
            {
                addCommandGroup("L100 Commands",
                    "Send Data Command ", "Get Encrypted PIN", "Get Serial Number ", "Get Model Number",
                    "Get Key Status", "Set Date/Time", "Get Date/Time", "Enter Stop Mode", "Set Sleep Mode",
                    "Prompt Key Entry", "Prompt Amt Entry", "Cancel PIN Entry ", "Get Function Key ",
                    "Send Beep ", "Clear Line #", "Save Prompt", "Display Prompt", "Display Message ",
                    "Enable Backlight", "Disable Backlight", "Backlight Status", "Set Baud", "Get Baud",
                    "Clear Display ");
            }
        }

        private void addCommandGroup(string group, params string[] labels)
        {
            TreeNode parent = tvCommands.Nodes.Add(group);
            foreach (string label in labels)
            {
                parent.Nodes.Add(label);
            }
        }

        /// <summary>
        /// The L100 pass-through state of the current reader connection.
        /// </summary>
        private bool l100PassThroughEnabled()
        {
            return IDT_NEO2.L100PassThrough;
        }

        private void UniversalSDKDemo_Activated(object sender, EventArgs e)
        {
            refreshDevices();
        }

        private void btnClearLogs_Click(object sender, EventArgs e)
        {
            tbOutput.Clear();
            logOutput.Clear();
            lastProgressLine = null;
        }

        /// <summary>
        /// Opens the NEO II on the serial port chosen in the list, at the chosen baud rate. The
        /// port number is the digits that end the port name: "COM3" gives 3, "/dev/ttyS40" 40.
        /// </summary>
        private void rbVP6300Serial_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbNeo2Serial.Checked)
            {
                return;
            }
            string name = currentSerialPort == null ? "" : currentSerialPort;
            int start = name.Length;
            while (start > 0 && char.IsDigit(name[start - 1]))
            {
                start--;
            }
            if (start == name.Length)
            {
                tbOutput.AppendText("Select a serial port first\r\n");
                rbNeo2Serial.Checked = false;
                return;
            }
            int port = Convert.ToInt32(name.Substring(start));
            // "Default" (index 0) opens the port at 115200 baud.
            int baud = cbBaud.SelectedIndex > 0 ? Convert.ToInt32(cbBaud.SelectedItem) : IDT_Device.BAUD_RATE_115200;
            if (IDT_Device.useSerialPort(IDT_DEVICE_Types.IDT_DEVICE_NEO_II, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI, port, baud))
            {
                tbOutput.AppendText("NEO2 opened on serial port " + port + " at " + baud + " baud\r\n");
            }
            else
            {
                tbOutput.AppendText("NEO2 could not be opened on serial port " + port + "\r\n");
                rbNeo2Serial.Checked = false;
            }
            refreshDevices();
        }

        /// <summary>
        /// Makes the NEO II on USB the active device and rebuilds the command tree for it.
        /// </summary>
        private void rbVP6300_CheckedChanged(object sender, EventArgs e)
        {
            if (!rbNEO2.Checked || (IDT_Device.getDeviceType() == IDT_DEVICE_Types.IDT_DEVICE_NEO_II && IDT_Device.getConnectionType() == DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB))
            {
                return;
            }
            IDT_Device.setDeviceType(IDT_DEVICE_Types.IDT_DEVICE_NEO_II, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI, "");
            buildTreeView();
        }

        private void btnCloseSerial_Click(object sender, EventArgs e)
        {
            if (Profile.closeDevice(IDT_DEVICE_Types.IDT_DEVICE_NEO_II, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL, ""))
            {
                tbOutput.AppendText("Serial port closed\r\n");
            }
            else
            {
                tbOutput.AppendText("No serial port open\r\n");
            }
            rbNeo2Serial.Checked = false;
            refreshDevices();
        }

        private void btnSDKVersion_Click(object sender, EventArgs e)
        {
            tbOutput.AppendText("SDK Version: " + typeof(IDT_Device).Assembly.GetName().Version + "\r\n");
        }

        private void cbAutoAuthenticate_CheckedChanged(object sender, EventArgs e)
        {
            // Applied on toggle, with the tags of the authenticate box, as tbAuthenticate_TextChanged
            // does.
            IDT_Device.emv_autoAuthenticate(cbAutoAuthenticate.Checked, Common.getByteArray(tbAuthenticate.Text));
        }

        private void btnPINPadBack_Click(object sender, EventArgs e)
        {
            StringBuilder keys = pinMode ? pinDigits : codes;
            if (keys != null && keys.Length > 0)
            {
                keys.Length--;
            }
            SetOutputTextLCD(pinMode ? new string('*', pinDigits.Length) : (codes == null ? "" : codes.ToString()), false);
        }

        /// <summary>
        /// Ends the entry: a PIN is reported by its length only; other keys are reported as
        /// entered.
        /// </summary>
        private void btnPINPadEnter_Click(object sender, EventArgs e)
        {
            if (pinMode)
            {
                if (IDTechSoftwareDevice.emvCallbackInfo != null)
                {
                    IDTechSoftwareDevice.emvCallbackInfo.pin_pinMode = EMV_PIN_MODE.PIN_ENTERED_OFFLINE;
                }
                SetOutputText("PIN entered: " + pinDigits.Length + " digits\r\n");
                pinDigits.Clear();
                pinMode = false;
            }
            else
            {
                SetOutputText("Keys entered: " + codes + "\r\n");
                if (codes != null)
                {
                    codes.Clear();
                }
            }
            SetOutputTextLCD("WELCOME", false);
        }

        private void btnPINPadCancel_Click(object sender, EventArgs e)
        {
            if (pinMode && IDTechSoftwareDevice.emvCallbackInfo != null)
            {
                IDTechSoftwareDevice.emvCallbackInfo.pin_pinMode = EMV_PIN_MODE.NO_PIN_ENTERED;
            }
            pinMode = false;
            pinDigits.Clear();
            if (codes != null)
            {
                codes.Clear();
            }
            SetOutputText("Key entry cancelled\r\n");
            SetOutputTextLCD("WELCOME", false);
        }
    }
}
