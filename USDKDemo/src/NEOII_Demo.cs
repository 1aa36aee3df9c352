/*
 * Implements part of a Windows Forms demo window that drives card-reader devices through the
 * IDTechSDK library. The constructor builds the controls, registers an IP message callback and a
 * long-press callback with IDT_Device, and starts USB monitoring. The closing handler undoes this
 * by closing every device through Profile and stopping monitoring. refreshDevices moves the
 * device-list refresh onto the UI thread, where _refreshDevices updates the NEO2 radio button,
 * rebinds the socket list and rebuilds the command tree. The callback methods receive events from
 * the SDK, and most of them first re-enter themselves on the UI thread through Invoke before
 * writing readable lines to the output with SetOutputText.
 */
using IDTechSDK;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;


namespace USDKDemo
{
    public partial class NEOII_Demo : System.Windows.Forms.Form
    {
        bool ftSuccessful;
        byte itemSelected;

        bool lastEncryptAES;
        IDT_DEVICE_Types lastType = (IDT_DEVICE_Types)(-1);
        bool pinMode;

        bool nextConnect9999;


        #region Variables

        System.ComponentModel.IContainer components;

        System.Windows.Forms.TextBox tbOutput;
        System.Windows.Forms.Label lblConnectionStatus;


        System.Windows.Forms.TextBox logOutput;
        string command = "";
        System.Windows.Forms.TextBox tbCommand;

        #endregion variables

        #region designer stuff
        System.Windows.Forms.Button btnSDKVersion;
        System.Windows.Forms.TextBox tbOutputCR;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.TextBox tbAPDU;

        System.Windows.Forms.CheckBox cbAutoAuthenticate;
        System.Windows.Forms.TextBox tbAmount;
        System.Windows.Forms.TextBox tbAid;
        System.Windows.Forms.TextBox tbAidData;
        System.Windows.Forms.TextBox tbTerm;
        System.Windows.Forms.TextBox tbCAPKData;
        System.Windows.Forms.TextBox tbCRLList;

