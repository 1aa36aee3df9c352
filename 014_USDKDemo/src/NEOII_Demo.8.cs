using System;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    public partial class NEOII_Demo
    {
        void btnAutoPoll_Click(object sender, EventArgs e) { }
        void btnBurstModeOff_Click(object sender, EventArgs e) { }
        void btnBurstModeOn_Click(object sender, EventArgs e) { }
        void btnCancelCTLS_Click(object sender, EventArgs e) { }
        void btnCancelTransaction_Click(object sender, EventArgs e) { }
        void btnDefaultADI_Click(object sender, EventArgs e) { }
        void btnEMVAuthenticate_Click(object sender, EventArgs e) { }
        void btnEMVComplete_Click(object sender, EventArgs e) { }
        void btnEMVStart_Click(object sender, EventArgs e) { }
        void btnFirmware_Click(object sender, EventArgs e) { }
        void btnGetAllConfigGroups_Click(object sender, EventArgs e) { }
        void btnGetConfigGroup_Click(object sender, EventArgs e) { }
        void btnGetConfigurationCV_Click(object sender, EventArgs e) { }
        void btnGetICCReaderStatus_Click(object sender, EventArgs e) { }
        void btnGetKernalCheckValue_Click(object sender, EventArgs e) { }
        void btnGetMajorConfig_Click(object sender, EventArgs e) { }
        void btnGetSerialNumber_Click(object sender, EventArgs e) { }
        void btnInterfaceControl_Click(object sender, EventArgs e) { }
        void btnKernelVersion_Click(object sender, EventArgs e) { }
        void btnListAidALL_Click(object sender, EventArgs e) { }
        void btnListAidCTLS_Click(object sender, EventArgs e) { }
        void btnListAid_Click(object sender, EventArgs e) { }
        void btnListCAPKCTLS_Click(object sender, EventArgs e) { }
        void btnListCAPK_Click(object sender, EventArgs e) { }
        void btnListCRL_Click(object sender, EventArgs e) { }
        void btnP2_Click(object sender, EventArgs e) { }
        void btnPingDevice_Click(object sender, EventArgs e) { }
        void btnPollOnDemand_Click(object sender, EventArgs e) { }
        void btnPowerOffICC_Click(object sender, EventArgs e) { }
        void btnPowerOnICC_Click(object sender, EventArgs e) { }
        void btnRT1050Firmware_Click(object sender, EventArgs e) { }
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
        void btnResetConfigGroups_Click(object sender, EventArgs e) { }
        void btnRetrieveAidCTLS_Click(object sender, EventArgs e) { }
        void btnRetrieveAid_Click(object sender, EventArgs e) { }
        void btnRetrieveCAPKCTLS_Click(object sender, EventArgs e) { }
        void btnRetrieveCAPK_Click(object sender, EventArgs e) { }
        void btnRetrieveTransactionResult_Click(object sender, EventArgs e) { }
        void btnRetriveTermCTLS_Click(object sender, EventArgs e) { }
        void btnRetriveTermDEVICE_Click(object sender, EventArgs e) { }
        void btnRetriveTerm_Click(object sender, EventArgs e) { }
        void btnSaveAIDCTLS_Click(object sender, EventArgs e) { }
        void btnSaveAID_Click(object sender, EventArgs e) { }
        void btnSaveCAPKCTLS_Click(object sender, EventArgs e) { }
        void btnSaveCAPK_Click(object sender, EventArgs e) { }
        void btnSaveCRL_Click(object sender, EventArgs e) { }
        void btnSaveConfiguration_Click(object sender, EventArgs e) { }
        void btnSaveMajorConfig_Click(object sender, EventArgs e) { }
        void btnSaveTermCTLS_Click(object sender, EventArgs e) { }
        void btnSaveTermDEVICE_Click(object sender, EventArgs e) { }
        void btnSaveTerm_Click(object sender, EventArgs e) { }
        void btnSendAPDU_Click(object sender, EventArgs e) { }
        void btnSendDataCommand_Click(object sender, EventArgs e) { }
        void btnStartAll_Click(object sender, EventArgs e) { }
        void btnStartCTLS_Click(object sender, EventArgs e) { }
        void btnTurnOffMSR_Click(object sender, EventArgs e) { }
        void btnTurnOnMSR_Click(object sender, EventArgs e) { }
        void btngetTransResults(object sender, EventArgs e) { }
        void button1_Click(object sender, EventArgs e) { }
    }
}
