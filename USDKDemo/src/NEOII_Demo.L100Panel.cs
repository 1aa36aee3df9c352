/*
 * Event handlers for the demo form's IP, LCD, PIN pad, device and EMV controls. Each handler turns
 * a click or control change into a single IDTechSDK controller call and writes the outcome to
 * tbOutput. IP handlers ask for an address with a VisualBasic InputBox, call IDT_Device or
 * IDT_NEO2, and call refreshDevices after a successful connect or a close. L100 handlers read
 * their parameters from text boxes and call IDT_L100.SharedController; any result other than
 * RETURN_CODE_DO_SUCCESS is printed as a hex code followed by errorCode.getErrorString. The
 * handlers share currentIPAddress, currentSerialPort and bypassCheck, and the EMV options are
 * pushed to IDT_Device as soon as their controls change.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Web;

using System.Net.Sockets;

using IDTechSDK;



namespace USDKDemo
{
    public partial class NEOII_Demo : System.Windows.Forms.Form
    {
        /// <summary>
        /// Asks for confirmation first. Only a Yes answer runs ip_autoConnectToSocket, and the
        /// "started" and "finished" lines wrap that call.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            DialogResult result1 = MessageBox.Show("Would you like to scan for IP devices as listed in NEO2_Devices.xml?", "Scan for devices",
                                                    MessageBoxButtons.YesNo);
            if (result1 == DialogResult.Yes)
            {
                tbOutput.AppendText("Scan started....\r\n");
                // Runs synchronously on the UI thread, so "Scan finished" is appended only after
                // the SDK call returns.
                IDT_Device.SharedController.ip_autoConnectToSocket();
                tbOutput.AppendText("Scan finished....\r\n");
            }
        }


        private void button7_Click(object sender, EventArgs e)
        {
            string defaultValue = "10.12.34.42";
            // Interaction.InputBox returns an empty string when the dialog is cancelled, so the
            // length check below covers both Cancel and a blank entry.
            string ipAddress = Microsoft.VisualBasic.Interaction.InputBox("What IP Address Is NEO 2 Device Located At?", "IP Address", defaultValue, -1, -1);

            if (ipAddress.Length == 0)
            {
                tbOutput.AppendText("No IP Address specified.  \r\n");
                return;
            }

            // Connects as an IDT_DEVICE_KIOSK_IV over DEVICE_PROTOCOL_SSI, with the useSSL
            // checkbox deciding whether SSL is requested. Only a true result refreshes the device
            // list; a false result is logged and nothing else changes.
            bool result = IDT_Device.SharedController.ip_connectToSocket(ipAddress, useSSL.Checked, 1, IDT_DEVICE_Types.IDT_DEVICE_KIOSK_IV, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI);
            if (result)
            {
                refreshDevices();
            }
            else
            {
                tbOutput.AppendText("Attempted connection to \"" + ipAddress + "\" failed.  \r\n");
            }
        }


        /// <summary>
        /// Same confirmation and auto-connect scan as button6_Click, bound to a different control
        /// event.
        /// </summary>
        private void button6_Click_1(object sender, EventArgs e)
        {
            DialogResult result1 = MessageBox.Show("Would you like to scan for IP devices as listed in NEO2_Devices.xml?", "Scan for devices",
                                                    MessageBoxButtons.YesNo);
            if (result1 == DialogResult.Yes)
            {
                tbOutput.AppendText("Scan started....\r\n");
                IDT_Device.SharedController.ip_autoConnectToSocket();
                tbOutput.AppendText("Scan finished....\r\n");
            }
        }

        /// <summary>
        /// Closes the socket for an IP address the user confirms. The prompt is pre-filled with the
        /// currently selected address when one is set.
        /// </summary>
        private void button5_Click_1(object sender, EventArgs e)
        {

            String defaultValue = currentIPAddress;
            if ((currentIPAddress == null) || (currentIPAddress.Length == 0))
            {
                defaultValue = "10.12.32.98";
            }

            string closeIPAddress = Microsoft.VisualBasic.Interaction.InputBox("What IP Address Is NEO 2 Device To Close Located At?", "Close IP Address", defaultValue, -1, -1);

            if (closeIPAddress.Length == 0)
            {
                tbOutput.AppendText("No IP Address specified.  \r\n");
                return;
            }

            // Closes through the static IDT_Device call with the same device and protocol types
            // used to open. refreshDevices then runs whatever the outcome, because this call's
            // return value is not checked.
            IDT_Device.ip_closeSocket(closeIPAddress, IDT_DEVICE_Types.IDT_DEVICE_KIOSK_IV, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI);
            refreshDevices();
        }

        /// <summary>
        /// Makes the chosen list entry the active IP device. Nothing happens while bypassCheck is
        /// set, so code can repopulate iplist without triggering setDeviceType.
        /// </summary>
        private void iplist_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (bypassCheck) return;

            // Written as two comparisons but means SelectedIndex >= 0. The -1 case (no selection)
            // is skipped.
            if ((iplist.SelectedIndex == 0) || (iplist.SelectedIndex > 0))
            {
                string newValue = (String)iplist.SelectedValue;
                if (!newValue.Equals(currentIPAddress))
                {
                    currentIPAddress = newValue;
                    // Switches the SDK to a KIOSK_IV device over the IP interface with the SSI
                    // protocol, addressed by the newly stored currentIPAddress.
                    IDT_Device.setDeviceType(IDT_DEVICE_Types.IDT_DEVICE_KIOSK_IV, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP,
                                            DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI, currentIPAddress);

                }
            }
        }

        /// <summary>
        /// Keeps a text box holding only text that Convert.ToInt32 accepts. Any failing parse
        /// clears the entire box, not just the last character typed.
        /// </summary>
        private void screenIDT_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tmp = (TextBox)sender;
            try
            {
                // The result is thrown away; the call is only a test. FormatException (for example
                // "12a" or an empty string) and OverflowException (for example "3000000000", which
                // exceeds int range) both reach the catch.
                Convert.ToInt32(tmp.Text);
            }
            catch (Exception)
            {
                //I don't care what exception this was, something was there that wasn't an integer,
                //and we need to reset it
                tmp.Text = "";
            }
        }


        /// <summary>
        /// Stores just the port number. Replace removes every "COM" occurrence, so "COM3" becomes
        /// "3".
        /// </summary>
        private void serialPortCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentSerialPort = ((String)serialPortCB.SelectedItem).Replace("COM", "");
        }

        /// <summary>
        /// Reads the configured baud rate through the L100 controller and prints it by matching it
        /// against BAUD_RATE_TYPES values cast to int.
        /// </summary>
        private void btnGetBaud_Click(object sender, EventArgs e)
        {
            int baudrate = 0;
            RETURN_CODE rt = IDT_L100.SharedController.config_getBaudRate(ref baudrate);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                // There is no default case. A returned value that matches none of the six listed
                // constants prints nothing, even though the call succeeded.
                switch (baudrate)
                {
                    case (int)BAUD_RATE_TYPES.BR_2400:
                        tbOutput.AppendText("Baud Rate 2400\r\n");
                        break;
                    case (int)BAUD_RATE_TYPES.BR_4800:
                        tbOutput.AppendText("Baud Rate 4800\r\n");
                        break;
                    case (int)BAUD_RATE_TYPES.BR_9600:
                        tbOutput.AppendText("Baud Rate 9600\r\n");
                        break;
                    case (int)BAUD_RATE_TYPES.BR_19200:
                        tbOutput.AppendText("Baud Rate 19200\r\n");
                        break;
                    case (int)BAUD_RATE_TYPES.BR_38400:
                        tbOutput.AppendText("Baud Rate 38400\r\n");
                        break;
                    case (int)BAUD_RATE_TYPES.BR_115200:
                        tbOutput.AppendText("Baud Rate 115200\r\n");
                        break;
                }
            }
            else
            {
                // The same error format is used throughout this file. rt is cast to ushort and
                // printed as uppercase hex with no padding, so a code of 0x0F02 appears as "0xF02"
                // followed by its description.
                tbOutput.AppendText("Get Baud failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnclearDisplay_Click2(object sender, EventArgs e)
        {

            // Unlike the other LCD handlers, this goes through IDT_Device.SharedController rather
            // than IDT_L100, and it takes no parameters.
            RETURN_CODE rt = IDT_Device.SharedController.lcd_clearAllLines();
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Clear Display Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Clear Line Number failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        /// <summary>
        /// Maps the combo box index to the SDK's baud value. Indexes -1 (no selection), 0, 4 and 7
        /// are rejected before any device call.
        /// </summary>
        private void btnSetBaud_Click(object sender, EventArgs e)
        {
            int baudrate = 0;
            int baudIndex = cbsetBaud.SelectedIndex;
            switch (baudIndex)
            {
                case -1:
                case 0:
                case 4:
                case 7:
                    tbOutput.AppendText("Invalid Baud Rate Selected\r\n");
                    return;
                default:
                    break;
            }
            //Because of discontinuitites between the combo box and the values
            //expected in the function, we have to normalize the
            //values we will use.
            baudrate = baudIndex + 1;

            RETURN_CODE rt = IDT_L100.SharedController.config_setBaudRate(baudrate);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Set Baud Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Set Baud failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnbacklightStatus_Click(object sender, EventArgs e)
        {
            bool isEnabled = false;
            // isEnabled is passed by ref and read only when the call succeeds. On failure its
            // initial false is never printed.
            RETURN_CODE rt = IDT_L100.SharedController.lcd_getBacklightStatus(ref isEnabled);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Backlight status: " + (isEnabled == true ? "ENABLED" : "DISABLED") + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get backlight status failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btndisableBacklight_Click(object sender, EventArgs e)
        {

            // The single lcd_enableBacklight call handles both directions; false turns the
            // backlight off here, and true in the next handler turns it on.
            RETURN_CODE rt = IDT_L100.SharedController.lcd_enableBacklight(false);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Backlight Disabled Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Backlight Disabled failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnenableBacklight_Click(object sender, EventArgs e)
        {

            RETURN_CODE rt = IDT_L100.SharedController.lcd_enableBacklight(true);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Backlight Enabled Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Backlight Enabled failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btndisplayMessage_Click2(object sender, EventArgs e)
        {
            // Only the line number is required here; the existing note below covers the message
            // text.
            if (tblcdLine.Text.Length == 0)
            {
                tbOutput.AppendText("Missing Required Parameters\r\n");
                return;
            }

            // The message text may be empty.
            int lineNumber;
            // If readLineNumber returns false the handler stops before any device call. lineNumber
            // is used only after a true result.
            if (!readLineNumber(out lineNumber))
                return;
            RETURN_CODE rt = IDT_L100.SharedController.lcd_displayMessage(lineNumber, tbLCDMessage.Text);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Display Message Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Display Message failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btndisplayPrompt_Click(object sender, EventArgs e)
        {
            // Both the prompt id and the line number must be non-empty. Emptiness is the only
            // check, so non-numeric prompt text makes Convert.ToInt32 throw FormatException out of
            // the handler.
            if ((tbLCDPrompt.Text.Length == 0) ||
                (tblcdLine.Text.Length == 0))
            {
                tbOutput.AppendText("Missing Required Parameters\r\n");
                return;
            }

            int lineNumber;
            if (!readLineNumber(out lineNumber))
                return;
            // Arguments go prompt id first, then line number. This is the reverse of
            // lcd_displayMessage above, where the line number comes first.
            RETURN_CODE rt = IDT_L100.SharedController.lcd_displayPrompt(Convert.ToInt32(tbLCDPrompt.Text), lineNumber);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Save Prompt Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Save Prompt failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnsavePrompt_Click(object sender, EventArgs e)
        {
            // Stores tbLCDMessage.Text under the numeric prompt id so lcd_displayPrompt can later
            // show it by id. Only the id is required; the message may be empty.
            if (tbLCDPrompt.Text.Length == 0)
            {
                tbOutput.AppendText("Missing Required Parameters\r\n");
                return;
            }

            RETURN_CODE rt = IDT_L100.SharedController.lcd_savePrompt(Convert.ToInt32(tbLCDPrompt.Text), tbLCDMessage.Text);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Save Prompt Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Save Prompt failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnclearLineNumber_Click(object sender, EventArgs e)
        {
            if (tblcdLine.Text.Length == 0)
            {
                tbOutput.AppendText("Missing Required Parameters\r\n");
                return;
            }

            int lineNumber;
            if (!readLineNumber(out lineNumber))
                return;
            // Clears the single line read by readLineNumber, even though the SDK method is named
            // lcd_clearDisplay. The all-lines clear is in btnclearDisplay_Click2.
            RETURN_CODE rt = IDT_L100.SharedController.lcd_clearDisplay(lineNumber);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Clear Line Number Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Clear Line Number failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnbeep_Click2(object sender, EventArgs e)
        {
            // Frequency and duration must both be present. Each is converted with Convert.ToInt32
            // and passed in that order.
            if ((tbFrequency.Text.Length == 0) ||
                (tbDuration.Text.Length == 0))
            {
                tbOutput.AppendText("Missing Required Parameters\r\n");
                return;
            }

            RETURN_CODE rt = IDT_L100.SharedController.pin_sendBeep(Convert.ToInt32(tbFrequency.Text), Convert.ToInt32(tbDuration.Text));
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Beep  successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Beep failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btngetFunctionKey_Click2(object sender, EventArgs e)
        {

            // Only the return code is reported here. No key value is read back in this handler.
            RETURN_CODE rt = IDT_L100.SharedController.pin_getFunctionKey();
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Get Function Key  successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Function Key failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnCancelPIN_Click2(object sender, EventArgs e)
        {

            RETURN_CODE rt = IDT_L100.SharedController.pin_cancelPINEntry();
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Cancel PIN Entry  successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Cancel PIN Entry failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnpinAmountEntry_Click(object sender, EventArgs e)
        {

            // No emptiness check precedes these conversions. If any of the four boxes is blank or
            // non-numeric, Convert.ToInt32 throws before the device is contacted.
            RETURN_CODE rt = IDT_L100.SharedController.pin_promptForAmountInput(Convert.ToInt32(tbMessageID.Text), Convert.ToInt32(tbLanguageID.Text),
                Convert.ToInt32(tbMinLength.Text), Convert.ToInt32(tbMaxLength.Text));
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Prompt for Key Entry Command Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Prompt for Key Entry Command Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnpinKeyEntry_Click(object sender, EventArgs e)
        {

            // Uses the same four numeric boxes as the amount prompt. cbMaskInput.Checked is added
            // as the third argument, between the language id and the minimum length.
            RETURN_CODE rt = IDT_L100.SharedController.pin_promptForKeyInput(Convert.ToInt32(tbMessageID.Text), Convert.ToInt32(tbLanguageID.Text),
                cbMaskInput.Checked, Convert.ToInt32(tbMinLength.Text), Convert.ToInt32(tbMaxLength.Text));
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Prompt for Key Entry Command Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Prompt for Key Entry Command Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnsetSleepMode_Click(object sender, EventArgs e)
        {
            int timeInMinutes = 0;
            // A bare catch covers both non-numeric text and values outside int range. Either one
            // reports "Invalid value entered" and skips the device call.
            try
            {
                timeInMinutes = Convert.ToInt32(tbSleepMode.Text);
            }
            catch
            {
                tbOutput.AppendText("Invalid value entered\r\n");
                return;
            }

            RETURN_CODE rt = IDT_L100.SharedController.device_setSleepModeTime(timeInMinutes);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Set Sleep Mode  successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Set Sleep Mode failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnenterSleepMode_Click(object sender, EventArgs e)
        {

            // Although the button is named for sleep mode, it calls device_enterStopMode and
            // reports "Stop Mode".
            RETURN_CODE rt = IDT_L100.SharedController.device_enterStopMode();
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Enter Stop Mode  successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Enter Stop Mode failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnsetDateTime_Click(object sender, EventArgs e)
        {

            // Takes no arguments from the form; whatever time the SDK sets is chosen inside
            // device_setDateTime.
            RETURN_CODE rt = IDT_L100.SharedController.device_setDateTime();
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Set Date Time Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Set Date Time Unsuccessful0x" + string.Format("{0:X}", (ushort)rt) + ": "
                     + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btngetDateTime_Click(object sender, EventArgs e)
        {
            byte[] rData = null;

            RETURN_CODE rt = IDT_L100.SharedController.device_getDateTime(ref rData);
            // The hex conversion runs only when the call succeeds and returns data. A success code
            // with a null buffer takes the else branch, which reports rt as it is.
            if ((rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS) && (rData != null))
            {
                tbOutput.AppendText("Get Date Time Successful " + Common.getHexStringFromBytes(rData) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Date Time Unsuccessful0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }

        }

        /// <summary>
        /// Reports six key slots from the first six response bytes, so it expects rData to hold at
        /// least six bytes. In every slot, 0x01 prints Loaded.
        /// </summary>
        private void btnGetKeyStatus_Click(object sender, EventArgs e)
        {
            byte[] rData = null;

            RETURN_CODE rt = IDT_L100.SharedController.device_getKeyStatus(ref rData);
            if ((rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS) && (rData != null))
            {
                tbOutput.AppendText("Get Key Status Error successful\r\n");
                // Slots 0, 3, 4 and 5 have three states: 0x01 Loaded, 0xFF STOP, and anything else
                // NOT Loaded. For example, 0x00 prints "PIN DUKPT Key NOT Loaded".
                if (rData[0] == 0x01)
                    tbOutput.AppendText("PIN DUKPT Key Loaded\r\n");
                else if (rData[0] == 0xFF)
                    tbOutput.AppendText("PIN DUKPT Key STOP\r\n");
                else
                    tbOutput.AppendText("PIN DUKPT Key NOT Loaded\r\n");

                // The master and session key slots (bytes 1 and 2) have no STOP case. For these,
                // 0xFF falls into NOT Loaded.
                if (rData[1] == 0x01)
                    tbOutput.AppendText("PIN Master Key Loaded\r\n");
                else
                    tbOutput.AppendText("PIN Master Key NOT Loaded\r\n");

                if (rData[2] == 0x01)
                    tbOutput.AppendText("PIN Session Key Loaded\r\n");
                else
                    tbOutput.AppendText("PIN Session Key NOT Loaded\r\n");

                if (rData[3] == 0x01)
                    tbOutput.AppendText("MSR DUKPT Key Loaded\r\n");
                else if (rData[3] == 0xFF)
                    tbOutput.AppendText("MSR DUKPT Key STOP\r\n");
                else
                    tbOutput.AppendText("MSR DUKPT Key NOT Loaded\r\n");

                if (rData[4] == 0x01)
                    tbOutput.AppendText("ICC DUKPT Key Loaded\r\n");
                else if (rData[4] == 0xFF)
                    tbOutput.AppendText("ICC DUKPT Key STOP\r\n");
                else
                    tbOutput.AppendText("ICC DUKPT Key NOT Loaded\r\n");

                if (rData[5] == 0x01)
                    tbOutput.AppendText("Admin Key Loaded\r\n");
                else if (rData[5] == 0xFF)
                    tbOutput.AppendText("Admin Key STOP\r\n");
                else
                    tbOutput.AppendText("Admin Key NOT Loaded\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Key Status Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnModelNumber_Click(object sender, EventArgs e)
        {
            String Model = "";
            // Model is filled through ref and printed only on success. If the call fails, its
            // empty initial value is never shown.
            RETURN_CODE rt = IDT_L100.SharedController.config_getModelNumber(ref Model);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Model Number: " + Model + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Model Number Fail Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnGetSerialNumber_Click2(object sender, EventArgs e)
        {
            String SN = "";
            RETURN_CODE rt = IDT_L100.SharedController.config_getSerialNumber(ref SN);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Serial Number: " + SN + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Serial Number Fail Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnEncryptedPIN_Click(object sender, EventArgs e)
        {

            // Every argument is a fixed literal, so this button always sends the same request no
            // matter what is on the form.
            RETURN_CODE rt = IDT_L100.SharedController.pin_getEncryptedPIN(1, "4111111111111111", "ENTER PIN", 30);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Enter Pin Executed Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Enter Pin Executed failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        private void btnReboot_Click(object sender, EventArgs e)
        {

            RETURN_CODE rt = IDT_L100.SharedController.device_rebootDevice();
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("USB Reboot successfully\r\n");
            }
            else
            {
                tbOutput.AppendText("USB Reboot failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
            }
        }



        /// <summary>
        /// Sends the raw command text in tbCommand and shows the response twice: as hex, and as a
        /// filtered ASCII string.
        /// </summary>
        private void btnSendDataCommand_Click2(object sender, EventArgs e)
        {
            // An empty command returns silently with no output line.
            if (tbCommand.Text.Length == 0)
                return;

            tbCommand.Text.Replace(" ", "");

            byte[] bResponse = new byte[0];
            // These shared IDTechComm flags are assigned before the send so they reflect the radio
            // buttons at the moment the command goes out.
            IDTechComm.calcNextITP = rbITP.Checked;
            IDTechComm.calcNextNGA = rbNGA.Checked;
            // rbNGA.Checked is also passed directly. The timeout comes from tbTimout through
            // Convert.ToInt32, which throws on non-numeric text.
            RETURN_CODE rt = IDT_L100.SharedController.device_sendDataCommand_ext(tbCommand.Text, rbNGA.Checked, ref bResponse,
                                                               Convert.ToInt32(tbTimout.Text), cbNoResponse.Checked);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                // The hex line must be written before the filter loop below, because that loop
                // overwrites bResponse in place.
                tbOutput.AppendText("Send Command Response HEX: " + Common.getHexStringFromBytes(bResponse) + "\r\n");
                // filter the ascii string because not printable character may be part of Hex string.  
                // We will replace all not printable characters with question mark to prevent corrupt tbOutput window.
                for (int i = 0; i < bResponse.Length; i++)
                {
                    // Keeps only bytes 0x20 through 0x7D. For example, 0x0A and 0x7E each become
                    // '?' (0x3F), while 0x41 stays 'A'.
                    if ((bResponse[i] < 0x20) || (bResponse[i] > 0x7D))
                        bResponse[i] = 0x3f; // replace with ?
                }
                // After filtering, every byte is below 0x80, so UTF-8 decoding yields exactly one
                // character per byte.
                tbOutput.AppendText("Send Command Response ASCII: " + Encoding.UTF8.GetString(bResponse) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Send Command Fail Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": "
                    + errorCode.getErrorString(rt) + "\r\n");
                // Called only on failure, after the basic error line, so any extended error detail
                // appears beneath it.
                checkLastExtendedErrorCode();
            }
        }

        private void panelLCD_Paint(object sender, PaintEventArgs e)
        {

        }


        /// <summary>
        /// Puts a NEO 2 device at the given IP into standby. The default prompt value is chosen the
        /// same way as in button5_Click_1.
        /// </summary>
        private void button9_Click(object sender, EventArgs e)
        {
            String defaultValue = currentIPAddress;
            if ((currentIPAddress == null) || (currentIPAddress.Length == 0))
            {
                defaultValue = "10.12.32.98";
            }

            string closeIPAddress = Microsoft.VisualBasic.Interaction.InputBox("What IP Address Is NEO 2 Device To Put Into Standby Located At?", "Close IP Address", defaultValue, -1, -1);

            if (closeIPAddress.Length == 0)
            {
                tbOutput.AppendText("No IP Address specified.  \r\n");
                return;
            }

            // Goes through IDT_NEO2.SharedController, not IDT_Device. No refreshDevices call
            // follows.
            RETURN_CODE rc = IDT_NEO2.SharedController.device_enterStandbyMode(closeIPAddress);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Standby Mode Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Standby Mode Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": "
                    + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        private void button10_Click(object sender, EventArgs e)
        {
            String defaultValue = "782079001028";

            string macAddress = Microsoft.VisualBasic.Interaction.InputBox("What MAC Address To Wake?", "MAC Address", defaultValue, -1, -1);

            // Only the length is checked: exactly 12 characters passes whatever they are, and
            // anything else, including a cancelled dialog, is rejected.
            if (macAddress.Length != 12)
            {
                tbOutput.AppendText("Invalid MAC address.  \r\n");
                return;
            }

            // Both wake handlers call the same static method and fill only one of its two
            // arguments. Here the MAC address is given and the IP address is an empty string.
            RETURN_CODE rc = IDT_NEO2.device_wakeDevice(macAddress, "");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Wake Executed Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Wake  Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": "
                    + errorCode.getErrorString(rc) + "\r\n");
            }

        }

        private void button11_Click(object sender, EventArgs e)
        {
            String defaultValue = "10.12.34.42";

            string ipAddress = Microsoft.VisualBasic.Interaction.InputBox("What IP Address To Wake?", "!P Address", defaultValue, -1, -1);

            if (ipAddress.Length == 0)
            {
                tbOutput.AppendText("Invalid IP address.  \r\n");
                return;
            }

            // Mirror of button10_Click: the MAC argument is empty and the typed IP address is
            // passed second.
            RETURN_CODE rc = IDT_NEO2.device_wakeDevice("", ipAddress);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Wake Executed Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Wake  Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": "
                    + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        private void cbAutoComplete_CheckedChanged(object sender, EventArgs e)
        {
            // These two checkboxes mirror each other. CheckedChanged fires only when the value
            // actually changes, so the return assignment sets an equal value and the echo stops
            // after one round.
            cbAutoCompleteCtls.Checked = cbAutoComplete.Checked;
        }

        private void cbAutoCompleteCtls_CheckedChanged(object sender, EventArgs e)
        {
            cbAutoComplete.Checked = cbAutoCompleteCtls.Checked;
        }

        /// <summary>
        /// Runs on every keystroke. Each partial edit is parsed with Common.getByteArray and sent
        /// straight to the SDK along with the current cbAutoAuthenticate state.
        /// </summary>
        private void tbAuthenticate_TextChanged(object sender, EventArgs e)
        {
            byte[] authenticateRespTag = Common.getByteArray(tbAuthenticate.Text);
            IDT_Device.emv_autoAuthenticate(cbAutoAuthenticate.Checked, authenticateRespTag);
        }

        private void cbAllowFallback_CheckedChanged(object sender, EventArgs e)
        {
            // Pushes the checkbox state to the SDK immediately on each change, with no device call
            // result reported to tbOutput.
            IDT_Device.emv_allowFallback(cbAllowFallback.Checked);
        }

        private void cbForceOnline_CheckedChanged(object sender, EventArgs e)
        {
            // Same immediate push as the fallback option: the forceOnline setting follows the
            // checkbox each time it changes.
            IDT_Device.emv_forceOnline(cbForceOnline.Checked);
        }

        #region useless code gen by Visual Studio
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose (disposing true) and only if it
            // was created. base.Dispose runs in every case so the Form releases its own handle.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion useless code gen by Visual Studio
    }
}
