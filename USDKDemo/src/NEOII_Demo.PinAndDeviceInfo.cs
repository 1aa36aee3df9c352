/*
 * Form event handlers that drive PIN pad, manual PAN entry, merchant record and device information
 * commands through the shared IDTechSDK controllers, and write each outcome to tbOutput. Most
 * handlers follow the same steps: read the target address from getIPValue, issue one SDK call, and
 * on failure print the return code in hex plus its text and then call checkLastExtendedErrorCode.
 * Commands that finish later on the device pass delegates that marshal back to the UI thread
 * before touching controls. The device query helpers turn raw product type, processor type and
 * hardware strings into display names through switch tables.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using IDTechSDK;

namespace USDKDemo
{
    public partial class NEOII_Demo : Form
    {
        /// <summary>
        /// Shared handler for the on-screen digit buttons; the button caption is the digit, so
        /// every button wired here must have numeric text or Int32.Parse throws.
        /// </summary>
        private void btnPINPad0_Click(object sender, EventArgs e)
        {
            // codes is created lazily on the first press and keeps growing across presses in
            // non-PIN mode.
            if (codes == null)
            {
                codes = new StringBuilder();
            }
            String num = ((Button)sender).Text;
            int k = Int32.Parse(num); 
            // In PIN mode the key is tagged as an offline PIN pad event on the SDK's static
            // callback info and handed to InputNum on the UI thread, without being recorded in
            // codes or shown on tbLCD.
            if (pinMode)
            {
                IDTechSoftwareDevice.emvCallbackInfo.callbackType = EMV_CALLBACK_TYPE.EMV_CALLBACK_TYPE_PINPAD;
                IDTechSoftwareDevice.emvCallbackInfo.pin_pinMode = EMV_PIN_MODE.EMV_PIN_MODE_OFFLINE_PIN;
                InputNum(k);
                return;
            }
            
            
            codes.Append(num);
            tbLCD.Text = num + " SELECTED";
            // Outside PIN mode the digit text goes to the object-taking InputNum overload on a new
            // thread; as a background thread it will not keep the process alive after the form
            // exits.
            ParameterizedThreadStart ts = new ParameterizedThreadStart(InputNum);
            Thread thread = new Thread(ts);
            thread.IsBackground = true;
            thread.Start(num);
        }

        private void btnbeep_Click(object sender, EventArgs e)
        {
            string ipAddress = getIPValue();
            RETURN_CODE rc = IDT_NEO2.SharedController.pin_sendBeep(ipAddress);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {

                tbOutput.AppendText("Beep  successful\r\n");
            }
            else
            {
                // The return code is cast to ushort and formatted as hex, so a code with value 10
                // prints as "0xA".
                tbOutput.AppendText("Beep failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Completion delegate for the PAN entry started by btnGetPan_Click; the SDK may raise it
        /// off the UI thread.
        /// </summary>
        private void manualEntryCallback(string ipAddress, IDTTransactionData transactionData)
        {
            // Invoke runs the same method again on the UI thread, where InvokeRequired is false,
            // and blocks the calling thread until it finishes; the return stops the first pass
            // from touching controls off-thread.
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    manualEntryCallback(ipAddress, transactionData);
                });
                return;
            }
            SetOutputText(ipAddress + ": Manual Entry Callback Callback\r\n");
            displayCardData(transactionData);
        }
        /// <summary>
        /// Timeout delegate for the same PAN entry; it marshals to the UI thread the same way
        /// before writing output.
        /// </summary>
        private void manualTimeoutCallback(string ipAddress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    manualTimeoutCallback(ipAddress);
                });
                return;
            }
            SetOutputText(ipAddress + ": Manual Entry Timeout Callback\r\n");
        }
        /// <summary>
        /// Cancel delegate for the same PAN entry; it uses the same re-entry pattern so
        /// SetOutputText always runs on the UI thread.
        /// </summary>
        private void manualCancelPromptCallback(string ipAddress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate
                {
                    manualCancelPromptCallback(ipAddress);
                });
                return;
            }
            SetOutputText(ipAddress + ": Manual Entry Cancel Prompt Callback\r\n");
        }
        /// <summary>
        /// Starts manual PAN entry with a fixed set of flags and a timeout of 15; the call returns
        /// only a status, and any card data reaches the form later through manualEntryCallback.
        /// </summary>
        private void btnGetPan_Click(object sender, EventArgs e)
        {
            string ipAddress = getIPValue();
            // The three delegates wrap the handlers above, so success, timeout and cancel each end
            // in their own output line.
            RETURN_CODE rc = IDT_NEO2.SharedController.pin_getPanEntry(false, true, false, false, false, (ushort)15, true, ipAddress, new SwipeCallback(manualEntryCallback), new TimeoutCallback(manualTimeoutCallback), new CancelPromptCallback(manualCancelPromptCallback));
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {

                tbOutput.AppendText("Get Pan successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Pan failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Requests PIN capture for a fixed sample PAN with fixed numeric arguments; this call
        /// passes no device address.
        /// </summary>
        private void btnEncryptedPIN2_Click(object sender, EventArgs e)
        {
            RETURN_CODE rc = IDT_NEO2.SharedController.pin_capturePin(15, 0x11, "4111111111111111", 4, 12, null, "");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {

                tbOutput.AppendText("Enter Pin Executed Successful" + "\r\n");
            }

            else
            {
                tbOutput.AppendText("Enter Pin Executed failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Asks the user for a timeout and then starts keypad input on the device, with separate
        /// delegates for input, swipe, failure, timeout and cancel.
        /// </summary>
        private void btnpinKeyEntry2_Click(object sender, EventArgs e)
        {
            string ipAddress = getIPValue();
            string inputNumber;
            // This starting value is always replaced by the parse below or the method returns
            // first.
            Int16 timeout = 30;  // initial value
            inputNumber = Microsoft.VisualBasic.Interaction.InputBox("Please enter timeout value in seconds (5 - 180)"
           , "Timeout", "30", -1, -1);
            // InputBox returns an empty string when the user cancels or clears the box, so both
            // cases stop here.
            if (inputNumber.Length == 0)
            {
                tbOutput.AppendText("No timeout specified.  " + "\r\n");
                return;
            }

            try
            {
                // Only the parse is checked here: text that is not a number or does not fit in a
                // 16-bit signed value lands in the catch, while any value that parses, such as
                // "45", is passed on as typed.
                timeout = Convert.ToInt16(inputNumber);
            }
            catch
            {
                tbOutput.AppendText("Invalid value specified.  " + "\r\n");
                return;
            }

            RETURN_CODE rc = IDT_Device.SharedController.pin_promptForInput(1, timeout, ipAddress, new SwipeCallback(pinInputCallback), new SwipeCallback(pinSwipeCallback), new FailureCallback(pinFailureCallback), new TimeoutCallback(pinTimeoutCallback), new CancelPromptCallback(pinCancelPromptCallback));
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {

                tbOutput.AppendText("Prompt for Key Entry Command Successful" + "\r\n");
            }

            else
            {
                tbOutput.AppendText("Prompt for Key Entry Command Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Prompts for an amount on the device with fixed numeric arguments and a fixed display
        /// message.
        /// </summary>
        private void btnpinAmountEntry2_Click(object sender, EventArgs e)
        {
            string ipAddress = getIPValue();
            // The byte argument is a fixed block built from a hex literal by Common.getByteArray
            // and is passed to the device unchanged.
            RETURN_CODE rc = IDT_NEO2.SharedController.pin_promptForAmount(15, 1, 12, "DEMO: Enter Amt.", Common.getByteArray("7D23BC58D7D9555D33EBF4CD8E7A19F867DE213A82BC44DC94AC77B58B10E97A240F37480035BF7B08986C46F023E584F674DC60A2FE5FF6B0EE630CB4891C81D10A33EDC5DC5CF3C7A409726FA96AEDDFE63C4BE87464A28BBF48A90FC5497CE7B0629D2717CCBB44C9C8A46B736E483D015679B060D7B1DEA38E5966B50AB07100E736A12CB392ACF32427B9607CC3D46EBC35464A6D27B7D7864A4D80FB93350C5B3B793E912AACA9F5DBBEC8A8D571EA10654F94D6D19D0F4A54DD1DA6AE71195785D495C67AABD3BC05A45C83DA547FD74C46BBC4011B1C8AF8B44C4BB185108465A08A31AB8AC69D47B09CA147DD1427651497F6B19CFA9BDB41E99EC0"), ipAddress);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {

                tbOutput.AppendText("Prompt for Key Entry Command Successful" + "\r\n");
            }

            else
            {
                tbOutput.AppendText("Prompt for Key Entry Command Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }


        /// <summary>
        /// Sends a cancel to whatever PIN entry is active at the address from getIPValue.
        /// </summary>
        private void btnCancelPIN_Click(object sender, EventArgs e)
        {
            string ipAddress = getIPValue();
            RETURN_CODE rc = IDT_NEO2.SharedController.pin_cancelPINEntry(ipAddress);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {

                tbOutput.AppendText("Cancel PIN Entry  successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Cancel PIN Entry failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Waits for a function key with a timeout of 30, passing an empty string where other
        /// commands pass the device address.
        /// </summary>
        private void btngetFunctionKey_Click(object sender, EventArgs e)
        {
            RETURN_CODE rc = IDT_Device.SharedController.pin_getFunctionKey(30, "");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {

                tbOutput.AppendText("Get Function Key  successful\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Function Key failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }


     
        /// <summary>
        /// formIsClosing is set before Application.Exit so the flag already reads true while Exit
        /// closes the forms and ends the message loop.
        /// </summary>
        private void UniversalSDKDemo_FormClosed(object sender, FormClosedEventArgs e)
        {
            formIsClosing = true;
            Application.Exit();  
        }
   
        /// <summary>
        /// Any change of this radio button triggers a full refreshData.
        /// </summary>
        private void rbEMV_CheckedChanged(object sender, EventArgs e)
        {
            refreshData();
        }

     

     
        /// <summary>
        /// Writes merchant record slot 1 with fixed values and no extra data.
        /// </summary>
        private void btnsetMerchantRecord(object sender, EventArgs e)
        {
            RETURN_CODE rc = IDT_NEO2.SharedController.device_setMerchantRecord(1, true, "pass.com.firstdata.money2020", null);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Set Merchant Record successfully" + "\r\n");

            }
            else
            {
                tbOutput.AppendText("Set Merchant Record failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads merchant record slot 1; outData starts null and is filled through the ref
        /// parameter, then printed as hex.
        /// </summary>
        private void btngetMerchantRecord(object sender, EventArgs e)
        {
            byte[] outData = null;
            RETURN_CODE rc = IDT_NEO2.SharedController.device_getMerchantRecord(1, ref outData);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Get Merchant Record successfully:\r\n" + Common.getHexStringFromBytes(outData) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Merchant Record failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }
        /// <summary>
        /// Sends the given terminal configuration number straight to the device without a range
        /// check.
        /// </summary>
        private void setConfig(int type)
        {
            RETURN_CODE rc = IDT_NEO2.SharedController.emv_setTerminalMajorConfiguration(type);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Set Configuration Success\r\n");
            }
            else
            {
                tbOutput.AppendText("Set Configuration failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// The three-byte buffer is passed by ref, so the SDK may fill it or replace it;
        /// getProductName then reads up to three of its bytes.
        /// </summary>
        private void getProductType()
        {
            byte[] productType = new byte[3];
            RETURN_CODE rc = IDT_Device.SharedController.device_getProductType(ref productType);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                string name = getProductName(productType);
                tbOutput.AppendText("Get Product Type Successful: " + name + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Product Type failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Maps product type bytes to a display name: the first byte picks a family table and the
        /// second, and in one case the third, picks the model. Any combination not listed returns
        /// an empty string, so the output line ends with no name.
        /// </summary>
        private static string getProductName(byte[] type)
        {
            // The array must hold at least three bytes for the 0x55 then 0x33 path, or the
            // indexing throws IndexOutOfRangeException.
            switch (type[0])
            {
                case 0x42:
                    return "ViVOpay 5000";
                case 0x43:
                    return getProductNameSub1(type);
                case 0x55:
                    return getProductNameSub2(type);
                case 0x56:
                    return getProductNameSub4(type);
                case 0x44:
                    return getProductNameSub5(type);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Second-byte table for a first byte of 0x43.
        /// </summary>
        private static string getProductNameSub1(byte[] type)
        {
            switch (type[1])
            {
                case 0x33:
                    return "ViVOpay 4500";
                case 0x35:
                    return "ViVOpay Vend";
                case 0x36:
                    return "Vendi (NEO)";
                case 0x37:
                    return "ViVOpay Kiosk1 (ATM1)";
                case 0x38:
                    return "Kiosk2";
                case 0x39:
                    return "Kiosk3 (NEO)";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Second-byte table for a first byte of 0x55; a second byte of 0x33 defers to a third-byte
        /// table.
        /// </summary>
        private static string getProductNameSub2(byte[] type)
        {
            switch (type[1])
            {
                case 0x31:
                    return "UniPay 1.5 (NEO)";
                case 0x33:
                    return getProductNameSub3(type);
                default:
                    return "";
            }
        }

        /// <summary>
        /// Third-byte table: for example, {0x55, 0x33, 0x00} goes getProductName, then
        /// getProductNameSub2, then the 0x00 case here.
        /// </summary>
        private static string getProductNameSub3(byte[] type)
        {
            switch (type[2])
            {
                case 0x00:
                    return "UniPay III (NEO)";
                case 0x31:
                    return "VP3300, VP3300 OEM (NEO)";
                case 0x32:
                    return "VP3300E(NEO)";
                case 0x33:
                    return "VP3300C(NEO)";
                case 0x34:
                    return "BTPay Mini (NEO)";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Second-byte table for a first byte of 0x56.
        /// </summary>
        private static string getProductNameSub4(byte[] type)
        {
            switch (type[1])
            {
                case 0x31:
                    return "VP3600";
                case 0x32:
                    return "VP5200";
                case 0x33:
                    return "VP5300";
                case 0x34:
                    return "VP6300";
                case 0x35:
                    return "VP6800";
                case 0x36:
                    return "VP8300";
                case 0x37:
                    return "VP8310";
                case 0x38:
                    return "VP8800";
                case 0x39:
                    return "VP8810";
                case 0x40:
                    return "VP9010";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Second-byte table for a first byte of 0x44.
        /// </summary>
        private static string getProductNameSub5(byte[] type)
        {
            switch (type[1])
            {
                case 0x31:
                    return "QX120";
                case 0x32:
                    return "Mx8Series";
                case 0x33:
                    return "NETs";
                case 0x34:
                    return "Magtek";
                case 0x35:
                    return "ICP";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Only the first of the two returned bytes selects the processor name; any other value
        /// prints "name unknown".
        /// </summary>
        private void getProcessorType()
        {
            byte[] processorType = new byte[2];
            RETURN_CODE rc = IDT_Device.SharedController.device_getProcessorType(ref processorType);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                string name = "";
                if (processorType[0] == 0x45)
                {
                    name = "ARM7 / LPC21xx";
                }
                else if (processorType[0] == 0x4d)
                {
                    name = "ARM Cortex-M4/ K21 Family";
                }
                else if (processorType[0] == 0x4e)
                {
                    name = "ARM Cortex-M4/ K81 Family";
                }
                else
                {
                    name = "name unknown";
                }
                tbOutput.AppendText("Get Processor Type Successful: " + name + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Processor Type failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// The SDK returns the hardware description as a string, and getHardwareDes may replace it
        /// with a shorter name.
        /// </summary>
        private void getHardwareInfor()
        {
            string productType = "";
            RETURN_CODE rc = IDT_Device.SharedController.device_getHardwareInfor(ref productType);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                string des = getHardwareDes(productType);
                tbOutput.AppendText("Get Hardware Information Successful: " + des + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Hardware Information failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Uses exact, case-sensitive string matching, so a reply that differs in any character,
        /// including spacing, falls to the default and is shown unchanged.
        /// </summary>
        private static string getHardwareDes(string ascii)
        {
            switch (ascii)
            {
                case "HW,VPVendi<CR> < LF > K21F Rev9":
                    return "Vendi";
                case "HW,VP3300 Audio Jack<CR> < LF > K21F Rev9":
                    return "Unipay III";
                case "HW,VPUnipay1.5<CR><LF>K21F Rev9":
                    return "UniPay 1.5 TTK";
                case "HW,VP3300 USB<CR><LF>K21F Rev9":
                    return "VP3300 USB, VP3300 USB OEM ";
                case "HW,VP3300 USB-E<CR><LF>K21F Rev9":
                    return "VP3300 USB-E";
                case "HW,VP3300 USB-C<CR><LF>K21F Rev9":
                    return "VP3300 USB-C";
                case "HW,VPVP3300 Bluetooth<CR><LF>K21F Rev9":
                    return "VP3300 Bluetooth ";
                case "HW,.VP6300<CR><LF>K81F.Rev4":
                    return "VP6300";
                default:
                    return ascii;
            }
        }

        /// <summary>
        /// Prints the UID string the SDK returns, with no further decoding.
        /// </summary>
        private void getUIDofMCU()
        {
            string uid = "";
            RETURN_CODE rc = IDT_Device.SharedController.device_getUIDofMCU(ref uid);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Get UID Successful: " + uid + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get UID failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Prints the module version string as returned.
        /// </summary>
        private void getModuleVer()
        {
            string ver = "";
            RETURN_CODE rc = IDT_Device.SharedController.device_getModuleVer(ref ver);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Get Module Version Information Successful: " + ver + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get Module Version Information failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Prints the USB boot loader string as returned.
        /// </summary>
        private void getUsbBootLoader()
        {
            string ver = "";
            RETURN_CODE rc = IDT_Device.SharedController.device_getUsbBootLoader(ref ver);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Get USB Boot Loader Information Successful: " + ver + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get USB Boot Loader Information failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Prompts for a DRL index, defaulting to "01", and prints the returned parameters as hex.
        /// </summary>
        private void getDrlReaderRiskPara()
        {
            string inputNumber;
            inputNumber = Microsoft.VisualBasic.Interaction.InputBox("Please enter DRL index"
            , "index", "01", -1, -1);
            if (inputNumber.Length == 0)
            {
                tbOutput.AppendText("No DRL index specified.  " + "\r\n");
                return;
            }
            byte[] outData = null;
            byte drlIndex;
            try
            {
                // Convert.ToByte parses decimal text, so "01" becomes 1, while "256" or
                // non-numeric text throws and is reported as invalid.
                drlIndex = Convert.ToByte(inputNumber);
            }
            catch
            {
                tbOutput.AppendText("Invalid value specified.  " + "\r\n");
                return;
            }
            RETURN_CODE rc = IDT_Device.SharedController.device_getDrlReaderRiskPara(drlIndex, ref outData);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Get DRL Reader Risk Parameters Successful: " + Common.getHexStringFromBytes(outData) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get DRL Reader Risk Parameters failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Requests MSR secure parameters with a fixed flag set, only the first flag true, and
        /// prints the result as hex.
        /// </summary>
        private void getMsrSecurePar()
        {
            byte[] outData = null;
            RETURN_CODE rc = IDT_Device.SharedController.device_getMsrSecurePar(true, false, false, false, ref outData);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Get MSR Secure Parameters Successful: " + Common.getHexStringFromBytes(outData) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Get MSR Secure Parameters failed Error Code: 0x" + string.Format("{0:X}", (ushort)rc) + ": " + errorCode.getErrorString(rc) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Looks up the communication object for the current device and connection type; when none
        /// is found, the reset is skipped but the message is still printed.
        /// </summary>
        private void btnresetUSB(object sender, EventArgs e)
        {
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), "");
            if (comm != null)
            {
                comm.resetUSB();
            }
            
            tbOutput.AppendText("USB Bus Reset");
        }
       
        /// <summary>
        /// The combo index is zero-based while the default configurations are numbered from 1, so
        /// index 0 shows configuration 1 as hex in tbTerm.
        /// </summary>
        private void comboBoxTermConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            string des = Common.getHexStringFromBytes(Common.defaultTermialConfiguration(comboBoxTermConfig.SelectedIndex + 1));
            tbTerm.Text = des;
        }


      
        /// <summary>
        /// Rebuilds the command tree only when the device type differs from the last build;
        /// lastType caches that type.
        /// </summary>
        private void buildTreeView()
        {
            // Returning early keeps the current nodes and panels when the same device type is seen
            // again.
            if (lastType == IDT_Device.getDeviceType())
            {
                return;
            }
            lastType = IDT_Device.getDeviceType();
            tvCommands.Nodes.Clear();
            // Only a NEO II device gets command nodes; any other type leaves the cleared tree
            // empty.
            switch (IDT_Device.getDeviceType())
            {   
                case IDT_DEVICE_Types.IDT_DEVICE_NEO_II:
                    buildNEOTree();
                    break;
                
                default:
                   
                    break;
            }
            // Panels are cleared after each rebuild, so no panel from the previous device type
            // stays on screen.
            clearPanels();
        }
     

        
       

        

     

    }  
}