        System.Windows.Forms.TextBox tbInterfaceControl;
        System.Windows.Forms.Label label6;
        System.Windows.Forms.TextBox tbp2data;
        System.Windows.Forms.Label label7;
        System.Windows.Forms.TextBox tbp2sub;
        System.Windows.Forms.Label label8;
        System.Windows.Forms.TextBox tbp2cmd;
        System.Windows.Forms.Panel panel1;
        System.Windows.Forms.Label labUSB;
        System.Windows.Forms.Label label9;
        System.Windows.Forms.Label label10;
        System.Windows.Forms.Button btnCloseSerial;
        System.Windows.Forms.Button btnClearLogs;
        System.Windows.Forms.TextBox tbLCD;
        bool _loopMSR;
        System.Windows.Forms.Button btnPINPadBack;
        System.Windows.Forms.Button btnPINPadEnter;
        System.Windows.Forms.Button btnPINPad0;
        System.Windows.Forms.Button btnPINPadCancel;
        System.Windows.Forms.Button btnPINPadQ;
        System.Windows.Forms.Button btnPINPad3;
        System.Windows.Forms.Button btnPINPad2;
        System.Windows.Forms.Button btnPINPad1;
        System.Windows.Forms.Button btnPINPadF2;
        System.Windows.Forms.Button btnPINPad6;
        System.Windows.Forms.Button btnPINPad5;
        System.Windows.Forms.Button btnPINPad4;
        System.Windows.Forms.Button btnPINPadF1;
        System.Windows.Forms.Button btnPINPad9;
        System.Windows.Forms.Button btnPINPad8;
        System.Windows.Forms.Button btnPINPad7;
        System.Windows.Forms.CheckBox cbNoHost;
        System.Windows.Forms.ComboBox comboBoxTermConfig;
        bool inInit;
        bool promptMSR;
        System.Text.StringBuilder codes;
        System.Windows.Forms.Panel panel3;
        System.Windows.Forms.TreeView tvCommands;
        System.Windows.Forms.Panel panel4;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.Panel commandPanel;
        System.Windows.Forms.Panel neoPanel;
        System.Windows.Forms.Panel ngaPanel;
        System.Windows.Forms.Panel panelInterfaceControl;
        System.Windows.Forms.Panel panelAPDU;
        System.Windows.Forms.Panel panelTrans;
        System.Windows.Forms.Label label3;
        System.Windows.Forms.Panel panelAID;
        System.Windows.Forms.Label label5;
        System.Windows.Forms.Label aidLabel;
        System.Windows.Forms.Label label11;
        System.Windows.Forms.Label configlabel;
        System.Windows.Forms.Panel panel2;
        System.Windows.Forms.Panel panelTerm;
        System.Windows.Forms.Panel panelCAPK;
        System.Windows.Forms.Label label13;
        System.Windows.Forms.Panel panelCRL;
        System.Windows.Forms.Label label15;
        System.Windows.Forms.TextBox tbAdditionalTags;
        System.Windows.Forms.Label label17;
        System.Windows.Forms.TextBox tbComplete;
        System.Windows.Forms.TextBox tbAuthenticate;
        System.Windows.Forms.Label label18;
        System.Windows.Forms.Label label19;
        System.Windows.Forms.Button button1;
        System.Windows.Forms.ComboBox cbBaud;
        System.Windows.Forms.Label label16;
        bool bypassCheck;
        System.Windows.Forms.CheckBox cbAutoComplete;
        System.Windows.Forms.Panel panelRetrieveTags;
        System.Windows.Forms.Label label37;
        System.Windows.Forms.TextBox tbRetrieveTags;
        System.Windows.Forms.Button decryptButton;
        System.Windows.Forms.CheckBox cbForceOnline;
        System.Windows.Forms.OpenFileDialog openFW;
        System.Windows.Forms.Label label35;
        System.Windows.Forms.Label label36;
        System.Windows.Forms.OpenFileDialog TransferFileDialog;
        System.Windows.Forms.Label label38;
        System.Windows.Forms.TextBox responseCode8A;
        System.Windows.Forms.CheckBox cbAllowFallback;
        System.Windows.Forms.TextBox tbTimout;
        System.Windows.Forms.CheckBox cbNoResponse;
        System.Windows.Forms.Label label47;
        System.Windows.Forms.TextBox tbTimeoutNeo;
        System.Windows.Forms.CheckBox cbNoResponseNeo;
        System.Windows.Forms.Label label48;
        System.Windows.Forms.Panel panel5;
        System.Windows.Forms.PictureBox pictureBox1;
        System.Windows.Forms.RadioButton v3;
        System.Windows.Forms.RadioButton v2;
        System.Windows.Forms.Panel panelCTLS;
        System.Windows.Forms.Label label52;
        System.Windows.Forms.TextBox ctlsTags;
        System.Windows.Forms.Label label53;
        System.Windows.Forms.TextBox ctlsAmt;
        System.Windows.Forms.CheckBox cbAutoCompleteCtls;
        System.Windows.Forms.Button button4;
        System.Windows.Forms.OpenFileDialog openFileDialog1;
        System.Windows.Forms.RadioButton rbNeo2Serial;
        System.Windows.Forms.RadioButton rbNEO2;
        System.Windows.Forms.RadioButton rbITP;
        System.Windows.Forms.RadioButton rbNGA;
        System.Windows.Forms.RadioButton rbRaw;
        System.Windows.Forms.Panel panelLCD;
        System.Windows.Forms.Label label30;
        System.Windows.Forms.TextBox tbLCDMessage;
        System.Windows.Forms.Label label28;
        System.Windows.Forms.TextBox tbLCDPrompt;
        System.Windows.Forms.Label label29;
        System.Windows.Forms.TextBox tblcdLine;
        System.Windows.Forms.Panel panelEthernet;
        System.Windows.Forms.TextBox tbNetworkDNS;
        System.Windows.Forms.TextBox tbNetworkGateway;
        System.Windows.Forms.Label label14;
        System.Windows.Forms.TextBox tbNetworkSubnet;
        System.Windows.Forms.Label label4;
        System.Windows.Forms.RadioButton btnDHCP;
        System.Windows.Forms.RadioButton btnStatic;
        System.Windows.Forms.TextBox tbNetworkAddress;
        System.Windows.Forms.Label ipAddress;
        System.Windows.Forms.Panel panel6;
        System.Windows.Forms.Button button5;
        System.Windows.Forms.Button button7;
        System.Windows.Forms.Button button6;
        System.Windows.Forms.ListBox iplist;
        System.Windows.Forms.Panel panelNeoLCD;
        System.Windows.Forms.TextBox alignmentT;
        System.Windows.Forms.Label alignmentL;
        System.Windows.Forms.ComboBox buttonCB;
        System.Windows.Forms.TextBox ledt;
        System.Windows.Forms.Label ledl;
        System.Windows.Forms.TextBox screenIDT;
        System.Windows.Forms.Label screenIDl;
        System.Windows.Forms.TextBox colort;
        System.Windows.Forms.Label colorl;
        System.Windows.Forms.TextBox labelt;
        System.Windows.Forms.Label labell;
        System.Windows.Forms.TextBox fontidt;
        System.Windows.Forms.Label fontidl;
        System.Windows.Forms.TextBox objectIDt;
        System.Windows.Forms.Label objectIDl;
        System.Windows.Forms.TextBox heightt;
        System.Windows.Forms.Label heightl;
        System.Windows.Forms.TextBox widtht;
        System.Windows.Forms.Label widthl;
        System.Windows.Forms.TextBox newyt;
        System.Windows.Forms.Label newyl;
        System.Windows.Forms.TextBox newxt;
        System.Windows.Forms.Label newxl;
        System.Windows.Forms.TextBox yt;
        System.Windows.Forms.Label yl;
        System.Windows.Forms.TextBox xt;
        System.Windows.Forms.Label xl;
        System.Windows.Forms.ComboBox serialPortCB;
        System.Windows.Forms.Panel panelSleepMode;
        System.Windows.Forms.Label label26;
        System.Windows.Forms.TextBox tbSleepMode;
        System.Windows.Forms.Panel panelBaud;
        System.Windows.Forms.Label label33;
        System.Windows.Forms.ComboBox cbsetBaud;
        System.Windows.Forms.Panel panelBeep;
        System.Windows.Forms.Label label31;
        System.Windows.Forms.TextBox tbDuration;
        System.Windows.Forms.Label label32;
        System.Windows.Forms.TextBox tbFrequency;
        System.Windows.Forms.Panel panelPINEntry;
        System.Windows.Forms.CheckBox cbMaskInput;
        System.Windows.Forms.Label label20;
        System.Windows.Forms.TextBox tbMaxLength;
        System.Windows.Forms.Label label25;
        System.Windows.Forms.TextBox tbMinLength;
        System.Windows.Forms.Label label24;
        System.Windows.Forms.TextBox tbLanguageID;
        System.Windows.Forms.Label text1;
        System.Windows.Forms.TextBox tbMessageID;
        System.Windows.Forms.Panel panelWifiConfig;
        System.Windows.Forms.TextBox PasswordText;
        System.Windows.Forms.Label PasswordLabel;
        System.Windows.Forms.TextBox SSIDText;
        System.Windows.Forms.Label SSIDLabel;
        System.Windows.Forms.TextBox WifiWorkModeText;
        System.Windows.Forms.Label WifiWorkModeLabel;
        System.Windows.Forms.TextBox GatewayText;
        System.Windows.Forms.Label GatewayLabel;
        System.Windows.Forms.TextBox SubnetText;
        System.Windows.Forms.Label SubneLabel;
        System.Windows.Forms.TextBox IPAddressText;
        System.Windows.Forms.Label IPAddressLabel;
        System.Windows.Forms.CheckBox useSSL;
        System.Windows.Forms.Button button11;
        System.Windows.Forms.Button button10;
        System.Windows.Forms.Button button9;

