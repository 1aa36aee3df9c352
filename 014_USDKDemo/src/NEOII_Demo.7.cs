using System;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    public partial class NEOII_Demo
    {
        string currentSerialPort;
        bool formIsClosing;
        void SetOutputText(string text) { }
        void SetOutputTextCL(string text) { }
        void SetOutputTextLCD(string text, bool flag) { }
        void checkLastExtendedErrorCode() { }
        void displayCardData(IDTTransactionData data) { }
        void buildNEOTree() { }
        void InputNum(object value) { }
        byte[] convertLang() { throw new NotImplementedException(); }
        string getLCDDisplayMessage(byte[] language, int messageID) { throw new NotImplementedException(); }
        string tlvToValues(byte[] tlv) { throw new NotImplementedException(); }
        void MessageCallBack(DeviceState state, byte[] data, IDTTransactionData cardData, object emvCallback, RETURN_CODE transactionResultCode, string ip) { }
        void UniversalSDKDemo_Activated(object sender, EventArgs e) { }
        void btnClearLogs_Click(object sender, EventArgs e) { }
        void btnCloseSerial_Click(object sender, EventArgs e) { }
        void btnPINPadBack_Click(object sender, EventArgs e) { }
        void btnPINPadCancel_Click(object sender, EventArgs e) { }
        void btnPINPadEnter_Click(object sender, EventArgs e) { }
        void btnSDKVersion_Click(object sender, EventArgs e) { }
        void cbAutoAuthenticate_CheckedChanged(object sender, EventArgs e) { }
        void rbVP6300Serial_CheckedChanged(object sender, EventArgs e) { }
        void rbVP6300_CheckedChanged(object sender, EventArgs e) { }
    }
}
