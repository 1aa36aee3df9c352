using System;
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
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText(name + " Successful" + value + "\r\n");
            }
            else
            {
                tbOutput.AppendText(name + " failed Error Code: 0x" + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// The amount goes first as tag 9F02 (twelve BCD digits of minor units), followed by the
        /// additional tags as typed. Text that is not a number stops here with null.
        /// </summary>
        private byte[] transactionTags(string amount, string tags)
        {
            double value;
            if (!double.TryParse(amount, out value))
            {
                tbOutput.AppendText("Invalid Amount\r\n");
                return null;
            }
            return Common.getByteArray("9F0206" + ((long)Math.Round(value * 100)).ToString("D12") + tags.Replace(" ", ""));
        }

        /// <summary>
        /// Response bytes are printed as hex, then as text with every byte outside 0x20-0x7D shown
        /// as '?'.
        /// </summary>
        private void showResponse(string name, RETURN_CODE rt, byte[] response)
        {
            showResult(name, rt, " HEX: " + Common.getHexStringFromBytes(response));
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS && response != null)
            {
                byte[] text = (byte[])response.Clone();
                for (int i = 0; i < text.Length; i++)
                {
                    if ((text[i] < 0x20) || (text[i] > 0x7D))
                        text[i] = 0x3f;
                }
                tbOutput.AppendText(name + " ASCII: " + Encoding.UTF8.GetString(text) + "\r\n");
            }
        }

        private void btnTurnOnMSR_Click(object sender, EventArgs e)
        {
            string ipAddress = getIPValue();
            RETURN_CODE rt;
            // Card data arrives later: through the MSR callbacks with the prompt, through
            // MessageCallBack without it.
            if (promptMSR)
            {
                rt = IDT_Device.SharedController.pin_promptForInput(1, 30, ipAddress, new SwipeCallback(pinInputCallback), new SwipeCallback(msrSwipeCallback), new FailureCallback(msrFailureCallback), new TimeoutCallback(msrTimeoutCallback), new CancelPromptCallback(pinCancelPromptCallback));
            }
            else
            {
                rt = IDT_NEO2.SharedController.ctls_activateTransaction(30, null, false, false);
            }
            showResult("Start MSR", rt, "");
        }

        private void btnTurnOffMSR_Click(object sender, EventArgs e)
        {
            RETURN_CODE rt = IDT_Device.SharedController.msr_cancelMSRSwipe(getIPValue());
            showResult("Cancel MSR", rt, "");
        }

        private void btnP2_Click(object sender, EventArgs e)
        {
            byte[] frame;
            int timeout;
            try
            {
                frame = Common.grsiP2Command(Common.getByteArray(tbp2cmd.Text)[0], Common.getByteArray(tbp2sub.Text)[0], Common.getByteArray(tbp2data.Text));
                timeout = Convert.ToInt32(tbTimeoutNeo.Text);
            }
            catch
            {
                tbOutput.AppendText("Invalid Data\r\n");
                return;
            }
            byte[] bResponse = new byte[0];
            IDTechComm.calcNextITP = false;
            IDTechComm.calcNextNGA = false;
            RETURN_CODE rt = IDT_Device.SharedController.device_sendDataCommand_ext(Common.getHexStringFromBytes(frame), false, ref bResponse, timeout, cbNoResponseNeo.Checked, getIPValue());
            showResponse("Send NEO Command Response", rt, bResponse);
        }

        private void btnSendDataCommand_Click(object sender, EventArgs e)
        {
            if (tbCommand.Text.Length == 0)
                return;
            byte[] bResponse = new byte[0];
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
            RETURN_CODE rt = IDT_Device.SharedController.device_getFirmwareVersion(ref version, getIPValue());
            showResult("Get RT1050 Firmware Version", rt, ": " + version);
        }

        private void btnPingDevice_Click(object sender, EventArgs e)
        {
            showResult("Ping Device", IDT_Device.SharedController.device_pingDevice(), "");
        }

        private void btnInterfaceControl_Click(object sender, EventArgs e)
        {
            exchange("Interface Control", tbInterfaceControl.Text);
        }

        private void btnGetSerialNumber_Click(object sender, EventArgs e)
        {
            string SN = "";
            RETURN_CODE rt = IDT_Device.SharedController.config_getSerialNumber(ref SN, getIPValue());
            showResult("Get Serial Number", rt, ": " + SN);
        }

        private void btnPowerOnICC_Click(object sender, EventArgs e)
        {
            showResult("Power On ICC", IDT_NEO2.SharedController.device_enablePassThrough(true), "");
        }

        private void btnPowerOffICC_Click(object sender, EventArgs e)
        {
            showResult("Power Off ICC", IDT_NEO2.SharedController.device_enablePassThrough(false), "");
        }

        private void btnSendAPDU_Click(object sender, EventArgs e)
        {
            exchange("Send APDU", tbAPDU.Text);
        }

        /// <summary>
        /// Sends the hex text to the card and prints the answer in hex. Text that is not hex, or
        /// no text, is refused before anything is sent.
        /// </summary>
        private void exchange(string name, string hex)
        {
            byte[] data = null;
            try
            {
                data = Common.getByteArray(hex.Replace(" ", "").Replace("\r", "").Replace("\n", ""));
            }
            catch
            {
            }
            if (data == null || data.Length == 0)
            {
                tbOutput.AppendText("Invalid Data\r\n");
                return;
            }
            byte[] output = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_nfcCommand(data, ref output, getIPValue());
            showResult(name, rt, ": " + Common.getHexStringFromBytes(output));
        }

        private void btnKernelVersion_Click(object sender, EventArgs e)
        {
            moduleVersion("Kernel Version");
        }

        private void btnGetKernalCheckValue_Click(object sender, EventArgs e)
        {
            moduleVersion("Kernel Checksum");
        }

        private void btnGetConfigurationCV_Click(object sender, EventArgs e)
        {
            moduleVersion("Config Checksum");
        }

        private void moduleVersion(string name)
        {
            string ver = "";
            RETURN_CODE rt = IDT_Device.SharedController.device_getModuleVer(ref ver);
            showResult(name, rt, ": " + ver);
        }

        private void btnGetICCReaderStatus_Click(object sender, EventArgs e)
        {
            showResult("Get ICC Reader Status", IDT_Device.SharedController.device_listenForCardRemoval(), "");
        }

        private void btnBurstModeOn_Click(object sender, EventArgs e)
        {
            showResult("Burst Mode On", IDT_NEO2.SharedController.device_listenForNotifications(true, getIPValue()), "");
        }

        private void btnBurstModeOff_Click(object sender, EventArgs e)
        {
            showResult("Burst Mode Off", IDT_NEO2.SharedController.device_listenForNotifications(false, getIPValue()), "");
        }

        private void btnAutoPoll_Click(object sender, EventArgs e)
        {
            showResult("Auto Poll", IDT_NEO2.SharedController.device_listenForNotifications(true, getIPValue()), "");
        }

        private void btnPollOnDemand_Click(object sender, EventArgs e)
        {
            showResult("Poll On Demand", IDT_NEO2.SharedController.device_listenForNotifications(false, getIPValue()), "");
        }

        /// <summary>
        /// The options of the transaction panel are handed to the SDK before the start, so that
        /// MessageCallBack goes on as they say when the results arrive.
        /// </summary>
        private void btnEMVStart_Click(object sender, EventArgs e)
        {
            byte[] tags = transactionTags(tbAmount.Text, tbAdditionalTags.Text);
            if (tags == null)
                return;
            IDT_Device.emv_autoAuthenticate(cbAutoAuthenticate.Checked, Common.getByteArray(tbAuthenticate.Text));
            IDT_Device.emv_allowFallback(cbAllowFallback.Checked);
            IDT_Device.emv_forceOnline(cbForceOnline.Checked);
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_activateTransaction(30, tags, cbForceOnline.Checked, false);
            showResult("Start EMV Transaction", rt, "");
        }

        private void btnStartAll_Click(object sender, EventArgs e)
        {
            btnEMVStart_Click(sender, e);
        }

        private void btnEMVAuthenticate_Click(object sender, EventArgs e)
        {
            RETURN_CODE rt = IDT_Device.SharedController.emv_authenticateTransaction(Common.getByteArray(tbAuthenticate.Text));
            showResult("Authenticate EMV Transaction", rt, "");
        }

        private void btnEMVComplete_Click(object sender, EventArgs e)
        {
            RETURN_CODE rt = IDT_Device.SharedController.emv_completeTransaction(cbNoHost.Checked, Common.getByteArray(responseCode8A.Text), null, null, Common.getByteArray(tbComplete.Text));
            showResult("Complete EMV Transaction", rt, "");
        }

        private void btnCancelTransaction_Click(object sender, EventArgs e)
        {
            showResult("Cancel EMV Transaction", IDT_Device.SharedController.emv_cancelTransaction(), "");
        }

        private void btnStartCTLS_Click(object sender, EventArgs e)
        {
            byte[] tags = transactionTags(ctlsAmt.Text, ctlsTags.Text);
            if (tags == null)
                return;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_activateTransaction(30, tags, false, false);
            showResult("Start CTLS Transaction", rt, "");
        }

        private void btnCancelCTLS_Click(object sender, EventArgs e)
        {
            showResult("Cancel CTLS Transaction", IDT_Device.SharedController.device_cancelTransaction(), "");
        }

        private void btnRetrieveTransactionResult_Click(object sender, EventArgs e)
        {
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
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS && data != null)
            {
                displayCardData(data);
            }
        }

        /// <summary>
        /// Prints the reader's terminal TLV in hex and as tag values.
        /// </summary>
        private void terminalData(string name)
        {
            byte[] data = null;
            RETURN_CODE rt = IDT_Device.SharedController.device_terminalInfo(ref data);
            showResult(name, rt, " - TLV: " + Common.getHexStringFromBytes(data));
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText(tlvToValues(data) + "\r\n");
            }
        }

        private void btnRetrieveAid_Click(object sender, EventArgs e)
        {
            terminalData("Retrieve AID");
        }

        private void btnRetrieveAidCTLS_Click(object sender, EventArgs e)
        {
            terminalData("Retrieve CTLS AID");
        }

        private void btnListAid_Click(object sender, EventArgs e)
        {
            terminalData("List AID");
        }

        private void btnListAidCTLS_Click(object sender, EventArgs e)
        {
            terminalData("List CTLS AID");
        }

        private void btnListAidALL_Click(object sender, EventArgs e)
        {
            btnListAid_Click(sender, e);
            btnListAidCTLS_Click(sender, e);
        }

        private void btnRetriveTerm_Click(object sender, EventArgs e)
        {
            terminalData("Get Terminal Data");
        }

        private void btnRetriveTermCTLS_Click(object sender, EventArgs e)
        {
            terminalData("Get CTLS Terminal Data");
        }

        private void btnRetriveTermDEVICE_Click(object sender, EventArgs e)
        {
            terminalData("Get Device Terminal Data");
        }

        private void btnGetMajorConfig_Click(object sender, EventArgs e)
        {
            terminalData("Get Terminal Config");
        }

        private void btnGetAllConfigGroups_Click(object sender, EventArgs e)
        {
            terminalData("Get All Config Groups");
        }

        private void btnGetConfigGroup_Click(object sender, EventArgs e)
        {
            terminalData("Get Config Group");
        }

        private void btnRetrieveCAPK_Click(object sender, EventArgs e)
        {
            terminalData("Retrieve CAPK");
        }

        private void btnRetrieveCAPKCTLS_Click(object sender, EventArgs e)
        {
            terminalData("Retrieve CTLS CAPK");
        }

        private void btnListCAPK_Click(object sender, EventArgs e)
        {
            terminalData("List CAPK");
        }

        private void btnListCAPKCTLS_Click(object sender, EventArgs e)
        {
            terminalData("List CTLS CAPK");
        }

        private void btnListCRL_Click(object sender, EventArgs e)
        {
            terminalData("List CRL");
        }

        /// <summary>
        /// Sets the major configuration chosen in the terminal panel; tbTerm shows that
        /// configuration's terminal data.
        /// </summary>
        private void majorConfiguration(string name)
        {
            RETURN_CODE rt = IDT_NEO2.SharedController.emv_setTerminalMajorConfiguration(comboBoxTermConfig.SelectedIndex + 1);
            showResult(name, rt, "");
        }

        private void btnSaveMajorConfig_Click(object sender, EventArgs e)
        {
            majorConfiguration("Set Major Terminal Config");
        }

        private void btnSaveTerm_Click(object sender, EventArgs e)
        {
            majorConfiguration("Save Terminal Data");
        }

        private void btnSaveTermCTLS_Click(object sender, EventArgs e)
        {
            majorConfiguration("Save CTLS Terminal Data");
        }

        private void btnSaveTermDEVICE_Click(object sender, EventArgs e)
        {
            majorConfiguration("Save Device Terminal Data");
        }

        private void btnDefaultADI_Click(object sender, EventArgs e)
        {
            majorConfiguration("Load Default AID");
        }

        private void btnResetConfigGroups_Click(object sender, EventArgs e)
        {
            majorConfiguration("Reset Config Group");
        }

        private void button1_Click(object sender, EventArgs e)
        {
            majorConfiguration("Load Default CAPK");
        }

        void loadCTLSCAPK()
        {
            majorConfiguration("Load Default CTLS CAPK");
        }

        void btnRemoveAidCTLS_Click(object sender, EventArgs e) { }
        void btnRemoveAid_Click(object sender, EventArgs e) { }
        void btnRemoveAids_Click(object sender, EventArgs e) { }
        void btnRemoveAllCAPKCTLS_Click(object sender, EventArgs e) { }
        void btnRemoveAllCAPK_Click(object sender, EventArgs e) { }
        void btnRemoveAllCRL_Click(object sender, EventArgs e) { }
        void btnRemoveCAPKCTLS_Click(object sender, EventArgs e) { }
        void btnRemoveCAPK_Click(object sender, EventArgs e) { }
        void btnRemoveCRL_Click(object sender, EventArgs e) { }
        void btnRemoveConfigGroups_Click(object sender, EventArgs e) { }
        void btnRemoveTerm_Click(object sender, EventArgs e) { }
        void btnSaveAIDCTLS_Click(object sender, EventArgs e) { }
        void btnSaveAID_Click(object sender, EventArgs e) { }
        void btnSaveCAPKCTLS_Click(object sender, EventArgs e) { }
        void btnSaveCAPK_Click(object sender, EventArgs e) { }
        void btnSaveCRL_Click(object sender, EventArgs e) { }
        void btnSaveConfiguration_Click(object sender, EventArgs e) { }
        void loadCAPKDisk() { }
        void loadCTLSCAPKDisk() { }
    }
}