        System.Windows.Forms.Panel panelActivate;
        System.Windows.Forms.Label label46;
        System.Windows.Forms.TextBox tbActiveTimeout;
        System.Windows.Forms.Label label41;
        System.Windows.Forms.TextBox tbActivateTLV;
        #endregion designer stuff

        /// <summary>
        /// Sets up the form and hooks it to the SDK. InitializeComponent must run first, because
        /// the combo boxes touched below exist only after it has run. The callbacks are registered
        /// before startUSBMonitoring so they are already in place when monitoring begins.
        /// </summary>
        public NEOII_Demo()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            IDT_Device.setCallbackIP(MessageCallBack, "");
            IDT_Device.setLongPressCallback(LongPressCallback, "");
            IDT_Device.startUSBMonitoring();

            // These indexes require the designer to have filled comboBoxTermConfig with at least
            // two items and cbBaud with at least one. A shorter list makes setting SelectedIndex
            // throw ArgumentOutOfRangeException.
            comboBoxTermConfig.SelectedIndex = 1;
            cbBaud.SelectedIndex = 0;
            // GetPortNames lists the serial ports present at the moment the form is built. Ports
            // that appear later are not added to serialPortCB by this code.
            serialPortCB.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
        }

        /// <summary>
        /// Holds the address last copied from IDT_Device._ip in _refreshDevices, and starts empty
        /// until that happens.
        /// </summary>
        string currentIPAddress = "";
        /// <summary>
        /// Returns an empty string when iplist holds fewer than two entries, so with zero or one
        /// address no prompt is shown. Otherwise it opens a Visual Basic InputBox pre-filled with
        /// the selected address and returns whatever the user types. Because InputBox returns an
        /// empty string on Cancel, callers see the same value for a cancelled prompt as for a short
        /// list.
        /// </summary>
        private string getIPValue()
        {
            if (iplist.Items.Count < 2)
            {
                return "";
            }
            return Microsoft.VisualBasic.Interaction.InputBox("Which IP address would you like to send this command to?", "Set IP Address", iplist.SelectedItem.ToString(), -1, -1);

        }

