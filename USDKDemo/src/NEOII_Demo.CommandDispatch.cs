/*
 * Sends the command name held in the form's command field to the handler that carries it out, and
 * also holds small handlers for RKI, screen saver, audio, QR scan, camera capture and NFC
 * commands. btnExecuteCommand_Click compares command with fixed labels and calls the matching
 * button handler, passing null sender and arguments, or a helper method. Most helpers follow one
 * pattern: take the target from getIPValue(), sometimes ask for input in an InputBox, make one
 * call on IDT_NEO2.SharedController, and write either a success line or a hex error code with its
 * text from errorCode.getErrorString to tbOutput. clearPanels hides every option panel and the
 * loose field controls so that one view can be shown afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using IDTechSDK;

using System.Text.RegularExpressions;
using System.Threading;

namespace USDKDemo
{
    public partial class NEOII_Demo : Form
    {
        /// <summary>
        /// Hides every option panel and every field control listed here, and shows nothing again
        /// itself. A caller that wants one panel on screen must set its Visible to true after this
        /// call, or the form is left with no input area showing.
        /// </summary>
        private void clearPanels()
        {
            // The two top-level panels are hidden first, together with every sub-panel below, so a
            // view for one device family does not stay on screen under another.
            neoPanel.Visible = false;
            ngaPanel.Visible = false;

            // Each command-specific panel is hidden one by one. A panel added to the form later
            // stays visible across views unless it is also added to this list.
            panelInterfaceControl.Visible = false;
            panelAPDU.Visible = false;
            panelTrans.Visible = false;
            panelCTLS.Visible = false;
            panelAID.Visible = false;
            panelTerm.Visible = false;
            panelCAPK.Visible = false;
            panelCRL.Visible = false;
            panelRetrieveTags.Visible = false;
            panelEthernet.Visible = false;
            panelLCD.Visible = false;
            panelNeoLCD.Visible = false;
            // These label and text controls are hidden one by one as well, since they are set
            // individually and are not covered by the panel lines above.
            labell.Visible = false;
            labelt.Visible = false;
            buttonCB.Visible = false;
            objectIDl.Visible = false;
            objectIDt.Visible = false;
            fontidl.Visible = false;
            fontidt.Visible = false;
            xl.Visible = false;
            xt.Visible = false;
            yl.Visible = false;
            yt.Visible = false;
            newxl.Visible = false;
            newxt.Visible = false;
            newyl.Visible = false;
            newyt.Visible = false;
            widthl.Visible = false;
            widtht.Visible = false;
            heightl.Visible = false;
            heightt.Visible = false;
            colorl.Visible = false;
            colort.Visible = false;
            ledt.Visible = false;
            ledl.Visible = false;

            // The last group of panels is hidden here too, so every panel the dispatcher can
            // reveal starts out hidden.
            panelSleepMode.Visible = false;
            panelPINEntry.Visible = false;
            panelBeep.Visible = false;
            panelBaud.Visible = false;
            panelWifiConfig.Visible = false;
            panelActivate.Visible = false;
        }

        /// <summary>
        /// Compares the field command with each fixed label in turn and calls the handler tied to
        /// that label. Every if runs on its own with no else, so a label that appeared twice would
        /// start both handlers in order. string.Equals here is ordinal and case-sensitive, and
        /// trailing spaces count: "Retrieve AID" and "Retrieve AID " are separate commands. command
        /// must not be null, because Equals is called on it. An unmatched label does nothing and
        /// prints nothing.
        /// </summary>
        private void btnExecuteCommand_Click(object sender, EventArgs e)
        {
            // promptMSR is set before btnTurnOnMSR_Click runs, so the shared MSR handler reads the
            // right value. The two Start MSR labels differ only in this flag.
            if (command.Equals("Start MSR"))
            {
                promptMSR = false;
                btnTurnOnMSR_Click(null, null);
            }
            if (command.Equals("Start MSR w/Prompt"))
            {
                promptMSR = true;
                btnTurnOnMSR_Click(null, null);
            }
            // Some commands call a helper method with no arguments instead of a click handler.
            // Both kinds run on the UI thread that raised this click.
            if (command.Equals("Activate Transaction"))
            {
                activateTransaction();
            }
            if (command.Equals("Set Tracks"))
            {
                setTracks();
            }
            if (command.Equals("Get Tracks"))
            {
                getTracks();
            }
            // "Cancel MSR" and "Disable MSR" both go to the same turn-off handler, so they behave
            // the same.
            if (command.Equals("Cancel MSR"))
            {
                btnTurnOffMSR_Click(null, null);
            }
            if (command.Equals("Disable MSR"))
            {
                btnTurnOffMSR_Click(null, null);
            }
            if (command.Equals("Send NEO Command"))
            {
                btnP2_Click(null, null);
            }
            if (command.Equals("Send Data Command"))
            {
                btnSendDataCommand_Click(null, null);
            }
            if (command.Equals("Firmware Version"))
            {
                btnFirmware_Click(null, null);
            }
            if (command.Equals("Bootloader Version"))
            {
                bootloader_Click(null, null);
            }
            // The RT1050 firmware query has its own handler, separate from the generic "Firmware
            // Version" one above.
            if (command.Equals("Get RT1050 Firmware Version"))
            {
                btnRT1050Firmware_Click(null, null);
            }
            if (command.Equals("Ping Device"))
            {
                btnPingDevice_Click(null, null);
            }
            if (command.Equals("Interface Control"))
            {
                btnInterfaceControl_Click(null, null);
            }
            if (command.Equals("Get Serial Number"))
            {
                btnGetSerialNumber_Click(null, null);
            }
            if (command.Equals("Power On ICC"))
            {
                btnPowerOnICC_Click(null, null);
            }
            if (command.Equals("Power Off ICC"))
            {
                btnPowerOffICC_Click(null, null);
            }
            if (command.Equals("Send APDU"))
            {
                btnSendAPDU_Click(null, null);
            }
            if (command.Equals("Kernel Version"))
            {
                btnKernelVersion_Click(null, null);
            }
            if (command.Equals("Kernel Checksum"))
            {
                btnGetKernalCheckValue_Click(null, null);
            }
            if (command.Equals("Config Checksum"))
            {
                btnGetConfigurationCV_Click(null, null);
            }
            if (command.Equals("Get ICC Reader Status"))
            {
                btnGetICCReaderStatus_Click(null, null);
            }
            if (command.Equals("Burst Mode On"))
            {
                btnBurstModeOn_Click(null, null);
            }
            if (command.Equals("Burst Mode Off"))
            {
                btnBurstModeOff_Click(null, null);
            }
            if (command.Equals("Auto Poll"))
            {
                btnAutoPoll_Click(null, null);
            }
            if (command.Equals("Poll On Demand"))
            {
                btnPollOnDemand_Click(null, null);
            }
            if (command.Equals("Authenticate EMV Trans"))
            {
                btnEMVAuthenticate_Click(null, null);
            }
            if (command.Equals("Start EMV Trans"))
            {
                btnEMVStart_Click(null, null);
            }
            // These two labels end in a space. The exact text, trailing space included, has to
            // match the label sent in command, or nothing runs.
            if (command.Equals("Set White List "))
            {
                setWhiteList();
            }
            if (command.Equals("Get White List "))
            {
                getWhiteList();
            }
            if (command.Equals("Complete EMV Trans"))
            {
                btnEMVComplete_Click(null, null);
            }
            // "Cancel EMV Trans", "Cancel Trans" and the two-space "Cancel EMV Trans  " below all
            // end in btnCancelTransaction_Click.
            if (command.Equals("Cancel EMV Trans"))
            {
                btnCancelTransaction_Click(null, null);
            }
            if (command.Equals("Cancel Trans"))
            {
                btnCancelTransaction_Click(null, null);
            }
            if (command.Equals("Terminal Info"))
            {
                btnterminalinfo(null, null);
            }
            // Labels with two trailing spaces are separate entries from their one-space or
            // no-space forms. "Start Trans  " starts the EMV handler, while "Start Trans" with no
            // spaces goes to btnStartAll_Click further down.
            if (command.Equals("Start Trans  "))
            {
                btnEMVStart_Click(null, null);
            }
            if (command.Equals("Complete EMV Trans  "))
            {
                btnEMVComplete_Click(null, null);
            }
            if (command.Equals("Cancel EMV Trans  "))
            {
                btnCancelTransaction_Click(null, null);
            }
            if (command.Equals("Reset USB"))
            {
                btnresetUSB(null, null);
            }
            // "Capture PIN", "Prompt Key Input" and "Prompt Amt Input" call the handlers with
            // suffix 2. The similar labels further down ("Get Encrypted PIN", "Prompt Key Entry",
            // "Prompt Amt Entry") call the handlers without it, so the exact wording picks the
            // handler.
            if (command.Equals("Capture PIN"))
            {
                btnEncryptedPIN2_Click(null, null);
            }
            if (command.Equals("Prompt Key Input"))
            {
                btnpinKeyEntry2_Click(null, null);
            }
            if (command.Equals("Prompt Amt Input"))
            {
                btnpinAmountEntry2_Click(null, null);
            }
            if (command.Equals("Cancel PIN Entry"))
            {
                btnCancelPIN_Click(null, null);
            }
            if (command.Equals("Get Function Key"))
            {
                btngetFunctionKey_Click(null, null);
            }
            if (command.Equals("Send Beep"))
            {
                btnbeep_Click(null, null);
            }
            if (command.Equals("Get Pan"))
            {
                btnGetPan_Click(null, null);
            }
            if (command.Equals("Start CTLS Trans"))
            {
                btnStartCTLS_Click(null, null);
            }
            if (command.Equals("Cancel CTLS Trans"))
            {
                btnCancelCTLS_Click(null, null);
            }
            // A trailing space on AID, terminal data and CAPK labels picks the CTLS-named handler.
            // For example, "Retrieve AID" calls btnRetrieveAid_Click and "Retrieve AID " calls
            // btnRetrieveAidCTLS_Click.
            if (command.Equals("Retrieve AID"))
            {
                btnRetrieveAid_Click(null, null);
            }
            if (command.Equals("Retrieve AID "))
            {
                btnRetrieveAidCTLS_Click(null, null);
            }
            if (command.Equals("Remove AID"))
            {
                btnRemoveAid_Click(null, null);
            }
            if (command.Equals("Remove AID "))
            {
                btnRemoveAidCTLS_Click(null, null);
            }
            if (command.Equals("List AID"))
            {
                btnListAid_Click(null, null);
            }
            if (command.Equals("List CTLS AID"))
            {
                btnListAidCTLS_Click(null, null);
            }
            if (command.Equals("List ALL AIDs"))
            {
                btnListAidALL_Click(null, null);
            }
            if (command.Equals("Save AID"))
            {
                btnSaveAID_Click(null, null);
            }
            if (command.Equals("Save AID "))
            {
                btnSaveAIDCTLS_Click(null, null);
            }
            if (command.Equals("Remove All AID"))
            {
                btnRemoveAids_Click(null, null);
            }
            if (command.Equals("Load Default AID"))
            {
                btnDefaultADI_Click(null, null);
            }
            // Three terminal data reads differ only in trailing spaces: none goes to
            // btnRetriveTerm_Click, one to btnRetriveTermCTLS_Click, two to
            // btnRetriveTermDEVICE_Click. Saving follows the same rule below.
            if (command.Equals("Get Terminal Data"))
            {
                btnRetriveTerm_Click(null, null);
            }
            if (command.Equals("Get Terminal Data "))
            {
                btnRetriveTermCTLS_Click(null, null);
            }
            if (command.Equals("Get Terminal Data  "))
            {
                btnRetriveTermDEVICE_Click(null, null);
            }
            if (command.Equals("Remove Terminal Data"))
            {
                btnRemoveTerm_Click(null, null);
            }
            if (command.Equals("Save Terminal Data"))
            {
                btnSaveTerm_Click(null, null);
            }
            if (command.Equals("Set Major Term Config"))
            {
                btnSaveMajorConfig_Click(null, null);
            }
            if (command.Equals("Save Terminal Data "))
            {
                btnSaveTermCTLS_Click(null, null);
            }
            if (command.Equals("Save Terminal Data  "))
            {
                btnSaveTermDEVICE_Click(null, null);
            }
            // The config group labels all carry a trailing space except "Reset Config Group", so
            // the spacing must match exactly when these labels are produced.
            if (command.Equals("Get All Config Groups "))
            {
                btnGetAllConfigGroups_Click(null, null);
            }
            if (command.Equals("Get Config Group "))
            {
                btnGetConfigGroup_Click(null, null);
            }
            if (command.Equals("Remove Config Group "))
            {
                btnRemoveConfigGroups_Click(null, null);
            }
            if (command.Equals("Reset Config Group"))
            {
                btnResetConfigGroups_Click(null, null);
            }
            if (command.Equals("Retrieve CAPK"))
            {
                btnRetrieveCAPK_Click(null, null);
            }
            if (command.Equals("Retrieve CAPK "))
            {
                btnRetrieveCAPKCTLS_Click(null, null);
            }
            if (command.Equals("Remove CAPK"))
            {
                btnRemoveCAPK_Click(null, null);
            }
            if (command.Equals("Remove CAPK "))
            {
                btnRemoveCAPKCTLS_Click(null, null);
            }
            if (command.Equals("List CAPK"))
            {
                btnListCAPK_Click(null, null);
            }
            if (command.Equals("List CAPK "))
            {
                btnListCAPKCTLS_Click(null, null);
            }
            if (command.Equals("Save CAPK"))
            {
                btnSaveCAPK_Click(null, null);
            }
            if (command.Equals("Save CAPK "))
            {
                btnSaveCAPKCTLS_Click(null, null);
            }
            if (command.Equals("Remove All CAPK"))
            {
                btnRemoveAllCAPK_Click(null, null);
            }
            if (command.Equals("Remove All CAPK "))
            {
                btnRemoveAllCAPKCTLS_Click(null, null);
            }
            // "Load Default CAPK" with no trailing space runs button1_Click, and "Load Default
            // CAPK " with a trailing space runs loadCTLSCAPK().
            if (command.Equals("Load Default CAPK"))
            {
                button1_Click(null, null);
            }
            if (command.Equals("Load CAPK From Disk"))
            {
                loadCAPKDisk();
            }
            if (command.Equals("Load Default CAPK "))
            {
                loadCTLSCAPK();
            }
            if (command.Equals("Load CTLS CAPK From Disk "))
            {
                loadCTLSCAPKDisk();
            }
            if (command.Equals("Remove CRL"))
            {
                btnRemoveCRL_Click(null, null);
            }
            if (command.Equals("List CRL"))
            {
                btnListCRL_Click(null, null);
            }
            if (command.Equals("Save CRL"))
            {
                btnSaveCRL_Click(null, null);
            }
            if (command.Equals("Remove All CRL"))
            {
                btnRemoveAllCRL_Click(null, null);
            }
            if (command.Equals("Retrieve Tags"))
            {
                btnRetrieveTransactionResult_Click(null, null);
            }
            if (command.Equals("Get Terminal Config"))
            {
                btnGetMajorConfig_Click(null, null);
            }
            // The number at the end of each "Set Config #n" label is passed to setConfig, so "Set
            // Config #3" calls setConfig(3). Only 1 to 5 are wired here.
            if (command.Equals("Set Config #1"))
            {
                setConfig(1);
            }
            if (command.Equals("Set Config #2"))
            {
                setConfig(2);
            }
            if (command.Equals("Set Config #3"))
            {
                setConfig(3);
            }
            if (command.Equals("Set Config #4"))
            {
                setConfig(4);
            }
            if (command.Equals("Set Config #5"))
            {
                setConfig(5);
            }
            if (command.Equals("Set Merchant Record"))
            {
                btnsetMerchantRecord(null, null);
            }
            if (command.Equals("Get Merchant Record"))
            {
                btngetMerchantRecord(null, null);
            }
            if (command.Equals("Save Configuration Group"))
            {
                btnSaveConfiguration_Click(null, null);
            }
            // This command sends nothing to the device. It only writes four fixed tag strings,
            // each with a caption, to tbOutput so they can be copied by hand into a
            // start-transaction call.
            if (command.Equals("Show ApplePay VAS Tags"))
            {
                tbOutput.AppendText("Send the following tags with startTranasction to utilize ApplePay VAS\r\n\r\n");
                tbOutput.AppendText("ApplePay VAS OR ApplePay\r\n");
                tbOutput.AppendText("FFEE06189F220201009F2604000000009F2B050100000000DF010101\r\n\r\n");
                tbOutput.AppendText("ApplePay VAS AND ApplePay\r\n");
                tbOutput.AppendText("FFEE06189F220201009F2604000000019F2B050100000000DF010101\r\n\r\n");
                tbOutput.AppendText("ApplePay VAS ONLY\r\n");
                tbOutput.AppendText("FFEE06189F220201009F2604000000029F2B050100000000DF010101\r\n\r\n");
                tbOutput.AppendText("ApplePay ONLY\r\n");
                tbOutput.AppendText("FFEE06189F220201009F2604000000039F2B050100000000DF010101\r\n\r\n");
            }
            if (command.Equals("Established IP Sockets"))
            {
                sockets(null, null);
            }
            if (command.Equals("Start IP Connection Monitor"))
            {
                startMonitor();
            }
            if (command.Equals("Stop IP Connection Monitor"))
            {
                stopMonitor();
            }
            if (command.Equals("Get Transaction Results"))
            {
                btngetTransResults(null, null);
            }
            if (command.Equals("Start Trans"))
            {
                btnStartAll_Click(null, null);
            }
            if (command.Equals("Approve Online CTLS Trans"))
            {
                approveOnline();
            }
            if (command.Equals("Set Network"))
            {
                setNetwork();
            }
            if (command.Equals("Get Network"))
            {
                getNetwork();
            }
            // The interface is chosen by a fixed argument: Ethernet passes 0, WiFi 1 and BLE 2 to
            // getMacAddress.
            if (command.Equals("Get Ethernet Mac Address"))
            {
                getMacAddress(0);
            }
            if (command.Equals("Get WiFi Mac Address"))
            {
                getMacAddress(1);
            }
            if (command.Equals("Get BLE Mac Address"))
            {
                getMacAddress(2);
            }
            if (command.Equals("Set Swipe and Done"))
            {
                setSwipeandDone();
            }
            if (command.Equals("Get Swipe and Done"))
            {
                getSwipeandDone();
            }
            if (command.Equals("Display Message"))
            {
                btndisplayMessage_Click(null, null);
            }
            if (command.Equals("Clear Display"))
            {
                btnclearDisplay_Click(null, null);
            }
            if (command.Equals("Set Wifi Configuration"))
            {
                setWifiConfig();
            }
            if (command.Equals("Get Wifi Configuration"))
            {
                getWifiConfig();
            }
            if (command.Equals("Set Wireless Work Mode"))
            {
                setWirelessWorkMode();
            }
            if (command.Equals("Get Wireless Work Mode"))
            {
                getWirelessWorkMode();
            }
            if (command.Equals("Show Screen"))
            {
                showScreen();
            }
            if (command.Equals("Get Button Event"))
            {
                getButtonEvent();
            }
            if (command.Equals("Add Button"))
            {
                addButton();
            }
            if (command.Equals("Add Text"))
            {
                addText();
            }
            if (command.Equals("Add Image"))
            {
                addImage();
            }
            if (command.Equals("Update Label"))
            {
                updateTextLabel();
            }
            if (command.Equals("Update Color"))
            {
                updateTextColor();
            }
            if (command.Equals("Update Position"))
            {
                updateTextPosition();
            }
            if (command.Equals("Remove Object"))
            {
                removeObject();
            }
            if (command.Equals("Set BLE Parameters"))
            {
                setBLEParameters();
            }
            if (command.Equals("Reset BLE Password"))
            {
                resetBLEPassword();
            }
            if (command.Equals("Create Screen"))
            {
                createScreen();
            }
            if (command.Equals("Destroy Screen"))
            {
                destroyScreen();
            }
            if (command.Equals("Get Active Screen"))
            {
                getActiveScreen();
            }
            if (command.Equals("Get TransArmor ID"))
            {
                getTID();
            }
            if (command.Equals("Set TransArmor ID"))
            {
                setTID();
            }
            if (command.Equals("Set TransArmor Encryption"))
            {
                setEncryption();
            }
            if (command.Equals("Add Ethernet"))
            {
                addEthernet();
            }
            if (command.Equals("Add LED"))
            {
                addLED();
            }
            if (command.Equals("Clone Screen"))
            {
                cloneScreen();
            }
            if (command.Equals("Enter Low Power Mode"))
            {
                lowPowerMode();
            }
            if (command.Equals("Enable ICC Passthrough"))
            {
                btnEnablePassthrough_Click(null, null);
            }
            if (command.Equals("Disable ICC Passthrough"))
            {
                btnDisablePassthrough_Click(null, null);
            }
            if (command.Equals("Update Device Firmware"))
            {
                btnUpdateFirmwareIDG_Click(null, null);
            }
            if (command.Equals("Update Device Firmware IP"))
            {
                btnUpdateFirmwareIP();
            }
            if (command.Equals("Store Screen Info"))
            {
                storeScreenInfo();
            }
            if (command.Equals("Load Screen Info"))
            {
                loadScreenInfo();
            }
            if (command.Equals("Clear Screen Info"))
            {
                clearScreenInfo();
            }
            if (command.Equals("Get All Screens"))
            {
                getAllScreens();
            }
            if (command.Equals("Get All Objects on Screen"))
            {
                getAllObjects();
            }
            if (command.Equals("Query Screen by Name"))
            {
                queryScreenbyName();
            }
            if (command.Equals("Query Object by Name"))
            {
                queryObjectbyName();
            }
            if (command.Equals("Query Screen by ID"))
            {
                queryScreenbyID();
            }
            if (command.Equals("Query Object by ID"))
            {
                queryObjectbyID();
            }
            if (command.Equals("Execute RKI"))
            {
                btnStartRKI_Click(null, null);
            }
            if (command.Equals("Disable Blue LED Sequence"))
            {
                disBlueLED();
            }
            if (command.Equals("Enable Blue LED Sequence"))
            {
                enaBlueLED();
            }
            if (command.Equals("Turn Off Yellow LED"))
            {
                offYellowLED();
            }
            if (command.Equals("Turn On Yellow LED"))
            {
                onYellowLED();
            }
            if (command.Equals("Buzzer On/Off"))
            {
                buzzerOnOff();
            }
            if (command.Equals("Reboot Device"))
            {
                btnReboot_Click(null, null);
            }
            if (command.Equals("Get Light Sensor Value"))
            {
                getLightSensorVal();
            }
            if (command.Equals("Set Self-Check Time"))
            {
                setSelfCheckTime();
            }
            if (command.Equals("Get Self-Check Time"))
            {
                getSelfCheckTime();
            }
            if (command.Equals("Set Backlight"))
            {
                setBacklight();
            }
            if (command.Equals("Delete File"))
            {
                btnDeleteFile(null, null);
            }
            if (command.Equals("Transfer File"))
            {
                TransferFile(null, null);
            }
            // buildNEOTree() runs after the passthrough handler returns, so the command tree is
            // rebuilt from whatever state the enable or disable left behind.
            if (command.Equals("Enable L100 Passthrough"))
            {
                btnEnableL100Passthrough_Click(null, null);
                buildNEOTree();
            }
            if (command.Equals("Disable L100 Passthrough"))
            {
                btnDisableL100Passthrough_Click(null, null);
                buildNEOTree();
            }
            // This label has a trailing space and goes to btnSendDataCommand_Click2, while "Send
            // Data Command" without the space goes to btnSendDataCommand_Click.
            if (command.Equals("Send Data Command "))
            {
                btnSendDataCommand_Click2(null, null);
            }
            if (command.Equals("Get Encrypted PIN"))
            {
                btnEncryptedPIN_Click(null, null);
            }
            // Several labels below reuse earlier wording with a trailing space ("Get Serial Number
            // ", "Cancel PIN Entry ", "Send Beep ", "Display Message ", "Clear Display "). Each
            // calls the handler with suffix 2, not the one used by the label without the space.
            if (command.Equals("Get Serial Number "))
            {
                btnGetSerialNumber_Click2(null, null);
            }
            if (command.Equals("Get Model Number"))
            {
                btnModelNumber_Click(null, null);
            }
            if (command.Equals("Get Key Status"))
            {
                btnGetKeyStatus_Click(null, null);
            }
            if (command.Equals("Set Date/Time"))
            {
                btnsetDateTime_Click(null, null);
            }
            if (command.Equals("Get Date/Time"))
            {
                btngetDateTime_Click(null, null);
            }
            if (command.Equals("Enter Stop Mode"))
            {
                btnenterSleepMode_Click(null, null);
            }
            if (command.Equals("Set Sleep Mode"))
            {
                btnsetSleepMode_Click(null, null);
            }
            if (command.Equals("Prompt Key Entry"))
            {
                btnpinKeyEntry_Click(null, null);
            }
            if (command.Equals("Prompt Amt Entry"))
            {
                btnpinAmountEntry_Click(null, null);
            }
            if (command.Equals("Cancel PIN Entry "))
            {
                btnCancelPIN_Click2(null, null);
            }
            if (command.Equals("Get Function Key "))
            {
                btngetFunctionKey_Click2(null, null);
            }
            if (command.Equals("Send Beep "))
            {
                btnbeep_Click2(null, null);
            }
            if (command.Equals("Clear Line #"))
            {
                btnclearLineNumber_Click(null, null);
            }
            if (command.Equals("Save Prompt"))
            {
                btnsavePrompt_Click(null, null);
            }
            if (command.Equals("Display Prompt"))
            {
                btndisplayPrompt_Click(null, null);
            }
            if (command.Equals("Display Message "))
            {
                btndisplayMessage_Click2(null, null);
            }
            if (command.Equals("Enable Backlight"))
            {
                btnenableBacklight_Click(null, null);
            }
            if (command.Equals("Disable Backlight"))
            {
                btndisableBacklight_Click(null, null);
            }
            if (command.Equals("Backlight Status"))
            {
                btnbacklightStatus_Click(null, null);
            }
            if (command.Equals("Set Baud"))
            {
                btnSetBaud_Click(null, null);
            }
            if (command.Equals("Get Baud"))
            {
                btnGetBaud_Click(null, null);
            }
            if (command.Equals("Clear Display "))
            {
                btnclearDisplay_Click2(null, null);
            }
            if (command.Equals("Delete Directory"))
            {
                btnDeleteDirectory(null, null);
            }
            if (command.Equals("List Directory"))
            {
                btnListDirectory(null, null);
            }            
            if (command.Equals("SDK Status"))
            {
                sdk(null, null);
            }
            if (command.Equals("Get Product Type"))
            {
                getProductType();
            }
            if (command.Equals("Get Processor Type"))
            {
                getProcessorType();
            }
            if (command.Equals("Get Hardware Information"))
            {
                getHardwareInfor();
            }
            if (command.Equals("Get UID of MCU"))
            {
                getUIDofMCU();
            }
            if (command.Equals("Get Module Version Information"))
            {
                getModuleVer();
            }
            if (command.Equals("Get USB Boot Loader Information"))
            {
                getUsbBootLoader();
            }
            if (command.Equals("Get DRL Reader Risk Parameters"))
            {
                getDrlReaderRiskPara();
            }
            if (command.Equals("Get MSR Secure Parameters"))
            {
                getMsrSecurePar();
            }
            if (command.Equals("Set Track Format"))
            {
                setTrack();
            }
            if (command.Equals("Get Track Format"))
            {
                getTrack();
            }
            if (command.Equals("Set Masking"))
            {
                setMask();
            }
            if (command.Equals("Get Masking"))
            {
                getMask();
            }
            if (command.Equals("Battery Voltage"))
            {
                btnBatteryVoltage_Click(null, null);
            }
            if (command.Equals("Read Log"))
            {
                readLog();
            }
            if (command.Equals("Clear Log"))
            {
                clearLog();
            }
            // Both log labels call the same helper, with true to enable and false to disable.
            if (command.Equals("Enable Log"))
            {
                enableLog(true);
            }
            if (command.Equals("Disable Log"))
            {
                enableLog(false);
            }
            if (command.Equals("Start Listen Notifications"))
            {
                startListen();
            }
            if (command.Equals("Stop Listen Notifications"))
            {
                stopListen();
            }
            // The four symmetric RKI labels map to fixed type numbers: Rev A demo 0, Rev A
            // production 1, Rev B demo 2, Rev B production 3. Each number is passed unchanged to
            // SymmetricRKI.
            if (command.Equals("RKI Rev B (DEMO)"))
            {
                SymmetricRKI(2);
            }
            if (command.Equals("RKI Rev B (PRODUCTION)"))
            {
                SymmetricRKI(3);
            }
            if (command.Equals("RKI Rev A (DEMO)"))
            {
                SymmetricRKI(0);
            }
            if (command.Equals("RKI Rev A (PRODUCTION)"))
            {
                SymmetricRKI(1);
            }
            if (command.Equals("Send NFC Command"))
            {
                sendNFCCommand();
            }
            if (command.Equals("Play Audio"))
            {
                playAudio();
            }
            if (command.Equals("Stop Audio"))
            {
                stopAudio();
            }
            if (command.Equals("Start QR Scan"))
            {
                startQR();
            }
            if (command.Equals("Stop QR Scan"))
            {
                stopQR();
            }
            if (command.Equals("Start Camera Capture"))
            {
                startCamera();
            }
            if (command.Equals("Stop Camera Capture"))
            {
                stopCamera();
            }
            if (command.Equals("Start Screen Saver"))
            {
                startScreenSaver();
            }
            // The demo label passes true and the production label false as the isTest flag of
            // RKIPKI.
            if (command.Equals("PKI RKI (Demo)"))
            {
                RKIPKI(true);
            }
            if (command.Equals("PKI RKI (Production)"))
            {
                RKIPKI(false);
            }
        }

        /// <summary>
        /// Runs a key injection through the SDK, with isTest passed on unchanged. The progress line
        /// is written before the call, and the result is written only after device_startRKI
        /// returns.
        /// </summary>
        private void RKIPKI(bool isTest)
        {
            // The value from getIPValue() is passed as the last argument of the SDK call, as in
            // every helper in this file.
            string IP = getIPValue();


            tbOutput.AppendText("\r\nStaring RKI Process.  Please Wait...\r\n");
            // The call returns a RETURN_CODE. Only RETURN_CODE_DO_SUCCESS counts as success; every
            // other value goes to the error branch.
            RETURN_CODE rt = IDT_NEO2.SharedController.device_startRKI(isTest, IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("\r\nRKI Successful\r\n");
            }
            else
            {
                // The code is cast to ushort and formatted as uppercase hex with no padding. A
                // code whose value is 0x1A5 prints as "0x1A5", and one whose value is 0x0F prints
                // as "0xF", followed by the text from errorCode.getErrorString.
                tbOutput.AppendText("RKI Fail Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                // Called only after a failure, so any extended error output appears below the
                // failure line in tbOutput.
                checkLastExtendedErrorCode();
            }

        }

        /// <summary>
        /// Asks for a video file name, with "swipe1.avi" as the default, and passes it with the
        /// target value to lcd_startScreenSaver.
        /// </summary>
        private void startScreenSaver()
        {
            string IP = getIPValue();


            // InputBox returns an empty string when the dialog is cancelled. The text, empty or
            // not, goes to the SDK as entered, because no check follows.
            String imageName = Microsoft.VisualBasic.Interaction.InputBox(
                            "Please enter name of video file located on SD card.", "Enter Name", "swipe1.avi", -1, -1);

            byte[] data = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_startScreenSaver(imageName, IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                // The success line includes the hex form of data, which keeps its initial value
                // because no call in this method assigns it.
                tbOutput.AppendText("Start Screen Saver Success: "
                    + Common.getHexStringFromBytes(data) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Start Screen Saver Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        /// <summary>
        /// Asks for an audio file name, with "audio.wav" as the default, and starts playback
        /// through lcd_playAudio. The literal 1 is passed on as given, between the name and the
        /// target.
        /// </summary>
        private void playAudio()
        {
            string IP = getIPValue();


            String audioName = Microsoft.VisualBasic.Interaction.InputBox(
                            "Please enter name of audio file located on SD card.", "Enter Name", "audio.wav", -1, -1);

            byte[] data = null;
            // As in the other helpers, only RETURN_CODE_DO_SUCCESS leads to the success line.
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_playAudio(audioName, 1, IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Start Audio Success: "
                    + Common.getHexStringFromBytes(data) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Start Audio Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }
        /// <summary>
        /// Stops audio on the same target. It takes no input, so it can run even when no audio was
        /// started. The outcome depends only on the returned code.
        /// </summary>
        private void stopAudio()
        {
            string IP = getIPValue();


            byte[] data = null;
            // Only the target value is sent, and the method does not reuse any state from
            // playAudio.
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_stopAudio(IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Stop Audio Success: "
                    + Common.getHexStringFromBytes(data) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Stop Audio Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }
        /// <summary>
        /// Starts a QR scan with the fixed value 30 and the target value. It reports only whether
        /// the start call was accepted. Any scan result is not read here.
        /// </summary>
        private void startQR()
        {
            string IP = getIPValue();


            byte[] data = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_startScanQR(30, IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Start QR Success: "
                    + Common.getHexStringFromBytes(data) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Start QR Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        /// <summary>
        /// Stops the QR scan on the target. It pairs with startQR by label only and shares no field
        /// with it.
        /// </summary>
        private void stopQR()
        {
            string IP = getIPValue();


            byte[] data = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_stopScanQR(IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Stop QR Success: "
                    + Common.getHexStringFromBytes(data) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Stop QR Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        /// <summary>
        /// Starts a camera capture with the fixed value 30 and the target value. The success line
        /// reports only that the call was accepted.
        /// </summary>
        private void startCamera()
        {
            string IP = getIPValue();


            byte[] data = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_startCameraCapture(30, IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Start Camera Success: "
                    + Common.getHexStringFromBytes(data) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Start Camera Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        /// <summary>
        /// Stops camera capture on the target. Like the other stop helpers, it sends only the
        /// target and reports the returned code.
        /// </summary>
        private void stopCamera()
        {
            string IP = getIPValue();


            byte[] data = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.lcd_stopCameraCapture(IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Stop Camera Success: "
                    + Common.getHexStringFromBytes(data) + "\r\n");
            }
            else
            {
                tbOutput.AppendText("Stop Camera Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        /// <summary>
        /// Reads a hex command from an InputBox, with "FF30" as the default, turns it into bytes
        /// and sends it through ctls_nfcCommand. The prompt text says the device must already be in
        /// passthrough mode, which this method does not set itself.
        /// </summary>
        private void sendNFCCommand()
        {
            string IP = getIPValue();


            string data;
            data = Microsoft.VisualBasic.Interaction.InputBox(
                            "Please enter a NFC command in hex format.  The device must be in pass through mode.", "Enter Command", "FF30", -1, -1);

            byte[] data2 = null;
            // The conversion is guarded in two ways: if Common.getByteArray throws, the catch
            // writes "Invalid Data" and returns; if it returns null or an empty array, the check
            // below does the same. In both cases the device is never contacted.
            try
            {
                data2 = Common.getByteArray(data);
            }
            catch
            {
                tbOutput.AppendText(
                           "Invalid Data" + "\r\n");
                return;
            }
            // A cancelled dialog gives an empty string, and text that does not convert lands here
            // or in the catch above, so only a non-empty byte array reaches the SDK.
            if (data2 == null || data2.Length == 0)
            {
                tbOutput.AppendText(
                          "Invalid Data" + "\r\n");
                return;
            }

            // output starts as null and is passed by ref, so the SDK can fill it with the
            // response. The success branch prints it as hex.
            byte[] output = null;
            RETURN_CODE rt = IDT_NEO2.SharedController.ctls_nfcCommand(data2, ref output, IP);

            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("Send NFC Command Success: "
                    + Common.getHexStringFromBytes(output) + "\r\n");
            }
            else
            {
                // The error line uses the same unpadded ushort hex format as the other helpers.
                tbOutput.AppendText("Send NFC Command Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
            }
        }

        /// <summary>
        /// Starts symmetric RKI with a type number chosen by the dispatcher (0 to 3). On failure it
        /// prints the code and then calls checkLastExtendedErrorCode, just as RKIPKI does.
        /// </summary>
        private void SymmetricRKI(int type)
        {
            // This call passes the value from getIPValue(), as the other handlers do.
            RETURN_CODE rt = IDT_NEO2.SharedController.device_SymmetricRKI(type, getIPValue());

            // The success message prints only after device_SymmetricRKI has returned DO_SUCCESS.
            // It has no line break at the end, so the next output follows on the same line.
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                tbOutput.AppendText("\r\nRKI Successful Staring RKI Process.  Please Wait...");
            }
            else
            {
                // The error branch prints the unpadded hex code and its text first, then any
                // extended error output.
                tbOutput.AppendText("RKI Fail Error Code: 0x"
                    + string.Format("{0:X}", (ushort)rt) + ": " + errorCode.getErrorString(rt) + "\r\n");
                checkLastExtendedErrorCode();

            }
        }


    }
}
