/*
 * Runs the demo panel's reader commands: most handlers turn hex text from a box into bytes with
 * Common.getByteArray, make one SDK call and pass its RETURN_CODE to showResult. showResult writes
 * the handler's label and value to tbOutput, or the error code, and showResponse, showTLV and
 * showList build on it for raw replies, TLV and lists. Transaction starts build the amount tag
 * with transactionTags, then hand the panel's options to the SDK with transactionOptions, which
 * clears emvAuthenticated; the Authenticate button sets it again. Contact (emv_) and contactless
 * (ctls_) configuration (AIDs, terminal data, configuration groups, CAPKs and CRLs) each have
 * their own read, save, remove and list handlers.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    public partial class NEOII_Demo
    {
        /// <summary>
        /// Writes "name Successful" and the value on success. On failure it writes the code in hex
        /// with the SDK's text for it, then reads the extended error code.
        /// </summary>
        private void showResult(string name, RETURN_CODE rt, string value)
        {
            // The value is added straight after "Successful" with no separator, so callers begin
            // it with ": ", " HEX: " or " - TLV: ", or pass "" when there is nothing to show.
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText(name + " Successful" + value + "\r\n");
            }
            else
            {
                // The cast to ushort prints the raw code in uppercase hex with no padding, so a
                // code of 0x1F shows as "0x1F" and not "0x001F".
                tbOutput.AppendText(name + " failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                // This runs after the failure line is written, so anything it writes appears below
                // that line.
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// The amount goes first as tag 9F02 (twelve BCD digits of minor units), followed by the
        /// additional tags as typed. Text that is not a number stops here with null.
        /// </summary>
        private byte[] transactionTags(string amount, string tags)
        {
            // double.TryParse uses the current culture, so the decimal separator it accepts
            // follows the machine's settings.
            double value;
            if (!double.TryParse(amount, out value))
            {
                tbOutput.AppendText("Invalid Amount\r\n");
                return null;
            }
            // 06 is the tag's length in bytes: six bytes carry twelve BCD digits. Math.Round keeps
            // floating point from losing a cent. For example, "12.34" times 100 may come out as
            // 1233.99…, which rounds to 1234 and pads to "000000001234", so the hex starts
            // "9F0206000000001234". The default rounding goes to even at a half, so "0.125" gives
            // 12. Spaces are removed from the additional tags, so tags may be typed in groups.
            return Common.getByteArray("9F0206" + ((long)Math.Round(value * 100)).ToString("D12") + tags.Replace(" ", ""));
        }

        /// <summary>
        /// Response bytes are printed as hex, then as text with every byte outside 0x20-0x7D shown
        /// as '?'.
        /// </summary>
        private void showResponse(string name, RETURN_CODE rt, byte[] response)
        {
            // The hex line goes through showResult, so on failure the error and the extended error
            // code are written and the text line below is skipped.
            showResult(name, rt, " HEX: " + Common.getHexStringFromBytes(response));
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS && response != null)
            {
                // The clone gets the '?' substitutions, so the caller's response array keeps its
                // original bytes.
                byte[] text = (byte[])response.Clone();
                for (int i = 0; i < text.Length; i++)
                {
                    if ((text[i] < 0x20) || (text[i] > 0x7D))
                        text[i] = 0x3f;
                }
                // After substitution every byte is printable ASCII, so UTF-8 decodes exactly one
                // character per byte.
                tbOutput.AppendText(name + " ASCII: " + Encoding.UTF8.GetString(text) + "\r\n");
            }
        }

        /// <summary>
        /// Prints the TLV in hex and as tag values.
        /// </summary>
        private void showTLV(string name, RETURN_CODE rt, byte[] tlv)
        {
            showResult(name, rt, " - TLV: " + Common.getHexStringFromBytes(tlv));
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                // tlvToValues runs only on success, so a failed call prints just the error line.
                tbOutput.AppendText(tlvToValues(tlv) + "\r\n");
            }
        }

        /// <summary>
        /// Prints one entry of the list a line, in hex.
        /// </summary>
        private void showList(string name, RETURN_CODE rt, byte[][] list)
        {
            showResult(name, rt, "");
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS && list != null)
            {
                // Each entry goes on its own line below the "Successful" line, in the order the
                // SDK returned them.
                foreach (byte[] item in list)
                {
                    tbOutput.AppendText(Common.getHexStringFromBytes(item) + "\r\n");
                }
            }
        }

        /// <summary>
        /// Starts a card read: the call returns at once, and the card data arrives later through
        /// the callbacks given here.
        /// </summary>
        private void btnTurnOnMSR_Click(object sender, EventArgs e)
        {
            // The IP value is read once and used by whichever of the two calls runs.
            string ipAddress = getIPValue();
            RETURN_CODE rt;
            // Card data arrives later through the MSR callbacks.
            if (promptMSR)
            {
                // When promptMSR is set, the swipe comes through the device's prompt-for-input
                // call with its own callbacks; otherwise the NEO2 MSR swipe call is used. Both
                // pass 30 as their first numeric argument after the mode.
                rt = IDT_Device.SharedController.pin_promptForInput(1, 30, ipAddress, new SwipeCallback(pinInputCallback), new SwipeCallback(msrSwipeCallback), new FailureCallback(msrFailureCallback), new TimeoutCallback(msrTimeoutCallback), new CancelPromptCallback(pinCancelPromptCallback));
            }
            else
            {
                rt = IDT_NEO2.SharedController.msr_startMSRSwipe(30, ipAddress, new MSRCallBack(msrCallBack), new MSRTimeoutCallBack(msrTimeoutCallBack), new MSRDecodeErrorCallBack(msrDecodeErrorCallBack));
            }
            // This reports only whether the read was started, not the card data.
            showResult("Start MSR", rt, "");
        }

        private void btnTurnOffMSR_Click(object sender, EventArgs e)
        {
            RETURN_CODE rt = IDT_Device.SharedController.msr_cancelMSRSwipe(getIPValue());
            showResult("Cancel MSR", rt, "");
        }

        /// <summary>
        /// Builds a complete command frame from a command byte, a subcommand byte and data, then
        /// sends it unchanged.
        /// </summary>
        private void btnP2_Click(object sender, EventArgs e)
        {
            byte[] frame;
            int timeout;
            try
            {
                // Only the first byte of the command and subcommand boxes is used, and any extra
                // bytes typed there are ignored. The try block catches any error from parsing the
                // hex or the timeout.
                frame = Common.grsiP2Command(Common.getByteArray(tbp2cmd.Text)[0], Common.getByteArray(tbp2sub.Text)[0], Common.getByteArray(tbp2data.Text));
                timeout = Convert.ToInt32(tbTimeoutNeo.Text);
            }
            catch
            {
                tbOutput.AppendText("Invalid Data\r\n");
                return;
            }
            byte[] bResponse = new byte[0];
            // The two static IDTechComm flags are set before each send by both send handlers. Here
            // both are false, and false is also passed as the NGA argument, because grsiP2Command
            // has already built the whole frame.
            IDTechComm.calcNextITP = false;
            IDTechComm.calcNextNGA = false;
            RETURN_CODE rt = IDT_Device.SharedController.device_sendDataCommand_ext(Common.getHexStringFromBytes(frame), false, ref bResponse, timeout, cbNoResponseNeo.Checked, getIPValue());
            showResponse("Send NEO Command Response", rt, bResponse);
        }

        private void btnSendDataCommand_Click(object sender, EventArgs e)
        {
            // An empty command box does nothing and writes no output.
            if (tbCommand.Text.Length == 0)
                return;
            byte[] bResponse = new byte[0];
            // Unlike btnP2_Click, the frame type comes from the ITP and NGA radio buttons, and the
            // NGA choice is also passed to the call.
            IDTechComm.calcNextITP = rbITP.Checked;
            IDTechComm.calcNextNGA = rbNGA.Checked;
            RETURN_CODE rt = IDT_Device.SharedController.device_sendDataCommand_ext(tbCommand.Text, rbNGA.Checked, ref bResponse, Convert.ToInt32(tbTimout.Text), cbNoResponse.Checked, getIPValue());
            showResponse("Send Command Response", rt, bResponse);
        }

        private void btnFirmware_Click(object sender, EventArgs e)
        {
            string version = "";
            RETURN_CODE rt = IDT_Device.SharedController.device_getFirmwareVersion(ref version, getIPValue());
            showResult("Firmware Version", rt, ": " + version);
        }

        private void btnRT1050Firmware_Click(object sender, EventArgs e)
        {
            string version = "";
            RETURN_CODE rt = IDT_NEO2.SharedController.device_getRT1050FirmwareVersion(ref version, getIPValue());
            showResult("Get RT1050 Firmware Version", rt, ": " + version);
        }

        private void btnPingDevice_Click(object sender, EventArgs e)
        {
            // The ping uses no IP value, unlike the other device calls here.
            showResult("Ping Device", IDT_Device.SharedController.device_pingDevice(), "");
        }

        /// <summary>
        /// The box holds pairs of interface and setting in hex; the reader answers with every
        /// interface and its setting.
        /// </summary>
        private void btnInterfaceControl_Click(object sender, EventArgs e)
        {
            byte[] settings = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.device_controlInterface(Common.getByteArray(tbInterfaceControl.Text), ref settings, getIPValue());
            // The reply goes through Common.getHexStringFromBytes even when the call failed and
            // settings may still be null.
            showResult("Interface Control", rt, ": " + Common.getHexStringFromBytes(settings));
        }

        private void btnGetSerialNumber_Click(object sender, EventArgs e)
        {
            string SN = "";
            RETURN_CODE rt = IDT_Device.SharedController.config_getSerialNumber(ref SN, getIPValue());
            showResult("Get Serial Number", rt, ": " + SN);
        }

        private void btnPowerOnICC_Click(object sender, EventArgs e)
        {
            byte[] ATR = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.icc_powerOnICC(ref ATR, getIPValue());
            showResult("Power On ICC", rt, " ATR: " + Common.getHexStringFromBytes(ATR));
        }

        private void btnPowerOffICC_Click(object sender, EventArgs e)
        {
            showResult("Power Off ICC", IDT_NEO2.SharedController.icc_powerOffICC(getIPValue()), "");
        }

        private void btnSendAPDU_Click(object sender, EventArgs e)
        {
            byte[] response = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.icc_exchangeAPDU(Common.getByteArray(tbAPDU.Text), ref response, getIPValue());
            showResult("Send APDU", rt, ": " + Common.getHexStringFromBytes(response));
        }

        private void btnKernelVersion_Click(object sender, EventArgs e)
        {
            string version = "";
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_getEMVKernelVersion(ref version);
            showResult("Kernel Version", rt, ": " + version);
        }

        private void btnGetKernalCheckValue_Click(object sender, EventArgs e)
        {
            string value = "";
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_getEMVKernelCheckValue(ref value);
            showResult("Kernel Checksum", rt, ": " + value);
        }

        private void btnGetConfigurationCV_Click(object sender, EventArgs e)
        {
            string value = "";
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_getEMVConfigurationCheckValue(ref value);
            showResult("Config Checksum", rt, ": " + value);
        }

        private void btnGetICCReaderStatus_Click(object sender, EventArgs e)
        {
            byte status = 0;
            RETURN_CODE rt = IDT_NEO2.SharedController.icc_getICCReaderStatus(ref status, getIPValue());
            // Only bit 0 (seated) and bit 1 (powered) are read, and any other bits are ignored.
            // For example, status 0x03 prints "card seated, powered" and 0x01 prints "card seated,
            // not powered".
            showResult("Get ICC Reader Status", rt, ": card " + ((status & 0x01) != 0 ? "seated" : "not seated") + ", " + ((status & 0x02) != 0 ? "powered" : "not powered"));
        }

        private void btnBurstModeOn_Click(object sender, EventArgs e)
        {
            showResult("Burst Mode On", IDT_NEO2.SharedController.device_setBurstMode(1, getIPValue()), "");
        }

        private void btnBurstModeOff_Click(object sender, EventArgs e)
        {
            showResult("Burst Mode Off", IDT_NEO2.SharedController.device_setBurstMode(0, getIPValue()), "");
        }

        private void btnAutoPoll_Click(object sender, EventArgs e)
        {
            showResult("Auto Poll", IDT_NEO2.SharedController.device_setPollMode(0, getIPValue()), "");
        }

        private void btnPollOnDemand_Click(object sender, EventArgs e)
        {
            showResult("Poll On Demand", IDT_NEO2.SharedController.device_setPollMode(1, getIPValue()), "");
        }

        /// <summary>
        /// The options of the transaction panel are handed to the SDK before a start, so that
        /// MessageCallBack goes on as they say when the results arrive.
        /// </summary>
        private void transactionOptions()
        {
            // emvAuthenticated is cleared at each start and set again only by
            // btnEMVAuthenticate_Click. The options are read from the checkboxes at start time, so
            // changing them later has no effect until the next start.
            emvAuthenticated = false;
            // The same tbAuthenticate bytes are used here for automatic authentication and by the
            // manual Authenticate button.
            IDT_Device.emv_autoAuthenticate(cbAutoAuthenticate.Checked, Common.getByteArray(tbAuthenticate.Text));
            IDT_Device.emv_allowFallback(cbAllowFallback.Checked);
            IDT_Device.emv_forceOnline(cbForceOnline.Checked);
        }

        private void btnEMVStart_Click(object sender, EventArgs e)
        {
            // The amount is checked before transactionOptions, so a bad amount leaves the SDK
            // options and emvAuthenticated unchanged.
            byte[] tags = transactionTags(tbAmount.Text, tbAdditionalTags.Text);
            if (tags == null)
                return;
            transactionOptions();
            // This start also passes the force-online checkbox directly, which is on top of what
            // transactionOptions already set.
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_activateTransaction(30, tags, cbForceOnline.Checked);
            showResult("Start EMV Transaction", rt, "");
        }

        private void btnStartAll_Click(object sender, EventArgs e)
        {
            byte[] tags = transactionTags(tbAmount.Text, tbAdditionalTags.Text);
            if (tags == null)
                return;
            transactionOptions();
            // This start takes the same tags and options as the EMV start above, through the
            // device-level activate call with null for its last argument.
            RETURN_CODE rt = IDT_NEO2.SharedController.device_activateTransaction(30, tags, null);
            showResult("Start Transaction", rt, "");
        }

        private void btnEMVAuthenticate_Click(object sender, EventArgs e)
        {
            // The flag is set before the call, so it stays true even if authentication fails.
            emvAuthenticated = true;
            RETURN_CODE rt = IDT_Device.SharedController.emv_authenticateTransaction(Common.getByteArray(tbAuthenticate.Text));
            showResult("Authenticate EMV Transaction", rt, "");
        }

        private void btnEMVComplete_Click(object sender, EventArgs e)
        {
            // The response code comes from its own box (tag 8A), and the completion tags come from
            // tbComplete. The two nulls leave the middle arguments empty.
            RETURN_CODE rt = IDT_Device.SharedController.emv_completeTransaction(cbNoHost.Checked, Common.getByteArray(responseCode8A.Text), null, null, Common.getByteArray(tbComplete.Text));
            showResult("Complete EMV Transaction", rt, "");
        }

        private void btnCancelTransaction_Click(object sender, EventArgs e)
        {
            showResult("Cancel EMV Transaction", IDT_Device.SharedController.emv_cancelTransaction(), "");
        }

        /// <summary>
        /// The contactless start takes the amount as a double; transactionTags is not used, so no
        /// 9F02 tag is added and ctlsTags is sent as typed.
        /// </summary>
        private void btnStartCTLS_Click(object sender, EventArgs e)
        {
            double amount;
            if (!double.TryParse(ctlsAmt.Text, out amount))
            {
                tbOutput.AppendText("Invalid Amount\r\n");
                return;
            }
            // The number is checked only for parsing. Its value, in units, goes straight to the
            // SDK.
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_startTransaction(amount, 0, 2, 0, 30, Common.getByteArray(ctlsTags.Text), false);
            showResult("Start CTLS Transaction", rt, "");
        }

        private void btnCancelCTLS_Click(object sender, EventArgs e)
        {
            // Cancels through the device-level cancel, not the emv_ cancel used for the contact
            // transaction.
            showResult("Cancel CTLS Transaction", IDT_Device.SharedController.device_cancelTransaction(), "");
        }

        private void btnRetrieveTransactionResult_Click(object sender, EventArgs e)
        {
            // Asks only for the tags listed in tbRetrieveTags; btngetTransResults passes null
            // instead.
            transactionResult("Retrieve Tags", Common.getByteArray(tbRetrieveTags.Text));
        }

        private void btngetTransResults(object sender, EventArgs e)
        {
            transactionResult("Get Transaction Results", null);
        }

        private void transactionResult(string name, byte[] tags)
        {
            IDTTransactionData data = null;
            RETURN_CODE rt = IDT_Device.SharedController.emv_retrieveTransactionResult(tags, ref data);
            showResult(name, rt, "");
            // Card data is shown only when the call succeeded and returned an object.
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS && data != null)
            {
                displayCardData(data);
            }
        }

        private void btnRetrieveAid_Click(object sender, EventArgs e)
        {
            byte[] tlv = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_retrieveApplicationData(Common.getByteArray(tbAid.Text), ref tlv);
            showTLV("Retrieve AID", rt, tlv);
        }

        private void btnRetrieveAidCTLS_Click(object sender, EventArgs e)
        {
            byte[] tlv = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_retrieveApplicationData(Common.getByteArray(tbAid.Text), ref tlv);
            showTLV("Retrieve CTLS AID", rt, tlv);
        }

        private void btnRemoveAid_Click(object sender, EventArgs e)
        {
            showResult("Remove AID", IDT_NEO2.SharedController.emv_removeApplicationData(Common.getByteArray(tbAid.Text)), "");
        }

        private void btnRemoveAidCTLS_Click(object sender, EventArgs e)
        {
            showResult("Remove CTLS AID", IDT_NEO2.SharedController.ctls_removeApplicationData(Common.getByteArray(tbAid.Text)), "");
        }

        private void btnListAid_Click(object sender, EventArgs e)
        {
            byte[][] list = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_retrieveAIDList(ref list);
            showList("List AID", rt, list);
        }

        private void btnListAidCTLS_Click(object sender, EventArgs e)
        {
            byte[][] list = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_retrieveAIDList(ref list);
            showList("List CTLS AID", rt, list);
        }

        private void btnListAidALL_Click(object sender, EventArgs e)
        {
            // Contact AIDs are listed first, then contactless, and each list gets its own result
            // line.
            btnListAid_Click(sender, e);
            btnListAidCTLS_Click(sender, e);
        }

        private void btnSaveAID_Click(object sender, EventArgs e)
        {
            // The contact save takes the AID and its data from separate boxes, while the
            // contactless save below takes only the data box.
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_setApplicationData(Common.getByteArray(tbAid.Text), Common.getByteArray(tbAidData.Text));
            showResult("Save AID", rt, "");
        }

        private void btnSaveAIDCTLS_Click(object sender, EventArgs e)
        {
            // tbAidData is also the source for btnSaveConfiguration_Click, so the same text can be
            // saved either as an AID or as a configuration group.
            showResult("Save CTLS AID", IDT_NEO2.SharedController.ctls_setApplicationData(Common.getByteArray(tbAidData.Text)), "");
        }

        private void btnRemoveAids_Click(object sender, EventArgs e)
        {
            showResult("Remove All AID", IDT_NEO2.SharedController.emv_removeAllApplicationData(), "");
        }

        private void btnDefaultADI_Click(object sender, EventArgs e)
        {
            showResult("Load Default AID", IDT_NEO2.SharedController.emv_setDefaultApplicationData(), "");
        }

        private void btnRetriveTerm_Click(object sender, EventArgs e)
        {
            byte[] tlv = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_retrieveTerminalData(ref tlv);
            showTLV("Get Terminal Data", rt, tlv);
        }

        private void btnRetriveTermCTLS_Click(object sender, EventArgs e)
        {
            byte[] tlv = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_retrieveTerminalData(ref tlv);
            showTLV("Get CTLS Terminal Data", rt, tlv);
        }

        private void btnRetriveTermDEVICE_Click(object sender, EventArgs e)
        {
            byte[] tlv = null;
            RETURN_CODE rt = IDT_Device.SharedController.device_terminalInfo(ref tlv);
            showTLV("Get Device Terminal Data", rt, tlv);
        }

        private void btnRemoveTerm_Click(object sender, EventArgs e)
        {
            showResult("Remove Terminal Data", IDT_NEO2.SharedController.emv_removeTerminalData(), "");
        }

        private void btnSaveTerm_Click(object sender, EventArgs e)
        {
            showResult("Save Terminal Data", IDT_NEO2.SharedController.emv_setTerminalData(Common.getByteArray(tbTerm.Text)), "");
        }

        private void btnSaveMajorConfig_Click(object sender, EventArgs e)
        {
            // The list position is offset by one: index 0 sends configuration 1, and with nothing
            // selected (-1) it sends 0.
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_setTerminalMajorConfiguration(comboBoxTermConfig.SelectedIndex + 1);
            showResult("Set Major Terminal Config", rt, "");
        }

        private void btnSaveTermCTLS_Click(object sender, EventArgs e)
        {
            showResult("Save CTLS Terminal Data", IDT_NEO2.SharedController.ctls_setTerminalData(Common.getByteArray(tbTerm.Text)), "");
        }

        /// <summary>
        /// The device's terminal data is that of both of its kernels: contact, then contactless.
        /// </summary>
        private void btnSaveTermDEVICE_Click(object sender, EventArgs e)
        {
            // The same bytes go to both kernels, so one box defines the terminal data for each of
            // them.
            byte[] tlv = Common.getByteArray(tbTerm.Text);
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_setTerminalData(tlv);
            // The contactless save is tried only if the contact save worked. After a contact
            // failure, the contactless data stays as it was and the contact error code is the one
            // reported.
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                rt = IDT_NEO2.SharedController.ctls_setTerminalData(tlv);
            showResult("Save Device Terminal Data", rt, "");
        }

        private void btnGetMajorConfig_Click(object sender, EventArgs e)
        {
            int configuration = 0;
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_getTerminalMajorConfiguration(ref configuration);
            // The number is shown with a "C" after it, so configuration 5 prints as ": 5C".
            showResult("Get Terminal Config", rt, ": " + configuration + "C");
        }

        private void btnGetAllConfigGroups_Click(object sender, EventArgs e)
        {
            byte[][] groups = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_getAllConfigurationGroups(ref groups);
            showList("Get All Config Groups", rt, groups);
        }

        private void btnGetConfigGroup_Click(object sender, EventArgs e)
        {
            // A cancelled or empty prompt returns null, and the handler stops without calling the
            // reader.
            string group = configGroupNumber();
            if (group == null)
                return;
            byte[] tlv = null;
            // The group text is parsed here with Convert.ToInt32, so it must be a decimal number.
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_getConfigurationGroup(Convert.ToInt32(group), ref tlv);
            showTLV("Get Config Group", rt, tlv);
        }

        private void btnRemoveConfigGroups_Click(object sender, EventArgs e)
        {
            string group = configGroupNumber();
            if (group == null)
                return;
            showResult("Remove Config Group", IDT_NEO2.SharedController.ctls_removeConfigurationGroup(Convert.ToInt32(group)), "");
        }

        /// <summary>
        /// Asks for a configuration group number (decimal); null when none was given.
        /// </summary>
        private string configGroupNumber()
        {
            // The prompt opens with "0" filled in, and Interaction.InputBox returns an empty
            // string when it is cancelled. That makes a cancel look the same as clearing the box.
            string group = Microsoft.VisualBasic.Interaction.InputBox("Please enter configuration group number", "Group", "0", -1, -1);
            if (group.Length == 0)
            {
                tbOutput.AppendText("No configuration group specified.\r\n");
                return null;
            }
            return group;
        }

        private void btnResetConfigGroups_Click(object sender, EventArgs e)
        {
            showResult("Reset Config Group", IDT_NEO2.SharedController.ctls_setDefaultConfiguration(), "");
        }

        private void btnSaveConfiguration_Click(object sender, EventArgs e)
        {
            showResult("Save Configuration Group", IDT_NEO2.SharedController.ctls_setConfigurationGroup(Common.getByteArray(tbAidData.Text)), "");
        }

        private void btnRetrieveCAPK_Click(object sender, EventArgs e)
        {
            byte[] key = null;
            // The CAPK box serves as the lookup key for retrieve and remove, and as the full key
            // record for save.
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_retrieveCAPK(Common.getByteArray(tbCAPKData.Text), ref key);
            showResult("Retrieve CAPK", rt, ": " + Common.getHexStringFromBytes(key));
        }

        private void btnRetrieveCAPKCTLS_Click(object sender, EventArgs e)
        {
            byte[] key = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_retrieveCAPK(Common.getByteArray(tbCAPKData.Text), ref key);
            showResult("Retrieve CTLS CAPK", rt, ": " + Common.getHexStringFromBytes(key));
        }

        private void btnRemoveCAPK_Click(object sender, EventArgs e)
        {
            showResult("Remove CAPK", IDT_NEO2.SharedController.emv_removeCAPK(Common.getByteArray(tbCAPKData.Text)), "");
        }

        private void btnRemoveCAPKCTLS_Click(object sender, EventArgs e)
        {
            showResult("Remove CTLS CAPK", IDT_NEO2.SharedController.ctls_removeCAPK(Common.getByteArray(tbCAPKData.Text)), "");
        }

        private void btnListCAPK_Click(object sender, EventArgs e)
        {
            byte[] keys = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_retrieveCAPKList(ref keys);
            showResult("List CAPK", rt, ": " + Common.getHexStringFromBytes(keys));
        }

        private void btnListCAPKCTLS_Click(object sender, EventArgs e)
        {
            byte[] keys = null;
            // The contactless list comes from the RID-list call, while the contact list above uses
            // the CAPK-list call.
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_retrieveCAPKRIDList(ref keys);
            showResult("List CTLS CAPK", rt, ": " + Common.getHexStringFromBytes(keys));
        }

        private void btnSaveCAPK_Click(object sender, EventArgs e)
        {
            showResult("Save CAPK", IDT_NEO2.SharedController.emv_setCAPK(Common.getByteArray(tbCAPKData.Text)), "");
        }

        private void btnSaveCAPKCTLS_Click(object sender, EventArgs e)
        {
            showResult("Save CTLS CAPK", IDT_NEO2.SharedController.ctls_setCAPK(Common.getByteArray(tbCAPKData.Text)), "");
        }

        private void btnRemoveAllCAPK_Click(object sender, EventArgs e)
        {
            showResult("Remove All CAPK", IDT_NEO2.SharedController.emv_removeAllCAPK(), "");
        }

        private void btnRemoveAllCAPKCTLS_Click(object sender, EventArgs e)
        {
            showResult("Remove All CTLS CAPK", IDT_NEO2.SharedController.ctls_removeAllCAPK(), "");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            showResult("Load Default CAPK", IDT_NEO2.SharedController.emv_setDefaultCAPK(), "");
        }

        void loadCAPKDisk()
        {
            // The SDK save method is passed as a delegate, so the contact and contactless file
            // loads share one loop. The label ends in a space so that the file name follows it.
            loadCAPKFiles("Load CAPK ", IDT_NEO2.SharedController.emv_setCAPK);
        }

        void loadCTLSCAPK()
        {
            showResult("Load Default CTLS CAPK", IDT_NEO2.SharedController.ctls_setDefaultCAPK(), "");
        }

        void loadCTLSCAPKDisk()
        {
            loadCAPKFiles("Load CTLS CAPK ", IDT_NEO2.SharedController.ctls_setCAPK);
        }

        /// <summary>
        /// Each chosen file holds one key as hex text, the form the CAPK box shows.
        /// </summary>
        private void loadCAPKFiles(string name, Func<byte[], RETURN_CODE> setCAPK)
        {
            // If the dialog is cancelled, nothing is sent and nothing is written.
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            // Each file is sent with its own call and gets its own result line. A failure is
            // reported, and the loop goes on with the next file.
            foreach (string file in openFileDialog1.FileNames)
            {
                // The whole file is read as text and parsed like the CAPK box, so whitespace and
                // line breaks in it reach Common.getByteArray.
                RETURN_CODE rt = setCAPK(Common.getByteArray(File.ReadAllText(file)));
                showResult(name + Path.GetFileName(file), rt, "");
            }
        }

        private void btnRemoveCRL_Click(object sender, EventArgs e)
        {
            // The same tbCRLList box is used to say which entries to remove and which to save.
            showResult("Remove CRL", IDT_NEO2.SharedController.emv_removeCRL(Common.getByteArray(tbCRLList.Text)), "");
        }

        private void btnListCRL_Click(object sender, EventArgs e)
        {
            byte[] list = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_retrieveCRLList(ref list);
            showResult("List CRL", rt, ": " + Common.getHexStringFromBytes(list));
        }

        private void btnSaveCRL_Click(object sender, EventArgs e)
        {
            showResult("Save CRL", IDT_NEO2.SharedController.emv_setCRL(Common.getByteArray(tbCRLList.Text)), "");
        }

        private void btnRemoveAllCRL_Click(object sender, EventArgs e)
        {
            showResult("Remove All CRL", IDT_NEO2.SharedController.emv_removeAllCRL(), "");
        }
    }
}
