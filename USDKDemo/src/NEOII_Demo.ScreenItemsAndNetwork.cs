/*
 * Handlers for one form that read values from text boxes or input dialogs, send them to the reader
 * through the SDK's shared controller, and write the outcome to the tbOutput log. They cover LCD
 * screen items (buttons, text, images, screens), network, Wi-Fi and wireless settings, swipe and
 * done switch values, IP socket monitoring, and showing or hiding the parameter panels for the
 * command chosen in the tree view. Each device call returns a RETURN_CODE. SUCCESS prints a result
 * line. Any other code prints the value in hex with its error string and then calls
 * checkLastExtendedErrorCode. The methods share no state except the form's controls and the
 * command field set in tvCommands_AfterSelect.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using Microsoft.VisualBasic;
using System.Reflection;
using System.Net.Sockets;
using System.Diagnostics;
using IDTechSDK;

namespace USDKDemo
{
    public partial class NEOII_Demo : Form
    {
        /// <summary>
        /// Creates an LCD button on the screen named in screenIDT. The SDK fills item with the
        /// screen and object IDs it assigns, and those IDs are echoed to the log. ButtonCallback is
        /// handed to the SDK together with the request.
        /// </summary>
        private void addButton()
        {
            // Only empty text is rejected here. The later Convert calls throw FormatException or
            // OverflowException for non-numeric or out-of-range text, such as an alignment of 300,
            // which does not fit a byte. Nothing in this method catches those exceptions.
            if ((screenIDT.Text.Length == 0) || (objectIDt.Text.Length == 0) || (alignmentT.Text.Length == 0) || (xt.Text.Length == 0) || (yt.Text.Length == 0) || (labelt.Text.Length == 0))
            {
                tbOutput.AppendText("Parameters not valid.\r\n");
                return;
            }
            // The IP value is read from the form and passed as the last argument of every LCD
            // call, so the request goes to the device that the form has selected.
            String IPString = getIPValue();

            lcdItem item = new lcdItem();
            // The button type is the combo index plus one. The first entry (index 0) is sent as 1.
            // With nothing selected, SelectedIndex is -1 and the value sent is 0.
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_addButton(screenIDT.Text, objectIDt.Text, Convert.ToByte(buttonCB.SelectedIndex + 1), Convert.ToByte(alignmentT.Text), Convert.ToUInt16(xt.Text), Convert.ToUInt16(yt.Text), labelt.Text, ref item, ButtonCallback, IPString);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Create button successful.  Assigned Screen: " + item.screenID.ToString() + " / ID: " + item.objectID.ToString() + "\r\n");
            }
            else
            {
                // The code is cast to ushort and formatted with {0:X}, which gives uppercase hex
                // with no padding. A code whose numeric value is 10 prints as "0xA".
                tbOutput.AppendText("Create  Button failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                // Runs only after a failed call, so the extended error is looked up for the
                // command that just failed.
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Adds a text item to an LCD screen. It needs ten fields, four more than a button: width,
        /// height, font ID and color.
        /// </summary>
        private void addText()
        {
            // Every field listed here must be non-empty before any conversion runs. Width and
            // height must parse as UInt16 (0 to 65535) and the font ID as a byte.
            if ((screenIDT.Text.Length == 0) || (objectIDt.Text.Length == 0) || (alignmentT.Text.Length == 0) || (xt.Text.Length == 0) || (yt.Text.Length == 0) || (widtht.Text.Length == 0) || (heightt.Text.Length == 0) || (fontidt.Text.Length == 0) || (colort.Text.Length == 0) || (labelt.Text.Length == 0))
            {
                tbOutput.AppendText("Parameters not valid.\r\n");
                return;
            }
            String IPString = getIPValue();

            lcdItem item = new lcdItem();
            // Common.getByteArray converts the color text to bytes. The label text is passed
            // through as entered.
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_addText(screenIDT.Text, objectIDt.Text, Convert.ToByte(alignmentT.Text), Convert.ToUInt16(xt.Text), Convert.ToUInt16(yt.Text), Convert.ToUInt16(widtht.Text), Convert.ToUInt16(heightt.Text), Convert.ToByte(fontidt.Text), Common.getByteArray(colort.Text), labelt.Text, ref item, IPString);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Create text successful.  Assigned Screen: " + item.screenID.ToString() + " / ID: " + item.objectID.ToString() + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Create Text failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Adds an image item. It takes the same six required fields as addButton, and the label
        /// text is passed as the image argument.
        /// </summary>
        private void addImage()
        {
            if ((screenIDT.Text.Length == 0) || (objectIDt.Text.Length == 0) || (alignmentT.Text.Length == 0) || (xt.Text.Length == 0) || (yt.Text.Length == 0) || (labelt.Text.Length == 0))
            {
                tbOutput.AppendText("Parameters not valid.\r\n");
                return;
            }
            String IPString = getIPValue();

            lcdItem item = new lcdItem();
            // This call goes through IDT_Device.SharedController, not IDT_NEO2. The arguments
            // still follow the pattern of the other add methods.
            RETURN_CODE rt = IDT_Device.SharedController.lcd_addImage(screenIDT.Text, objectIDt.Text, Convert.ToByte(alignmentT.Text), Convert.ToUInt16(xt.Text), Convert.ToUInt16(yt.Text), labelt.Text, ref item, IPString);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Create Image successful.  Assigned Screen: " + item.screenID.ToString() + " / ID: " + item.objectID.ToString() + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Create Image failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Asks the device for the most recent button event and fills the five ref locals from the
        /// reply.
        /// </summary>
        private void getButtonEvent()
        {
            UInt16 buttonID = 0;
            UInt16 screenID = 0;
            String screenName = "";
            String buttonName = "";
            Boolean isLongPress = false;
            String IPString = getIPValue();
            // All five outputs start at zero, empty or false, so anything the call does not set is
            // still at that starting value when it is checked below.
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_getButtonEvent(ref screenID, ref buttonID, ref screenName, ref buttonName, ref isLongPress, IPString);
            if (rt == RETURN_CODE.SUCCESS)
            {
                // A successful call with an empty screen name means no button has been pressed. In
                // that case the IDs are not printed.
                if (screenName == "")
                {
                    tbOutput.AppendText("No Button Clicked\r\n");
                }
                else
                {
                    tbOutput.AppendText("Last Clicked Screen ID: " + screenID.ToString() + "\r\n");
                    tbOutput.AppendText("Last Clicked Button ID: " + buttonID.ToString() + "\r\n");
                    tbOutput.AppendText("Last Clicked Screen Name: " + screenName + "\r\n");
                    tbOutput.AppendText("Last Clicked Button Name: " + buttonName + "\r\n");
                    // The long-press flag is printed as a separate line after the IDs and names.
                    if (isLongPress == true)
                    {
                        tbOutput.AppendText("Last Clicked Button is Long Press: true\r\n");
                    }
                    else
                    {
                        tbOutput.AppendText("Last Clicked Button is Long Press: false\r\n");
                    }
                }
            }
            else
            {
                tbOutput.AppendText("Last Clicked Button failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Prompts for a screen name and asks the device to display that screen.
        /// </summary>
        private void showScreen()
        {
            String IPString = getIPValue();
            // Interaction.InputBox returns an empty string when the dialog is cancelled. Cancel
            // and an empty entry therefore take the same early return.
            String screenName = Interaction.InputBox("Please enter screen name to display.", "Display Screen", "", -1, -1);
            if (screenName.Length == 0)
            {
                tbOutput.AppendText("No screen specified.  \r\n");
                return;
            }
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_showScreen(screenName, IPString);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Show Screen Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Show Screen failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Removes one item from a screen. It asks for two names, one after the other, and stops at
        /// the first one left empty.
        /// </summary>
        private void removeObject()
        {
            String IPString = getIPValue();
            // The dialogs start with "0" filled in, so pressing OK without editing sends "0" as
            // the name.
            String screenName = Interaction.InputBox("Please enter screen name", "Remove Object", "0", -1, -1);
            if (screenName.Length == 0)
            {
                tbOutput.AppendText("No Screen Name Specified.  \r\n");
                return;
            }
            String objectName = Interaction.InputBox("Please enter object name", "Remove Object", "0", -1, -1);
            if (objectName.Length == 0)
            {
                tbOutput.AppendText("No Object Name Specified.  \r\n");
                return;
            }
            // The screen name and the object name are sent exactly as typed.
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_removeItem(screenName, objectName, IPString);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Remove Item Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Remove Item failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads one MAC address. The parameter selects the interface: 0 Ethernet, 1 Wi-Fi, 2 BLE.
        /// </summary>
        private void getMacAddress(byte parameter)
        {
            String IPString = getIPValue();
            byte[] macAddress = null;
            // rt starts as SUCCESS. For a parameter outside 0 to 2, no device call is made and the
            // success branch runs with macAddress still null.
            RETURN_CODE rt = RETURN_CODE.SUCCESS;

            // These are three separate if statements, not else-ifs. Because the values differ, at
            // most one of them runs.
            if (parameter == 0)
            {
                rt = IDT_NEO2.SharedController.config_getEthernetMACAddress(ref macAddress, IPString);
            }
            if (parameter == 1)
            {
                rt = IDT_NEO2.SharedController.config_getWiFiMACAddress(ref macAddress, IPString);
            }
            if (parameter == 2)
            {
                rt = IDT_NEO2.SharedController.config_getBLEMACAddress(ref macAddress, IPString);
            }

            if (rt == RETURN_CODE.SUCCESS)
            {
                // The returned bytes are shown as a hex string through
                // Common.getHexStringFromBytes.
                tbOutput.AppendText("Mac Address = " + Common.getHexStringFromBytes(macAddress) + " \r\n");
            }
            else
            {
                tbOutput.AppendText("Get Mac Address Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Sends the Ethernet settings from the panel. The Static radio button chooses a static
        /// address over DHCP.
        /// </summary>
        private void setNetwork()
        {
            // Unlike the LCD calls, no IP string is passed. All five values go to the device as
            // raw text, with no local format check.
            RETURN_CODE rt = IDT_NEO2.SharedController.config_setNetworkConfiguration(btnStatic.Checked, tbNetworkAddress.Text, tbNetworkSubnet.Text, tbNetworkGateway.Text, tbNetworkDNS.Text);
            if (rt == RETURN_CODE.SUCCESS)
            {
                // As the message says, the new settings apply only after the device reboots. A
                // getNetwork call before then may not show them.
                tbOutput.AppendText("Set Network Success.  Will be valid on next reboot  \r\n");

            }
            else
            {
                tbOutput.AppendText("Set Network Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads the Ethernet configuration into locals that start as null and prints each one.
        /// </summary>
        private void getNetwork()
        {
            bool isStatic = false;
            String address = null;
            String subnet = null;
            String gateway = null;
            String dns = null;

            RETURN_CODE rt = IDT_NEO2.SharedController.config_getNetworkConfiguration(ref isStatic, ref address, ref subnet, ref gateway, ref dns);
            if (rt == RETURN_CODE.SUCCESS)
            {
                // isStatic decides whether the log says static addressing or DHCP. The four
                // address values are printed either way.
                if (isStatic == true)
                {
                    tbOutput.AppendText("Static Address \r\n");
                }
                else
                {
                    tbOutput.AppendText("DHCP \r\n");
                }
                tbOutput.AppendText("IP Address = " + address + "\r\n");
                tbOutput.AppendText("Subnet = " + subnet + "\r\n");
                tbOutput.AppendText("Gateway = " + gateway + "\r\n");
                tbOutput.AppendText("DNS = " + dns + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Network Address Failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Prompts for a six-character string and splits it into three two-character decimal
        /// values: swipe, done and delay.
        /// </summary>
        private void setSwipeandDone()
        {
            String Value = Interaction.InputBox("Please set Swipe button value and Done button value (The value length are three bytes)", "Set Button Value", "000000", -1, -1);
            // The length check comes before any parsing, so "0101" or "0101055" is rejected
            // without a device call.
            if (Value.Length != 6)
            {
                tbOutput.AppendText("No 6 digit Value specified.  \r\n");
                return;
            }
            byte swipe = 0;
            byte done = 0;
            byte delay = 0;
            // Convert.ToByte(string) parses decimal. "010105" gives swipe 1, done 1, delay 5. Text
            // such as "0A" or "-1" throws, and the catch reports it as invalid.
            try
            {
                swipe = Convert.ToByte(Value.Substring(0, 2));
                done = Convert.ToByte(Value.Substring(2, 2));
                delay = Convert.ToByte(Value.Substring(4, 2));
            }
            catch
            {
                tbOutput.AppendText("Invalid Value specified.  \r\n");
                return;
            }

            // The three bytes are sent only after all three have parsed. A partly parsed value is
            // never sent.
            RETURN_CODE rt = IDT_NEO2.SharedController.config_setSwipeandDone(swipe, done, delay);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Set Swipe Switch and Done Switch Value Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Set Buttons' Value failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");

                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads the swipe and done switch settings and the delay.
        /// </summary>
        private void getSwipeandDone()
        {
            byte swipe = 0;
            byte done = 0;
            byte delay = 0;

            // This read uses IDT_Device.SharedController, while the matching write in
            // setSwipeandDone uses IDT_NEO2.
            RETURN_CODE rt = IDT_Device.SharedController.config_getSwipeandDone(ref swipe, ref done, ref delay);
            if (rt == RETURN_CODE.SUCCESS)
            {
                // Zero means disabled. Any non-zero value, not only 1, is reported as enabled.
                if (swipe == 0)
                {
                    tbOutput.AppendText("the SWIPE switch is disabled" + "\r\n");
                }
                else
                {
                    tbOutput.AppendText("the SWIPE switch is enabled" + "\r\n");
                }

                if (done == 0)
                {
                    tbOutput.AppendText("the DONE switch is disabled" + "\r\n");
                }
                else
                {
                    tbOutput.AppendText("the DONE switch is enabled" + "\r\n");
                }

                // The delay byte is printed as a decimal number of seconds, 0 to 255.
                tbOutput.AppendText("The delay time is set to " + delay + " seconds" + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Buttons' Value failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Sends the six Wi-Fi text fields as entered, including the work mode, which is a string
        /// here and a byte when read back.
        /// </summary>
        private void setWifiConfig()
        {
            RETURN_CODE rt = IDT_NEO2.SharedController.config_setWifiConfig(WifiWorkModeText.Text, SSIDText.Text, PasswordText.Text, IPAddressText.Text, SubnetText.Text, GatewayText.Text);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Set Wifi Configuration Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Set Wifi Configuration failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads the Wi-Fi configuration into six ref locals and prints them.
        /// </summary>
        private void getWifiConfig()
        {
            byte workmode = 0;
            string ssid = "";
            string password = "";
            string ip = "";
            string subnet = "";
            string gateway = "";
            RETURN_CODE rt = IDT_NEO2.SharedController.config_getWifiConfig(ref workmode, ref ssid, ref password, ref ip, ref subnet, ref gateway);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Get Wifi Configuration Successful:\r\n");
                // The work mode byte is matched against 0x30 to 0x33. Any other value prints the
                // invalid-mode line, but the remaining fields are still printed.
                if (workmode == 0x30)
                {
                    tbOutput.AppendText("Wifi Work Mode: Null Mode\r\n");
                }
                else if (workmode == 0x31)
                {
                    tbOutput.AppendText("Wifi Work Mode: Station Mode\r\n");
                }
                else if (workmode == 0x32)
                {
                    tbOutput.AppendText("Wifi Work Mode: SoftAP Mode\r\n");
                }
                else if (workmode == 0x33)
                {
                    tbOutput.AppendText("Wifi Work Mode: SoftAP + Station\r\n");
                }
                else
                {
                    tbOutput.AppendText("Wifi Work Mode: work mode is invalid\r\n");
                }
                tbOutput.AppendText("SSID: " + ssid + "\r\n");
                // The password is written to the output log as plain text, exactly as the device
                // returns it.
                tbOutput.AppendText("Password: " + password + "\r\n");
                tbOutput.AppendText("IP Address: " + ip + "\r\n");
                tbOutput.AppendText("Subnet: " + subnet + "\r\n");
                tbOutput.AppendText("Gateway: " + gateway + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Wifi Configuration failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Prompts for a wireless work mode and sends the text as typed. The value is not checked
        /// against the codes that getWirelessWorkMode recognises.
        /// </summary>
        private void setWirelessWorkMode()
        {
            String mode = Interaction.InputBox("Please enter wireless work mode.", "Enter mode", "", -1, -1);
            if (mode.Length == 0)
            {
                tbOutput.AppendText("No mode specified.  \r\n");
                return;
            }
            RETURN_CODE rt = IDT_NEO2.SharedController.config_setWirelessWorkMode(mode);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Set Wireless Work Mode Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Set Wireless Work Mode failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads the wireless work mode as one byte and maps 0x30, 0x31 and 0x32 to the three
        /// server modes named in the messages.
        /// </summary>
        private void getWirelessWorkMode()
        {
            byte mode = 0;
            RETURN_CODE rt = IDT_NEO2.SharedController.config_getWirelessWorkMode(ref mode);
            if (rt == RETURN_CODE.SUCCESS)
            {
                if (mode == 0x30)
                {
                    tbOutput.AppendText("Get Wireless Work Mode Successful: Wi-Fi TCP Server Mode\r\n");
                }
                else if (mode == 0x31)
                {
                    tbOutput.AppendText("Get Wireless Work Mode Successful: Wi-Fi SSL Server Mode\r\n");
                }
                else if (mode == 0x32)
                {
                    tbOutput.AppendText("Get Wireless Work Mode Successful: BLE Server Mode\r\n");
                }
                else
                {
                    // An unrecognised byte still comes from a successful call, so
                    // checkLastExtendedErrorCode is not called for it.
                    tbOutput.AppendText("Get Wireless Work Mode: work mode is invalid\r\n");
                }
            }
            else
            {
                tbOutput.AppendText("Get Wireless Work Mode  failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Shows a message on one line of the LCD. It needs the line number field, but the message
        /// text may be empty.
        /// </summary>
        private void btndisplayMessage_Click(object sender, EventArgs e)
        {
            if (tblcdLine.Text.Length == 0)
            {
                tbOutput.AppendText("Missing Required Parameters\r\n");
                return;
            }
            // Non-numeric line text or a value beyond the Int32 range is reported and not sent.
            int lineNumber;
            // readLineNumber reports its own error, so this method just returns when it gives
            // false.
            if (!readLineNumber(out lineNumber))
                return;
            // The message text is sent as entered. An empty message is passed on to the device
            // unchanged.
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_displayMessage(lineNumber, tbLCDMessage.Text);
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Display Message Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Display Message failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Clears every LCD line with one call. It takes no input from the form.
        /// </summary>
        private void btnclearDisplay_Click(object sender, EventArgs e)
        {
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_clearAllLines();
            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("Clear Display Successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Clear Line Number failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        private void sockets(object sender, EventArgs e)
        {
            // The list comes from a static method on IDT_Device, not from SharedController.
            List<string> sockets = IDT_Device.ip_getSocketList();
            // A null list and an empty list both print the not-found line.
            if (sockets != null && sockets.Count > 0)
            {
                tbOutput.AppendText("Found Sockets: " + "\r\n");
                foreach (string socket in sockets)
                {
                    tbOutput.AppendText(socket + "\r\n");
                }
            }
            else
            {
                tbOutput.AppendText("No IP Socket Connection Fount" + "\r\n");
            }
        }

        /// <summary>
        /// Turns on socket connection monitoring with the arguments true, true, 10 and 0. The
        /// success line is printed without checking any result.
        /// </summary>
        private void startMonitor()
        {
            IDT_Device.SharedController.ip_monitorSocketConnectionStatus(true, true, 10, 0);
            tbOutput.AppendText("IP Monitoring Successful" + "\r\n");
        }
        /// <summary>
        /// Turns monitoring off with both flags false, passing the same 10 and 0 as startMonitor.
        /// </summary>
        private void stopMonitor()
        {
            IDT_Device.SharedController.ip_monitorSocketConnectionStatus(false, false, 10, 0);
            tbOutput.AppendText("IP Monitoring Stop Successful" + "\r\n");
        }

        /// <summary>
        /// Sends ctls_updateBalance with 0x00 and three null arguments. On success it shows two LCD
        /// messages, one after the other.
        /// </summary>
        private void approveOnline()
        {
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_updateBalance(0x00, null, null, null);

            if (rt == RETURN_CODE.SUCCESS)
            {
                tbOutput.AppendText("ApproveOnline successful\r\n");
                // The LCD output is set to an empty string before the first message is shown.
                SetOutputTextLCD("", false);
                // The language bytes come from convertLang, and 3 selects the message passed to
                // getLCDDisplayMessage.
                SetOutputTextLCD(getLCDDisplayMessage(convertLang(), 3), false);
                // The pause separates the two LCD messages. It runs inside this handler, so the
                // method does not return until the pause ends.
                IDTechSDK.Common.pause(2000);
                // The second message always uses the fixed two-byte language value shown here,
                // whatever convertLang returned.
                SetOutputTextLCD(getLCDDisplayMessage(new byte[2] { 0x45, 0x4E }, 35), false);
            }
            else
            {
                tbOutput.AppendText("ApproveOnline  failed Error Code: 0x" + String.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Shows the input panels for the command chosen in the tree. It also stores the command
        /// name in the command field.
        /// </summary>
        private void tvCommands_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The AID box and label are made visible before clearPanels runs. Individual commands
            // below hide or enable them again.
            tbAid.Visible = true;
            aidLabel.Visible = true;

            comboBoxTermConfig.Enabled = true;
            // The handler is called directly with null sender and arguments, so it must not rely
            // on either parameter.
            comboBoxTermConfig_SelectedIndexChanged(null, null);

            // The node text is compared with string.Equals, which is exact and case-sensitive.
            // Trailing spaces matter, so "Retrieve AID" and "Retrieve AID " are different
            // commands.
            command = e.Node.Text;

            clearPanels();

            // Every check is an independent if, not an else-if. A name that matches two blocks
            // runs both.
            if (command.Equals("Add Button"))
            {
                panelNeoLCD.Visible = true;
                xl.Visible = true;
                xt.Visible = true;
                yl.Visible = true;
                yt.Visible = true;
                labell.Visible = true;
                labelt.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;
                buttonCB.Visible = true;
            }
            // Both commands show the same fields: position, screen, object ID and alignment, with
            // no label field.
            if (command.Equals("Add 10-Key") || command.Equals("Add Ethernet"))
            {
                panelNeoLCD.Visible = true;
                xl.Visible = true;
                xt.Visible = true;
                yl.Visible = true;
                yt.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;
            }
            // The same fields as 10-Key, plus the LED field pair.
            if (command.Equals("Add LED"))
            {
                panelNeoLCD.Visible = true;
                xl.Visible = true;
                xt.Visible = true;
                yl.Visible = true;
                yt.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                ledl.Visible = true;
                ledt.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;

            }
            // Add Text shows all the fields that addText requires, including width, height, font
            // and color.
            if (command.Equals("Add Text"))
            {
                panelNeoLCD.Visible = true;
                xl.Visible = true;
                xt.Visible = true;
                yl.Visible = true;
                yt.Visible = true;
                labell.Visible = true;
                labelt.Visible = true;
                widthl.Visible = true;
                widtht.Visible = true;
                heightl.Visible = true;
                heightt.Visible = true;
                fontidl.Visible = true;
                fontidt.Visible = true;
                colorl.Visible = true;
                colort.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;
            }
            // Display Text shows no screen or object ID fields, unlike the Add commands.
            if (command.Equals("Display Text"))
            {
                panelNeoLCD.Visible = true;
                xl.Visible = true;
                xt.Visible = true;
                yl.Visible = true;
                yt.Visible = true;
                labell.Visible = true;
                labelt.Visible = true;
                fontidl.Visible = true;
                fontidt.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;
            }
            if (command.Equals("Display Button"))
            {
                panelNeoLCD.Visible = true;
                xl.Visible = true;
                xt.Visible = true;
                yl.Visible = true;
                yt.Visible = true;
                labell.Visible = true;
                labelt.Visible = true;
                widthl.Visible = true;
                widtht.Visible = true;
                heightl.Visible = true;
                heightt.Visible = true;
                fontidl.Visible = true;
                fontidt.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;
            }
            if (command.Equals("Add Image"))
            {
                panelNeoLCD.Visible = true;
                xl.Visible = true;
                xt.Visible = true;
                yl.Visible = true;
                yt.Visible = true;
                labell.Visible = true;
                labelt.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;
            }
            // Alignment is hidden explicitly for Update Label and Update Color.
            if (command.Equals("Update Label"))
            {
                panelNeoLCD.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                labell.Visible = true;
                labelt.Visible = true;
                alignmentL.Visible = false;
                alignmentT.Visible = false;
            }
            if (command.Equals("Update Color"))
            {
                panelNeoLCD.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                colorl.Visible = true;
                colort.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                alignmentL.Visible = false;
                alignmentT.Visible = false;
            }
            // Update Position uses the separate new X and new Y fields, not the X and Y pair that
            // the Add commands use.
            if (command.Equals("Update Position"))
            {
                panelNeoLCD.Visible = true;
                objectIDl.Visible = true;
                objectIDt.Visible = true;
                newxl.Visible = true;
                newxt.Visible = true;
                newyl.Visible = true;
                newyt.Visible = true;
                screenIDT.Visible = true;
                screenIDl.Visible = true;
                alignmentL.Visible = true;
                alignmentT.Visible = true;
            }
            if (command.Equals("Retrieve Tags"))
            {
                panelRetrieveTags.Visible = true;
            }
            if (command.Equals("Send NEO Command"))
            {
                neoPanel.Visible = true;
            }
			if (command.Equals("Send Data Command"))
            {
                ngaPanel.Visible = true;
            }
            if (command.Equals("Interface Control"))
            {
                panelInterfaceControl.Visible = true;
            }
            // The configuration label and combo are shown for every command. Only "Save Terminal
            // Data " hides them afterwards.
            configlabel.Visible = true;
            comboBoxTermConfig.Visible = true;
            // "Save Terminal Data " with one trailing space starts the save handler at once. The
            // same name is matched again below, where panelTerm is shown, so both blocks run.
            if (command.Equals("Save Terminal Data "))
            {
                configlabel.Visible = false;
                comboBoxTermConfig.Visible = false;
                btnSaveTermCTLS_Click(null, null);
            }
            if (command.Equals("Activate Transaction"))
            {
                panelActivate.Visible = true;
            }
            if (command.Equals("Send APDU"))
            {
                panelAPDU.Visible = true;
            }
            if (command.Equals("Send Encrypted APDU"))
            {
                panelAPDU.Visible = true;
            }
            if (command.Equals("Start EMV Trans"))
            {
                panelTrans.Visible = true;
            }
            if (command.Equals("Start Trans"))
            {
                panelTrans.Visible = true;
            }
            if (command.Equals("Authenticate EMV Trans"))
            {
                panelTrans.Visible = true;
            }
            if (command.Equals("Complete EMV Trans"))
            {
                panelTrans.Visible = true;
            }
            if (command.Equals("Cancel EMV Trans"))
            {
                panelTrans.Visible = true;
            }
            if (command.Equals("Cancel Trans"))
            {
                panelTrans.Visible = true;
            }
            if (command.Equals("Start CTLS Trans"))
            {
                panelCTLS.Visible = true;
            }
            if (command.Equals("Cancel CTLS Trans"))
            {
                panelCTLS.Visible = true;
            }
            if (command.Equals("Retrieve AID"))
            {
                panelAID.Visible = true;
            }
            // The trailing-space variant also enables the AID text box. The plain "Retrieve AID"
            // leaves its enabled state as it was.
            if (command.Equals("Retrieve AID "))
            {
                tbAid.Enabled = true;
                panelAID.Visible = true;
            }
            if (command.Equals("Remove AID"))
            {
                panelAID.Visible = true;
            }
            if (command.Equals("Remove AID "))
            {
                tbAid.Enabled = true;
                panelAID.Visible = true;
                tbAid.Visible = true;
                aidLabel.Visible = true;
            }
            if (command.Equals("Save AID"))
            {
                panelAID.Visible = true;
            }
            if (command.Equals("Save AID "))
            {
                panelAID.Visible = true;
            }
            // Save Configuration Group shows the AID panel but hides the AID box and label that
            // were made visible at the top.
            if (command.Equals("Save Configuration Group"))
            {
                panelAID.Visible = true;
                tbAid.Visible = false;
                aidLabel.Visible = false;
            }
            if (command.Equals("Remove All AID"))
            {
                panelAID.Visible = true;
            }
            if (command.Equals("Load Default AID"))
            {
                panelAID.Visible = true;
            }
            // The names with no, one and two trailing spaces all show panelTerm.
            if (command.Equals("Save Terminal Data"))
            {
                panelTerm.Visible = true;
            }
            if (command.Equals("Set Major Term Config"))
            {
                panelTerm.Visible = true;
            }
            if (command.Equals("Save Terminal Data "))
            {
                panelTerm.Visible = true;
            }
            if (command.Equals("Save Terminal Data  "))
            {
                panelTerm.Visible = true;
            }
            // Each CAPK command has a plain and a trailing-space form, and both forms show
            // panelCAPK.
            if (command.Equals("Retrieve CAPK"))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Retrieve CAPK "))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Remove CAPK"))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Remove CAPK "))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("List CAPK"))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("List CAPK "))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Save CAPK"))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Save CAPK "))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Remove All CAPK"))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Remove All CAPK "))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Load Default CAPK"))
            {
                panelCAPK.Visible = true;
            }
            if (command.Equals("Load Default CAPK "))
            {
                panelCAPK.Visible = true;
            }
            // Save CRL, Remove CRL and Save Exception all share panelCRL.
            if (command.Equals("Save CRL"))
            {
                panelCRL.Visible = true;
            }
            if (command.Equals("Remove CRL"))
            {
                panelCRL.Visible = true;
            }
            if (command.Equals("Save Exception"))
            {
                panelCRL.Visible = true;
            }
            if (command.Equals("Set Network"))
            {
                panelEthernet.Visible = true;
            }
            if (command.Equals("Set Wifi Configuration"))
            {
                panelWifiConfig.Visible = true;
            }
            // Display Message, Clear Line #, Save Prompt, Display Prompt and "Display Message "
            // all share panelLCD.
            if (command.Equals("Display Message"))
            {
                panelLCD.Visible = true;
            }
            if (command.Equals("Set Sleep Mode"))
            {
                panelSleepMode.Visible = true;
            }
            if (command.Equals("Prompt Key Entry"))
            {
                panelPINEntry.Visible = true;
            }
            if (command.Equals("Prompt Amt Entry"))
            {
                panelPINEntry.Visible = true;
            }
            if (command.Equals("Send Beep "))
            {
                panelBeep.Visible = true;
            }
            if (command.Equals("Clear Line #"))
            {
                panelLCD.Visible = true;
            }
            if (command.Equals("Save Prompt"))
            {
                panelLCD.Visible = true;
            }
            if (command.Equals("Display Prompt"))
            {
                panelLCD.Visible = true;
            }
            if (command.Equals("Display Message "))
            {
                panelLCD.Visible = true;
            }
            if (command.Equals("Set Baud"))
            {
                panelBaud.Visible = true;
            }
        }

        /// <summary>
        /// Opens the Decrypt form with Show, so it is not modal and the main form stays usable.
        /// </summary>
        private void decryptButton_Click(object sender, EventArgs e)
        {
            Decrypt d = new Decrypt();
            d.Show();
        }

        /// <summary>
        /// Runs device discovery first and then refreshes the device list, so the refresh sees what
        /// discovery found.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            Profile.discoverDevice();
            refreshDevices();
        }

        /// <summary>
        /// Passes the CAPK text box by ref and opens the form modally, so this handler waits until
        /// that form is closed.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            CAPKForm form = new CAPKForm(ref tbCAPKData);
            form.ShowDialog();
        }
    }
}