        /// <summary>
        /// Delegates to Profile, which closes every open device rather than only the current one.
        /// </summary>
        void closeAllDevices()
        {
            Profile.closeAllDevices();
        }
        /// <summary>
        /// Runs while the form is closing. It closes all devices first and then stops the USB
        /// monitoring that the constructor started, so no device stays open after the window goes
        /// away.
        /// </summary>
        private void UniPayDemo_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            closeAllDevices();
            IDT_Device.stopUSBMonitoring();
        }


        /// <summary>
        /// Formats the local time as 24-hour hours, minutes, seconds and three-digit milliseconds,
        /// followed by a colon and a space. For example, a time of five past nine gives a string
        /// shaped like "09:05:03.007: ", ready to put in front of a log line.
        /// </summary>
        public static string GetTimestamp()
        {
            return DateTime.Now.ToString("HH:mm:ss.fff: ");
        }
        /// <summary>
        /// The controls changed by _refreshDevices must be updated on the thread that created them.
        /// When called from another thread, this wraps _refreshDevices in the refreshAllDevices
        /// delegate and calls Invoke with no arguments. Invoke blocks the caller until the refresh
        /// has finished on the UI thread.
        /// </summary>
        private void refreshDevices()
        {
            if (this.iplist.InvokeRequired)
            {
                refreshAllDevices d = new refreshAllDevices(this._refreshDevices);
                Invoke(d, new object[] { });
            }
            else
            {
                this._refreshDevices();
            }
        }
        /// <summary>
        /// Must run on the UI thread, which is why it is reached through refreshDevices. It updates
        /// the NEO2 radio button, rebinds iplist to the SDK's current socket list, and then
        /// rebuilds the command tree so the tree matches the device state just read.
        /// </summary>
        private void _refreshDevices()
        {
            // Enabled shows whether Profile reports an initialized device for the enum values 19
            // and 2 with an empty third argument. Checked also requires the active IDT_Device to
            // report those same two values, so the button can be enabled yet left unchecked.
            rbNEO2.Enabled = Profile.deviceIsInitialized((IDT_DEVICE_Types)19, (DEVICE_INTERFACE_Types)2, "");
            rbNEO2.Checked = ((IDT_Device.getDeviceType() == (IDT_DEVICE_Types)19) && (IDT_Device.getConnectionType() == (DEVICE_INTERFACE_Types)2));
            // Shows the product name only when the button is enabled and Profile holds a
            // currentNeoClass. In every other case the label falls back to the fixed text "NEO2".
            if (rbNEO2.Enabled && Profile.currentNeoClass != null)
            {
                rbNEO2.Text = Profile.currentNeoClass.Product;
            }
            else
            {
                rbNEO2.Text = "NEO2";
            }
            // bypassCheck stays true while the list's data source and selection are rewritten and
            // is reset afterwards. Any code that checks it can therefore tell these programmatic
            // changes apart from a user's choice.
            bypassCheck = true;
            List<String> socketList = Profile.ip_getSocketList();
            // Clearing the binding first means a null or empty socket list leaves iplist empty,
            // instead of still showing the addresses from the previous refresh.
            iplist.DataSource = null;
            if (socketList != null && socketList.Count > 0)
            {

                iplist.DataSource = socketList;
                // Only when the connection type equals the value 6 is the current _ip stored and
                // selected. ClearSelected runs first so that this address ends up as the only
                // selected entry.
                if (IDT_Device.getConnectionType() == (DEVICE_INTERFACE_Types)6)
                {
                    currentIPAddress = IDT_Device._ip;
                    iplist.ClearSelected();
                    int index = socketList.IndexOf(currentIPAddress);
                    iplist.SetSelected(index, true);
                }
            }
            bypassCheck = false;
            buildTreeView();
        }

        /// <summary>
        /// Rebuilds only the command tree. Unlike _refreshDevices, it leaves the radio button and
        /// the IP list alone and makes no thread check of its own.
        /// </summary>
        private void refreshData()
        {
            buildTreeView();
        }

        /// <summary>
        /// Writes the IP, screen ID, screen name and data as four separate output lines. Unlike
        /// most callbacks here, it calls SetOutputText directly without first checking
        /// InvokeRequired.
        /// </summary>
        private void TenKeyCallback(IDT_DEVICE_Types sender, ushort screenID, string screenName, string data, string IP)
        {
            SetOutputText("10-Key CALLBACK, IP : " + IP + "\n");
            SetOutputText("10-Key, Screen ID: " + screenID.ToString() + "\n");
            SetOutputText("10-Key, Screen Name: " + screenName + "\n");
            SetOutputText("10-Key, data: " + data + "\n");
        }

        /// <summary>
        /// Reports a button press on a device screen. Off the UI thread, it calls itself again
        /// through Invoke with the same arguments and then returns, so the output lines are written
        /// only during the UI-thread pass.
        /// </summary>
        private void ButtonCallback(IDT_DEVICE_Types sender, ushort screenID, ushort itemID, string stringName, string objectName, bool isLongPress, string IP)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { ButtonCallback(sender, screenID, itemID, stringName, objectName, isLongPress, IP); }));
                return;
            }
            SetOutputText("BUTTON CALLBACK, IP : " + IP + "\n");
            SetOutputText("Button Pressed, Screen ID: " + screenID.ToString() + "\n");
            SetOutputText("Button Pressed, Button ID: " + itemID.ToString() + "\n");
            SetOutputText("Button Pressed, Screen name: " + stringName + "\n");
            SetOutputText("Button Pressed, Object name: " + objectName + "\n");
            // Turns the flag into an explicit TRUE or FALSE line, so every button event produces
            // six output lines.
            if (isLongPress == true)
            {
                SetOutputText("Button Pressed, is LongPress: TRUE\n");
            }
            else
            {
                SetOutputText("Button Pressed, is LongPress: FALSE\n");
            }
        }
        /// <summary>
        /// Registered in the constructor through setLongPressCallback. Like ButtonCallback, it
        /// moves onto the UI thread through Invoke before writing anything.
        /// </summary>
        private void LongPressCallback(IDT_DEVICE_Types sender, ushort screenID, byte area, string IP)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { LongPressCallback(sender, screenID, area, IP); }));
                return;
            }
            SetOutputText("LONGPRESS CALLBACK, IP : " + IP + "\n");
            SetOutputText("Button Pressed, Screen ID: " + screenID.ToString() + "\n");
            // Only the value 0 counts as the top-left area. Any other value, for example 1 or 7,
            // is reported as top right.
            if (area == 0)
            {
                SetOutputText("Top Left Long Press Detected \n");
            }
            else
            {
                SetOutputText("Top Right Long Press Detected \n");
            }
        }

        #region Callbacks
        /// <summary>
        /// The header line is written even when card is null. A null card stops there, and any
        /// other card is passed to displayCardData. The IP argument is not used.
        /// </summary>
        private void msrCallBack(IDTTransactionData card, string IP)
        {
            SetOutputText("\nMSR Callback\n");
            if (card == null)
            {
                return;
            }
            displayCardData(card);
        }
        /// <summary>
        /// Writes a fixed timeout line. The IP argument is ignored, so the output does not say
        /// which device timed out.
        /// </summary>
        private void msrTimeoutCallBack(string IP)
        {
            SetOutputText("\nMSR TimeoutCallback: Timeout Reached\n");
        }

        /// <summary>
        /// Like the timeout callback, it ignores the IP and writes only a fixed decode-error line.
        /// </summary>
        private void msrDecodeErrorCallBack(string IP)
        {
            SetOutputText("\nMSR Decode Error Callback: Decode Error\n");
        }

        /// <summary>
        /// Writes the IP address followed by the key-entry text from the transaction data. Once on
        /// the UI thread it reads input.pin_KeyEntry with no null check on input.
        /// </summary>
        private void pinInputCallback(string ipAddress, IDTTransactionData input)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { pinInputCallback(ipAddress, input); }));
                return;
            }
            SetOutputText(ipAddress + ": PIN Input Callback : " + input.pin_KeyEntry + "\r\n");
        }

        /// <summary>
        /// Writes a header line and then one line for each track whose text is not null, so a swipe
        /// with only track 2 produces two lines. When transactionData itself is null, only the
        /// header is written.
        /// </summary>
        private void pinSwipeCallback(string ipAddress, IDTTransactionData transactionData)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { pinSwipeCallback(ipAddress, transactionData); }));
                return;
            }
            SetOutputText(ipAddress + ": PIN Swipe Callback\r\n");
            if (transactionData != null && transactionData.msr_track1 != null)
                SetOutputText(ipAddress + ": Track 1 - " + transactionData.msr_track1 + "\r\n");
            if (transactionData != null && transactionData.msr_track2 != null)
                SetOutputText(ipAddress + ": Track 2 - " + transactionData.msr_track2 + "\r\n");
            if (transactionData != null && transactionData.msr_track3 != null)
                SetOutputText(ipAddress + ": Track 3 - " + transactionData.msr_track3 + "\r\n");
        }

        /// <summary>
        /// Turns the RETURN_CODE into readable text through IDTechSDK.errorCode.getErrorString
        /// before writing it next to the IP address.
        /// </summary>
        private void pinFailureCallback(string ipAddress, RETURN_CODE errorCode)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { pinFailureCallback(ipAddress, errorCode); }));
                return;
            }
            SetOutputText(ipAddress + ": PIN Failure Callback : " + IDTechSDK.errorCode.getErrorString(errorCode) + "\r\n");
        }

        /// <summary>
        /// Writes one timeout line tagged with the IP, after moving onto the UI thread if needed.
        /// </summary>
        private void pinTimeoutCallback(string ipAddress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { pinTimeoutCallback(ipAddress); }));
                return;
            }
            SetOutputText(ipAddress + ": PIN Timeout Callback\r\n");
        }

        /// <summary>
        /// Writes one cancel line tagged with the IP, following the same Invoke pattern as the
        /// other PIN callbacks.
        /// </summary>
        private void pinCancelPromptCallback(string ipAddress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { pinCancelPromptCallback(ipAddress); }));
                return;
            }
            SetOutputText(ipAddress + ": PIN Cancel Prompt Callback\r\n");
        }

        /// <summary>
        /// Writes a header tagged with the IP and then passes transactionData straight to
        /// displayCardData. This differs from msrCallBack, which returns early when the card is
        /// null.
        /// </summary>
        private void msrSwipeCallback(string ipAddress, IDTTransactionData transactionData)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { msrSwipeCallback(ipAddress, transactionData); }));
                return;
            }
            SetOutputText(ipAddress + ": MSR Swipe Callback\r\n");
            displayCardData(transactionData);
        }

        /// <summary>
        /// Follows pinFailureCallback: on the UI thread, the error code is turned into text with
        /// getErrorString and written next to the IP.
        /// </summary>
        private void msrFailureCallback(string ipAddress, RETURN_CODE errorCode)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { msrFailureCallback(ipAddress, errorCode); }));
                return;
            }
            SetOutputText(ipAddress + ": MSR Failure Callback : " + IDTechSDK.errorCode.getErrorString(errorCode) + "\r\n");
        }

        /// <summary>
        /// Writes one line tagged with the IP. Unlike msrTimeoutCallBack above, it includes the
        /// address and moves onto the UI thread first.
        /// </summary>
        private void msrTimeoutCallback(string ipAddress)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() => { msrTimeoutCallback(ipAddress); }));
                return;
            }
            SetOutputText(ipAddress + ": MSR Timeout Callback\r\n");
        }
        #endregion
    }
}
