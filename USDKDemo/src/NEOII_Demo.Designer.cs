namespace USDKDemo;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

public partial class NEOII_Demo : Form
{
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(NEOII_Demo));
        this.tbOutput = new System.Windows.Forms.TextBox();
        this.lblConnectionStatus = new System.Windows.Forms.Label();
        this.logOutput = new System.Windows.Forms.TextBox();
        this.tbCommand = new System.Windows.Forms.TextBox();
        this.btnSDKVersion = new System.Windows.Forms.Button();
        this.label6 = new System.Windows.Forms.Label();
        this.tbp2data = new System.Windows.Forms.TextBox();
        this.label7 = new System.Windows.Forms.Label();
        this.tbp2sub = new System.Windows.Forms.TextBox();
        this.label8 = new System.Windows.Forms.Label();
        this.tbp2cmd = new System.Windows.Forms.TextBox();
        this.tbInterfaceControl = new System.Windows.Forms.TextBox();
        this.cbNoHost = new System.Windows.Forms.CheckBox();
        this.tbLCD = new System.Windows.Forms.TextBox();
        this.cbAutoAuthenticate = new System.Windows.Forms.CheckBox();
        this.tbAmount = new System.Windows.Forms.TextBox();
        this.tbAPDU = new System.Windows.Forms.TextBox();
        this.comboBoxTermConfig = new System.Windows.Forms.ComboBox();
        this.tbCRLList = new System.Windows.Forms.TextBox();
        this.tbCAPKData = new System.Windows.Forms.TextBox();
        this.tbTerm = new System.Windows.Forms.TextBox();
        this.tbAidData = new System.Windows.Forms.TextBox();
        this.tbAid = new System.Windows.Forms.TextBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.serialPortCB = new System.Windows.Forms.ComboBox();
        this.rbNeo2Serial = new System.Windows.Forms.RadioButton();
        this.rbNEO2 = new System.Windows.Forms.RadioButton();
        this.label1 = new System.Windows.Forms.Label();
        this.cbBaud = new System.Windows.Forms.ComboBox();
        this.btnCloseSerial = new System.Windows.Forms.Button();
        this.label10 = new System.Windows.Forms.Label();
        this.label9 = new System.Windows.Forms.Label();
        this.labUSB = new System.Windows.Forms.Label();
        this.btnClearLogs = new System.Windows.Forms.Button();
        this.panel3 = new System.Windows.Forms.Panel();
        this.tvCommands = new System.Windows.Forms.TreeView();
        this.panel6 = new System.Windows.Forms.Panel();
        this.useSSL = new System.Windows.Forms.CheckBox();
        this.button11 = new System.Windows.Forms.Button();
        this.button10 = new System.Windows.Forms.Button();
        this.button9 = new System.Windows.Forms.Button();
        this.button5 = new System.Windows.Forms.Button();
        this.button7 = new System.Windows.Forms.Button();
        this.button6 = new System.Windows.Forms.Button();
        this.iplist = new System.Windows.Forms.ListBox();
        this.button1 = new System.Windows.Forms.Button();
        this.panel4 = new System.Windows.Forms.Panel();
        this.label2 = new System.Windows.Forms.Label();
        this.decryptButton = new System.Windows.Forms.Button();
        this.panel5 = new System.Windows.Forms.Panel();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.commandPanel = new System.Windows.Forms.Panel();
        this.panelActivate = new System.Windows.Forms.Panel();
        this.label46 = new System.Windows.Forms.Label();
        this.tbActiveTimeout = new System.Windows.Forms.TextBox();
        this.label41 = new System.Windows.Forms.Label();
        this.tbActivateTLV = new System.Windows.Forms.TextBox();
        this.panelNeoLCD = new System.Windows.Forms.Panel();
        this.alignmentT = new System.Windows.Forms.TextBox();
        this.alignmentL = new System.Windows.Forms.Label();
        this.buttonCB = new System.Windows.Forms.ComboBox();
        this.ledt = new System.Windows.Forms.TextBox();
        this.ledl = new System.Windows.Forms.Label();
        this.screenIDT = new System.Windows.Forms.TextBox();
        this.screenIDl = new System.Windows.Forms.Label();
        this.colort = new System.Windows.Forms.TextBox();
        this.colorl = new System.Windows.Forms.Label();
        this.labelt = new System.Windows.Forms.TextBox();
        this.labell = new System.Windows.Forms.Label();
        this.fontidt = new System.Windows.Forms.TextBox();
        this.fontidl = new System.Windows.Forms.Label();
        this.objectIDt = new System.Windows.Forms.TextBox();
        this.objectIDl = new System.Windows.Forms.Label();
        this.heightt = new System.Windows.Forms.TextBox();
        this.heightl = new System.Windows.Forms.Label();
        this.widtht = new System.Windows.Forms.TextBox();
        this.widthl = new System.Windows.Forms.Label();
        this.newyt = new System.Windows.Forms.TextBox();
        this.newyl = new System.Windows.Forms.Label();
        this.newxt = new System.Windows.Forms.TextBox();
        this.newxl = new System.Windows.Forms.Label();
        this.yt = new System.Windows.Forms.TextBox();
        this.yl = new System.Windows.Forms.Label();
        this.xt = new System.Windows.Forms.TextBox();
        this.xl = new System.Windows.Forms.Label();
        this.panelEthernet = new System.Windows.Forms.Panel();
        this.tbNetworkDNS = new System.Windows.Forms.TextBox();
        this.label16 = new System.Windows.Forms.Label();
        this.tbNetworkGateway = new System.Windows.Forms.TextBox();
        this.label14 = new System.Windows.Forms.Label();
        this.tbNetworkSubnet = new System.Windows.Forms.TextBox();
        this.label4 = new System.Windows.Forms.Label();
        this.btnDHCP = new System.Windows.Forms.RadioButton();
        this.btnStatic = new System.Windows.Forms.RadioButton();
        this.tbNetworkAddress = new System.Windows.Forms.TextBox();
        this.ipAddress = new System.Windows.Forms.Label();
        this.neoPanel = new System.Windows.Forms.Panel();
        this.v3 = new System.Windows.Forms.RadioButton();
        this.v2 = new System.Windows.Forms.RadioButton();
        this.tbTimeoutNeo = new System.Windows.Forms.TextBox();
        this.cbNoResponseNeo = new System.Windows.Forms.CheckBox();
        this.label48 = new System.Windows.Forms.Label();
        this.panelAPDU = new System.Windows.Forms.Panel();
        this.panelRetrieveTags = new System.Windows.Forms.Panel();
        this.label37 = new System.Windows.Forms.Label();
        this.tbRetrieveTags = new System.Windows.Forms.TextBox();
        this.panelInterfaceControl = new System.Windows.Forms.Panel();
        this.ngaPanel = new System.Windows.Forms.Panel();
        this.rbITP = new System.Windows.Forms.RadioButton();
        this.rbNGA = new System.Windows.Forms.RadioButton();
        this.rbRaw = new System.Windows.Forms.RadioButton();
        this.tbTimout = new System.Windows.Forms.TextBox();
        this.cbNoResponse = new System.Windows.Forms.CheckBox();
        this.label47 = new System.Windows.Forms.Label();
        this.panelCAPK = new System.Windows.Forms.Panel();
        this.button4 = new System.Windows.Forms.Button();
        this.label13 = new System.Windows.Forms.Label();
        this.panelCRL = new System.Windows.Forms.Panel();
        this.label15 = new System.Windows.Forms.Label();
        this.panelAID = new System.Windows.Forms.Panel();
        this.label5 = new System.Windows.Forms.Label();
        this.aidLabel = new System.Windows.Forms.Label();
        this.panelTerm = new System.Windows.Forms.Panel();
        this.label11 = new System.Windows.Forms.Label();
        this.configlabel = new System.Windows.Forms.Label();
        this.panelTrans = new System.Windows.Forms.Panel();
        this.cbAllowFallback = new System.Windows.Forms.CheckBox();
        this.label38 = new System.Windows.Forms.Label();
        this.responseCode8A = new System.Windows.Forms.TextBox();
        this.cbForceOnline = new System.Windows.Forms.CheckBox();
        this.cbAutoComplete = new System.Windows.Forms.CheckBox();
        this.label19 = new System.Windows.Forms.Label();
        this.tbComplete = new System.Windows.Forms.TextBox();
        this.label18 = new System.Windows.Forms.Label();
        this.tbAuthenticate = new System.Windows.Forms.TextBox();
        this.label17 = new System.Windows.Forms.Label();
        this.tbAdditionalTags = new System.Windows.Forms.TextBox();
        this.label3 = new System.Windows.Forms.Label();
        this.panelWifiConfig = new System.Windows.Forms.Panel();
        this.PasswordText = new System.Windows.Forms.TextBox();
        this.PasswordLabel = new System.Windows.Forms.Label();
        this.SSIDText = new System.Windows.Forms.TextBox();
        this.SSIDLabel = new System.Windows.Forms.Label();
        this.WifiWorkModeText = new System.Windows.Forms.TextBox();
        this.WifiWorkModeLabel = new System.Windows.Forms.Label();
        this.GatewayText = new System.Windows.Forms.TextBox();
        this.GatewayLabel = new System.Windows.Forms.Label();
        this.SubnetText = new System.Windows.Forms.TextBox();
        this.SubneLabel = new System.Windows.Forms.Label();
        this.IPAddressText = new System.Windows.Forms.TextBox();
        this.IPAddressLabel = new System.Windows.Forms.Label();
        this.panelPINEntry = new System.Windows.Forms.Panel();
        this.cbMaskInput = new System.Windows.Forms.CheckBox();
        this.label20 = new System.Windows.Forms.Label();
        this.tbMaxLength = new System.Windows.Forms.TextBox();
        this.label25 = new System.Windows.Forms.Label();
        this.tbMinLength = new System.Windows.Forms.TextBox();
        this.label24 = new System.Windows.Forms.Label();
        this.tbLanguageID = new System.Windows.Forms.TextBox();
        this.text1 = new System.Windows.Forms.Label();
        this.tbMessageID = new System.Windows.Forms.TextBox();
        this.panelLCD = new System.Windows.Forms.Panel();
        this.label30 = new System.Windows.Forms.Label();
        this.tbLCDMessage = new System.Windows.Forms.TextBox();
        this.label28 = new System.Windows.Forms.Label();
        this.tbLCDPrompt = new System.Windows.Forms.TextBox();
        this.label29 = new System.Windows.Forms.Label();
        this.tblcdLine = new System.Windows.Forms.TextBox();
        this.panelBeep = new System.Windows.Forms.Panel();
        this.label31 = new System.Windows.Forms.Label();
        this.tbDuration = new System.Windows.Forms.TextBox();
        this.label32 = new System.Windows.Forms.Label();
        this.tbFrequency = new System.Windows.Forms.TextBox();
        this.panelBaud = new System.Windows.Forms.Panel();
        this.label33 = new System.Windows.Forms.Label();
        this.cbsetBaud = new System.Windows.Forms.ComboBox();
        this.panelSleepMode = new System.Windows.Forms.Panel();
        this.label26 = new System.Windows.Forms.Label();
        this.tbSleepMode = new System.Windows.Forms.TextBox();
        this.panelCTLS = new System.Windows.Forms.Panel();
        this.cbAutoCompleteCtls = new System.Windows.Forms.CheckBox();
        this.label52 = new System.Windows.Forms.Label();
        this.ctlsTags = new System.Windows.Forms.TextBox();
        this.label53 = new System.Windows.Forms.Label();
        this.ctlsAmt = new System.Windows.Forms.TextBox();
        this.openFW = new System.Windows.Forms.OpenFileDialog();
        this.label35 = new System.Windows.Forms.Label();
        this.label36 = new System.Windows.Forms.Label();
        this.TransferFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
        this.btnPINPadBack = new System.Windows.Forms.Button();
        this.btnPINPadEnter = new System.Windows.Forms.Button();
        this.btnPINPad0 = new System.Windows.Forms.Button();
        this.btnPINPadCancel = new System.Windows.Forms.Button();
        this.btnPINPadQ = new System.Windows.Forms.Button();
        this.btnPINPad3 = new System.Windows.Forms.Button();
        this.btnPINPad2 = new System.Windows.Forms.Button();
        this.btnPINPad7 = new System.Windows.Forms.Button();
        this.btnPINPad1 = new System.Windows.Forms.Button();
        this.btnPINPad8 = new System.Windows.Forms.Button();
        this.btnPINPadF2 = new System.Windows.Forms.Button();
        this.btnPINPad9 = new System.Windows.Forms.Button();
        this.btnPINPad6 = new System.Windows.Forms.Button();
        this.btnPINPadF1 = new System.Windows.Forms.Button();
        this.btnPINPad5 = new System.Windows.Forms.Button();
        this.btnPINPad4 = new System.Windows.Forms.Button();
        this.panel1.SuspendLayout();
        this.panel3.SuspendLayout();
        this.panel6.SuspendLayout();
        this.panel4.SuspendLayout();
        this.panel5.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
        this.commandPanel.SuspendLayout();
        this.panelActivate.SuspendLayout();
        this.panelNeoLCD.SuspendLayout();
        this.panelEthernet.SuspendLayout();
        this.neoPanel.SuspendLayout();
        this.panelAPDU.SuspendLayout();
        this.panelRetrieveTags.SuspendLayout();
        this.panelInterfaceControl.SuspendLayout();
        this.ngaPanel.SuspendLayout();
        this.panelCAPK.SuspendLayout();
        this.panelCRL.SuspendLayout();
        this.panelAID.SuspendLayout();
        this.panelTerm.SuspendLayout();
        this.panelTrans.SuspendLayout();
        this.panelWifiConfig.SuspendLayout();
        this.panelPINEntry.SuspendLayout();
        this.panelLCD.SuspendLayout();
        this.panelBeep.SuspendLayout();
        this.panelBaud.SuspendLayout();
        this.panelSleepMode.SuspendLayout();
        this.panelCTLS.SuspendLayout();
        this.SuspendLayout();
        // 
        // tbOutput
        // 
        this.tbOutput.BackColor = System.Drawing.SystemColors.HighlightText;
        this.tbOutput.Location = new System.Drawing.Point(645, 361);
        this.tbOutput.Multiline = true;
        this.tbOutput.Name = "tbOutput";
        this.tbOutput.ReadOnly = true;
        this.tbOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.tbOutput.Size = new System.Drawing.Size(311, 353);
        this.tbOutput.TabIndex = 24;
        // 
        // lblConnectionStatus
        // 
        this.lblConnectionStatus.Location = new System.Drawing.Point(503, 707);
        this.lblConnectionStatus.Name = "lblConnectionStatus";
        this.lblConnectionStatus.Size = new System.Drawing.Size(245, 23);
        this.lblConnectionStatus.TabIndex = 25;
        this.lblConnectionStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        // 
        // logOutput
        // 
        this.logOutput.BackColor = System.Drawing.SystemColors.HighlightText;
        this.logOutput.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.logOutput.Location = new System.Drawing.Point(328, 246);
        this.logOutput.Multiline = true;
        this.logOutput.Name = "logOutput";
        this.logOutput.ReadOnly = true;
        this.logOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.logOutput.Size = new System.Drawing.Size(311, 430);
        this.logOutput.TabIndex = 26;
        // 
        // tbCommand
        // 
        this.tbCommand.Location = new System.Drawing.Point(12, 42);
        this.tbCommand.Multiline = true;
        this.tbCommand.Name = "tbCommand";
        this.tbCommand.Size = new System.Drawing.Size(199, 59);
        this.tbCommand.TabIndex = 28;
        this.tbCommand.Text = "784602";
        // 
        // btnSDKVersion
        // 
        this.btnSDKVersion.Dock = System.Windows.Forms.DockStyle.Top;
        this.btnSDKVersion.Location = new System.Drawing.Point(0, 79);
        this.btnSDKVersion.Name = "btnSDKVersion";
        this.btnSDKVersion.Size = new System.Drawing.Size(216, 23);
        this.btnSDKVersion.TabIndex = 29;
        this.btnSDKVersion.Text = "SDK Version";
        this.btnSDKVersion.UseVisualStyleBackColor = true;
        this.btnSDKVersion.Click += new System.EventHandler(this.btnSDKVersion_Click);
        // 
        // label6
        // 
        this.label6.AutoSize = true;
        this.label6.Location = new System.Drawing.Point(15, 58);
        this.label6.Name = "label6";
        this.label6.Size = new System.Drawing.Size(30, 13);
        this.label6.TabIndex = 79;
        this.label6.Text = "Data";
        // 
        // tbp2data
        // 
        this.tbp2data.Location = new System.Drawing.Point(51, 55);
        this.tbp2data.Multiline = true;
        this.tbp2data.Name = "tbp2data";
        this.tbp2data.Size = new System.Drawing.Size(166, 50);
        this.tbp2data.TabIndex = 78;
        // 
        // label7
        // 
        this.label7.AutoSize = true;
        this.label7.Location = new System.Drawing.Point(103, 22);
        this.label7.Name = "label7";
        this.label7.Size = new System.Drawing.Size(26, 13);
        this.label7.TabIndex = 77;
        this.label7.Text = "Sub";
        // 
        // tbp2sub
        // 
        this.tbp2sub.Location = new System.Drawing.Point(133, 18);
        this.tbp2sub.Name = "tbp2sub";
        this.tbp2sub.Size = new System.Drawing.Size(31, 20);
        this.tbp2sub.TabIndex = 76;
        this.tbp2sub.Text = "01";
        // 
        // label8
        // 
        this.label8.AutoSize = true;
        this.label8.Location = new System.Drawing.Point(23, 21);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(28, 13);
        this.label8.TabIndex = 75;
        this.label8.Text = "Cmd";
        // 
        // tbp2cmd
        // 
        this.tbp2cmd.Location = new System.Drawing.Point(51, 17);
        this.tbp2cmd.Name = "tbp2cmd";
        this.tbp2cmd.Size = new System.Drawing.Size(31, 20);
        this.tbp2cmd.TabIndex = 74;
        this.tbp2cmd.Text = "12";
        // 
        // tbInterfaceControl
        // 
        this.tbInterfaceControl.Location = new System.Drawing.Point(17, 24);
        this.tbInterfaceControl.Multiline = true;
        this.tbInterfaceControl.Name = "tbInterfaceControl";
        this.tbInterfaceControl.Size = new System.Drawing.Size(179, 50);
        this.tbInterfaceControl.TabIndex = 60;
        this.tbInterfaceControl.Text = "FF04FF01";
        // 
        // cbNoHost
        // 
        this.cbNoHost.AutoSize = true;
        this.cbNoHost.Location = new System.Drawing.Point(204, 178);
        this.cbNoHost.Name = "cbNoHost";
        this.cbNoHost.Size = new System.Drawing.Size(65, 17);
        this.cbNoHost.TabIndex = 78;
        this.cbNoHost.Text = "No Host";
        this.cbNoHost.UseVisualStyleBackColor = true;
        // 
        // tbLCD
        // 
        this.tbLCD.BackColor = System.Drawing.Color.Gold;
        this.tbLCD.Font = new System.Drawing.Font("Courier New", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.tbLCD.Location = new System.Drawing.Point(654, 6);
        this.tbLCD.Multiline = true;
        this.tbLCD.Name = "tbLCD";
        this.tbLCD.Size = new System.Drawing.Size(292, 139);
        this.tbLCD.TabIndex = 61;
        this.tbLCD.Text = "WELCOME";
        this.tbLCD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // cbAutoAuthenticate
        // 
        this.cbAutoAuthenticate.AutoSize = true;
        this.cbAutoAuthenticate.Checked = true;
        this.cbAutoAuthenticate.CheckState = System.Windows.Forms.CheckState.Checked;
        this.cbAutoAuthenticate.Location = new System.Drawing.Point(158, 7);
        this.cbAutoAuthenticate.Name = "cbAutoAuthenticate";
        this.cbAutoAuthenticate.Size = new System.Drawing.Size(111, 17);
        this.cbAutoAuthenticate.TabIndex = 37;
        this.cbAutoAuthenticate.Text = "Auto Authenticate";
        this.cbAutoAuthenticate.UseVisualStyleBackColor = true;
        this.cbAutoAuthenticate.CheckedChanged += new System.EventHandler(this.cbAutoAuthenticate_CheckedChanged);
        // 
        // tbAmount
        // 
        this.tbAmount.Location = new System.Drawing.Point(59, 8);
        this.tbAmount.Name = "tbAmount";
        this.tbAmount.Size = new System.Drawing.Size(45, 20);
        this.tbAmount.TabIndex = 36;
        this.tbAmount.Text = "1.00";
        // 
        // tbAPDU
        // 
        this.tbAPDU.Location = new System.Drawing.Point(22, 18);
        this.tbAPDU.Multiline = true;
        this.tbAPDU.Name = "tbAPDU";
        this.tbAPDU.Size = new System.Drawing.Size(183, 76);
        this.tbAPDU.TabIndex = 20;
        this.tbAPDU.Text = "00a404000e315041592e5359532e444446303100";
        // 
        // comboBoxTermConfig
        // 
        this.comboBoxTermConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxTermConfig.FormattingEnabled = true;
        this.comboBoxTermConfig.Items.AddRange(new object[] {
            "1C",
            "2C",
            "3C",
            "4C",
            "5C",
            "6C",
            "7C",
            "8C",
            "9C",
            "10C",
            "11C",
            "12C",
            "13C",
            "14C",
            "15C",
            "16C",
            "17C",
            "18C",
            "19C",
            "20C",
            "21C",
            "22C",
            "23C"});
        this.comboBoxTermConfig.Location = new System.Drawing.Point(92, 18);
        this.comboBoxTermConfig.Name = "comboBoxTermConfig";
        this.comboBoxTermConfig.Size = new System.Drawing.Size(60, 21);
        this.comboBoxTermConfig.TabIndex = 79;
        this.comboBoxTermConfig.SelectedIndexChanged += new System.EventHandler(this.comboBoxTermConfig_SelectedIndexChanged);
        // 
        // tbCRLList
        // 
        this.tbCRLList.Location = new System.Drawing.Point(67, 46);
        this.tbCRLList.Multiline = true;
        this.tbCRLList.Name = "tbCRLList";
        this.tbCRLList.Size = new System.Drawing.Size(196, 143);
        this.tbCRLList.TabIndex = 69;
        // 
        // tbCAPKData
        // 
        this.tbCAPKData.Location = new System.Drawing.Point(65, 13);
        this.tbCAPKData.Multiline = true;
        this.tbCAPKData.Name = "tbCAPKData";
        this.tbCAPKData.Size = new System.Drawing.Size(200, 165);
        this.tbCAPKData.TabIndex = 61;
        this.tbCAPKData.Text = resources.GetString("tbCAPKData.Text");
        // 
        // tbTerm
        // 
        this.tbTerm.Location = new System.Drawing.Point(62, 53);
        this.tbTerm.Multiline = true;
        this.tbTerm.Name = "tbTerm";
        this.tbTerm.Size = new System.Drawing.Size(203, 143);
        this.tbTerm.TabIndex = 54;
        this.tbTerm.Text = resources.GetString("tbTerm.Text");
        // 
        // tbAidData
        // 
        this.tbAidData.Location = new System.Drawing.Point(68, 48);
        this.tbAidData.Multiline = true;
        this.tbAidData.Name = "tbAidData";
        this.tbAidData.Size = new System.Drawing.Size(196, 137);
        this.tbAidData.TabIndex = 49;
        // 
        // tbAid
        // 
        this.tbAid.Location = new System.Drawing.Point(68, 18);
        this.tbAid.Name = "tbAid";
        this.tbAid.Size = new System.Drawing.Size(196, 20);
        this.tbAid.TabIndex = 7;
        // 
        // panel1
        // 
        this.panel1.BackColor = System.Drawing.SystemColors.Info;
        this.panel1.Controls.Add(this.serialPortCB);
        this.panel1.Controls.Add(this.rbNeo2Serial);
        this.panel1.Controls.Add(this.rbNEO2);
        this.panel1.Controls.Add(this.label1);
        this.panel1.Controls.Add(this.cbBaud);
        this.panel1.Controls.Add(this.btnCloseSerial);
        this.panel1.Controls.Add(this.label10);
        this.panel1.Controls.Add(this.label9);
        this.panel1.Controls.Add(this.labUSB);
        this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = "panel1";
        this.panel1.Size = new System.Drawing.Size(106, 716);
        this.panel1.TabIndex = 68;
        // 
        // serialPortCB
        // 
        this.serialPortCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.serialPortCB.FormattingEnabled = true;
        this.serialPortCB.Location = new System.Drawing.Point(12, 154);
        this.serialPortCB.Name = "serialPortCB";
        this.serialPortCB.Size = new System.Drawing.Size(60, 21);
        this.serialPortCB.TabIndex = 96;
        this.serialPortCB.SelectedIndexChanged += new System.EventHandler(this.serialPortCB_SelectedIndexChanged);
        // 
        // rbNeo2Serial
        // 
        this.rbNeo2Serial.AutoSize = true;
        this.rbNeo2Serial.Location = new System.Drawing.Point(14, 108);
        this.rbNeo2Serial.Name = "rbNeo2Serial";
        this.rbNeo2Serial.Size = new System.Drawing.Size(54, 17);
        this.rbNeo2Serial.TabIndex = 94;
        this.rbNeo2Serial.TabStop = true;
        this.rbNeo2Serial.Text = "NEO2";
        this.rbNeo2Serial.UseVisualStyleBackColor = true;
        this.rbNeo2Serial.CheckedChanged += new System.EventHandler(this.rbVP6300Serial_CheckedChanged);
        // 
        // rbNEO2
        // 
        this.rbNEO2.AutoSize = true;
        this.rbNEO2.Enabled = false;
        this.rbNEO2.Location = new System.Drawing.Point(14, 25);
        this.rbNEO2.Name = "rbNEO2";
        this.rbNEO2.Size = new System.Drawing.Size(54, 17);
        this.rbNEO2.TabIndex = 93;
        this.rbNEO2.TabStop = true;
        this.rbNEO2.Text = "NEO2";
        this.rbNEO2.UseVisualStyleBackColor = true;
        this.rbNEO2.CheckedChanged += new System.EventHandler(this.rbVP6300_CheckedChanged);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(13, 185);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(32, 13);
        this.label1.TabIndex = 83;
        this.label1.Text = "Baud";
        // 
        // cbBaud
        // 
        this.cbBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbBaud.FormattingEnabled = true;
        this.cbBaud.Items.AddRange(new object[] {
            "Default",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "115200"});
        this.cbBaud.Location = new System.Drawing.Point(16, 202);
        this.cbBaud.Name = "cbBaud";
        this.cbBaud.Size = new System.Drawing.Size(60, 21);
        this.cbBaud.TabIndex = 82;
        // 
        // btnCloseSerial
        // 
        this.btnCloseSerial.Location = new System.Drawing.Point(14, 229);
        this.btnCloseSerial.Name = "btnCloseSerial";
        this.btnCloseSerial.Size = new System.Drawing.Size(63, 23);
        this.btnCloseSerial.TabIndex = 79;
        this.btnCloseSerial.Text = "Close";
        this.btnCloseSerial.UseVisualStyleBackColor = true;
        this.btnCloseSerial.Click += new System.EventHandler(this.btnCloseSerial_Click);
        // 
        // label10
        // 
        this.label10.AutoSize = true;
        this.label10.Location = new System.Drawing.Point(11, 138);
        this.label10.Name = "label10";
        this.label10.Size = new System.Drawing.Size(26, 13);
        this.label10.TabIndex = 76;
        this.label10.Text = "Port";
        // 
        // label9
        // 
        this.label9.AutoSize = true;
        this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label9.Location = new System.Drawing.Point(11, 90);
        this.label9.Name = "label9";
        this.label9.Size = new System.Drawing.Size(45, 15);
        this.label9.TabIndex = 75;
        this.label9.Text = "Serial";
        // 
        // labUSB
        // 
        this.labUSB.AutoSize = true;
        this.labUSB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.labUSB.Location = new System.Drawing.Point(13, 10);
        this.labUSB.Name = "labUSB";
        this.labUSB.Size = new System.Drawing.Size(35, 15);
        this.labUSB.TabIndex = 69;
        this.labUSB.Text = "USB";
        // 
        // btnClearLogs
        // 
        this.btnClearLogs.Location = new System.Drawing.Point(327, 682);
        this.btnClearLogs.Name = "btnClearLogs";
        this.btnClearLogs.Size = new System.Drawing.Size(310, 31);
        this.btnClearLogs.TabIndex = 69;
        this.btnClearLogs.Text = "Clear Logs";
        this.btnClearLogs.UseVisualStyleBackColor = true;
        this.btnClearLogs.Click += new System.EventHandler(this.btnClearLogs_Click);
        // 
        // panel3
        // 
        this.panel3.Controls.Add(this.tvCommands);
        this.panel3.Controls.Add(this.panel6);
        this.panel3.Controls.Add(this.button1);
        this.panel3.Controls.Add(this.panel4);
        this.panel3.Controls.Add(this.decryptButton);
        this.panel3.Controls.Add(this.btnSDKVersion);
        this.panel3.Controls.Add(this.panel5);
        this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
        this.panel3.Location = new System.Drawing.Point(106, 0);
        this.panel3.Name = "panel3";
        this.panel3.Size = new System.Drawing.Size(216, 716);
        this.panel3.TabIndex = 70;
        // 
        // tvCommands
        // 
        this.tvCommands.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(255)))), ((int)(((byte)(230)))));
        this.tvCommands.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tvCommands.Location = new System.Drawing.Point(0, 152);
        this.tvCommands.Name = "tvCommands";
        this.tvCommands.Size = new System.Drawing.Size(216, 373);
        this.tvCommands.TabIndex = 71;
        this.tvCommands.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvCommands_AfterSelect);
        this.tvCommands.DoubleClick += new System.EventHandler(this.btnExecuteCommand_Click);
        // 
        // panel6
        // 
        this.panel6.BackColor = System.Drawing.SystemColors.Info;
        this.panel6.Controls.Add(this.useSSL);
        this.panel6.Controls.Add(this.button11);
        this.panel6.Controls.Add(this.button10);
        this.panel6.Controls.Add(this.button9);
        this.panel6.Controls.Add(this.button5);
        this.panel6.Controls.Add(this.button7);
        this.panel6.Controls.Add(this.button6);
        this.panel6.Controls.Add(this.iplist);
        this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.panel6.Location = new System.Drawing.Point(0, 525);
        this.panel6.Name = "panel6";
        this.panel6.Size = new System.Drawing.Size(216, 156);
        this.panel6.TabIndex = 85;
        // 
        // useSSL
        // 
        this.useSSL.AutoSize = true;
        this.useSSL.Location = new System.Drawing.Point(8, 57);
        this.useSSL.Name = "useSSL";
        this.useSSL.Size = new System.Drawing.Size(171, 17);
        this.useSSL.TabIndex = 108;
        this.useSSL.Text = "Use TLS 1.2 for IP Connection";
        this.useSSL.UseVisualStyleBackColor = true;
        // 
        // button11
        // 
        this.button11.Location = new System.Drawing.Point(143, 30);
        this.button11.Name = "button11";
        this.button11.Size = new System.Drawing.Size(70, 24);
        this.button11.TabIndex = 107;
        this.button11.Text = "Wake-IP";
        this.button11.UseVisualStyleBackColor = true;
        this.button11.Click += new System.EventHandler(this.button11_Click);
        // 
        // button10
        // 
        this.button10.Location = new System.Drawing.Point(69, 30);
        this.button10.Name = "button10";
        this.button10.Size = new System.Drawing.Size(70, 24);
        this.button10.TabIndex = 106;
        this.button10.Text = "Wake-MAC";
        this.button10.UseVisualStyleBackColor = true;
        this.button10.Click += new System.EventHandler(this.button10_Click);
        // 
        // button9
        // 
        this.button9.Location = new System.Drawing.Point(3, 31);
        this.button9.Name = "button9";
        this.button9.Size = new System.Drawing.Size(60, 23);
        this.button9.TabIndex = 105;
        this.button9.Text = "Standby";
        this.button9.UseVisualStyleBackColor = true;
        this.button9.Click += new System.EventHandler(this.button9_Click);
        // 
        // button5
        // 
        this.button5.Location = new System.Drawing.Point(144, 6);
        this.button5.Name = "button5";
        this.button5.Size = new System.Drawing.Size(63, 23);
        this.button5.TabIndex = 97;
        this.button5.Text = "Close IP";
        this.button5.UseVisualStyleBackColor = true;
        this.button5.Click += new System.EventHandler(this.button5_Click_1);
        // 
        // button7
        // 
        this.button7.Location = new System.Drawing.Point(6, 6);
        this.button7.Name = "button7";
        this.button7.Size = new System.Drawing.Size(63, 23);
        this.button7.TabIndex = 99;
        this.button7.Text = "Open IP";
        this.button7.UseVisualStyleBackColor = true;
        this.button7.Click += new System.EventHandler(this.button7_Click);
        // 
        // button6
        // 
        this.button6.Location = new System.Drawing.Point(75, 6);
        this.button6.Name = "button6";
        this.button6.Size = new System.Drawing.Size(63, 23);
        this.button6.TabIndex = 98;
        this.button6.Text = "Scan IP";
        this.button6.UseVisualStyleBackColor = true;
        this.button6.Click += new System.EventHandler(this.button6_Click_1);
        // 
        // iplist
        // 
        this.iplist.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.iplist.FormattingEnabled = true;
        this.iplist.Location = new System.Drawing.Point(0, 74);
        this.iplist.Name = "iplist";
        this.iplist.Size = new System.Drawing.Size(216, 82);
        this.iplist.TabIndex = 0;
        this.iplist.SelectedIndexChanged += new System.EventHandler(this.iplist_SelectedIndexChanged);
        // 
        // button1
        // 
        this.button1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
        this.button1.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.button1.Font = new System.Drawing.Font("Arial Rounded MT Bold", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.button1.Location = new System.Drawing.Point(0, 681);
        this.button1.Name = "button1";
        this.button1.Size = new System.Drawing.Size(216, 35);
        this.button1.TabIndex = 72;
        this.button1.Text = "Execute Command";
        this.button1.UseVisualStyleBackColor = false;
        this.button1.Click += new System.EventHandler(this.btnExecuteCommand_Click);
        // 
        // panel4
        // 
        this.panel4.BackColor = System.Drawing.SystemColors.ControlText;
        this.panel4.Controls.Add(this.label2);
        this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel4.Location = new System.Drawing.Point(0, 125);
        this.panel4.Name = "panel4";
        this.panel4.Size = new System.Drawing.Size(216, 27);
        this.panel4.TabIndex = 0;
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.BackColor = System.Drawing.SystemColors.ControlText;
        this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
        this.label2.Location = new System.Drawing.Point(41, 2);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(130, 24);
        this.label2.TabIndex = 0;
        this.label2.Text = "COMMANDS";
        this.label2.Click += new System.EventHandler(this.btnExecuteCommand_Click);
        // 
        // decryptButton
        // 
        this.decryptButton.Dock = System.Windows.Forms.DockStyle.Top;
        this.decryptButton.Location = new System.Drawing.Point(0, 102);
        this.decryptButton.Name = "decryptButton";
        this.decryptButton.Size = new System.Drawing.Size(216, 23);
        this.decryptButton.TabIndex = 73;
        this.decryptButton.Text = "Decryption";
        this.decryptButton.UseVisualStyleBackColor = true;
        this.decryptButton.Click += new System.EventHandler(this.decryptButton_Click);
        // 
        // panel5
        // 
        this.panel5.BackColor = System.Drawing.Color.White;
        this.panel5.Controls.Add(this.pictureBox1);
        this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
        this.panel5.Location = new System.Drawing.Point(0, 0);
        this.panel5.Name = "panel5";
        this.panel5.Size = new System.Drawing.Size(216, 79);
        this.panel5.TabIndex = 83;
        // 
        // pictureBox1
        // 
        this.pictureBox1.Image = global::USDKDemo.Properties.Resources.IDTech;
        this.pictureBox1.Location = new System.Drawing.Point(6, 5);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(207, 94);
        this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.pictureBox1.TabIndex = 81;
        this.pictureBox1.TabStop = false;
        // 
        // commandPanel
        // 
        this.commandPanel.Controls.Add(this.panelTrans);
        this.commandPanel.Controls.Add(this.panelActivate);
        this.commandPanel.Controls.Add(this.panelNeoLCD);
        this.commandPanel.Controls.Add(this.panelEthernet);
        this.commandPanel.Controls.Add(this.neoPanel);
        this.commandPanel.Controls.Add(this.panelAPDU);
        this.commandPanel.Controls.Add(this.panelRetrieveTags);
        this.commandPanel.Controls.Add(this.panelInterfaceControl);
        this.commandPanel.Controls.Add(this.ngaPanel);
        this.commandPanel.Controls.Add(this.panelCAPK);
        this.commandPanel.Controls.Add(this.panelCRL);
        this.commandPanel.Controls.Add(this.panelAID);
        this.commandPanel.Controls.Add(this.panelTerm);
        this.commandPanel.Controls.Add(this.panelWifiConfig);
        this.commandPanel.Controls.Add(this.panelPINEntry);
        this.commandPanel.Controls.Add(this.panelLCD);
        this.commandPanel.Controls.Add(this.panelBeep);
        this.commandPanel.Controls.Add(this.panelBaud);
        this.commandPanel.Controls.Add(this.panelSleepMode);
        this.commandPanel.Controls.Add(this.panelCTLS);
        this.commandPanel.Location = new System.Drawing.Point(329, 4);
        this.commandPanel.Name = "commandPanel";
        this.commandPanel.Size = new System.Drawing.Size(311, 218);
        this.commandPanel.TabIndex = 71;
        // 
        // panelActivate
        // 
        this.panelActivate.Controls.Add(this.label46);
        this.panelActivate.Controls.Add(this.tbActiveTimeout);
        this.panelActivate.Controls.Add(this.label41);
        this.panelActivate.Controls.Add(this.tbActivateTLV);
        this.panelActivate.Location = new System.Drawing.Point(21, 13);
        this.panelActivate.Name = "panelActivate";
        this.panelActivate.Size = new System.Drawing.Size(285, 208);
        this.panelActivate.TabIndex = 86;
        this.panelActivate.Visible = false;
        // 
        // label46
        // 
        this.label46.AutoSize = true;
        this.label46.Location = new System.Drawing.Point(62, 168);
        this.label46.Name = "label46";
        this.label46.Size = new System.Drawing.Size(94, 13);
        this.label46.TabIndex = 53;
        this.label46.Text = "Timeout (seconds)";
        this.label46.TextAlign = System.Drawing.ContentAlignment.TopRight;
        // 
        // tbActiveTimeout
        // 
        this.tbActiveTimeout.Location = new System.Drawing.Point(184, 165);
        this.tbActiveTimeout.Name = "tbActiveTimeout";
        this.tbActiveTimeout.Size = new System.Drawing.Size(72, 20);
        this.tbActiveTimeout.TabIndex = 52;
        this.tbActiveTimeout.Text = "15";
        // 
        // label41
        // 
        this.label41.AutoSize = true;
        this.label41.Location = new System.Drawing.Point(27, 18);
        this.label41.Name = "label41";
        this.label41.Size = new System.Drawing.Size(27, 13);
        this.label41.TabIndex = 51;
        this.label41.Text = "TLV";
        // 
        // tbActivateTLV
        // 
        this.tbActivateTLV.Location = new System.Drawing.Point(63, 15);
        this.tbActivateTLV.Multiline = true;
        this.tbActivateTLV.Name = "tbActivateTLV";
        this.tbActivateTLV.Size = new System.Drawing.Size(196, 137);
        this.tbActivateTLV.TabIndex = 49;
        // 
        // panelNeoLCD
        // 
        this.panelNeoLCD.Controls.Add(this.alignmentT);
        this.panelNeoLCD.Controls.Add(this.alignmentL);
        this.panelNeoLCD.Controls.Add(this.buttonCB);
        this.panelNeoLCD.Controls.Add(this.ledt);
        this.panelNeoLCD.Controls.Add(this.ledl);
        this.panelNeoLCD.Controls.Add(this.screenIDT);
        this.panelNeoLCD.Controls.Add(this.screenIDl);
        this.panelNeoLCD.Controls.Add(this.colort);
        this.panelNeoLCD.Controls.Add(this.colorl);
        this.panelNeoLCD.Controls.Add(this.labelt);
        this.panelNeoLCD.Controls.Add(this.labell);
        this.panelNeoLCD.Controls.Add(this.fontidt);
        this.panelNeoLCD.Controls.Add(this.fontidl);
        this.panelNeoLCD.Controls.Add(this.objectIDt);
        this.panelNeoLCD.Controls.Add(this.objectIDl);
        this.panelNeoLCD.Controls.Add(this.heightt);
        this.panelNeoLCD.Controls.Add(this.heightl);
        this.panelNeoLCD.Controls.Add(this.widtht);
        this.panelNeoLCD.Controls.Add(this.widthl);
        this.panelNeoLCD.Controls.Add(this.newyt);
        this.panelNeoLCD.Controls.Add(this.newyl);
        this.panelNeoLCD.Controls.Add(this.newxt);
        this.panelNeoLCD.Controls.Add(this.newxl);
        this.panelNeoLCD.Controls.Add(this.yt);
        this.panelNeoLCD.Controls.Add(this.yl);
        this.panelNeoLCD.Controls.Add(this.xt);
        this.panelNeoLCD.Controls.Add(this.xl);
        this.panelNeoLCD.Location = new System.Drawing.Point(0, -3);
        this.panelNeoLCD.Name = "panelNeoLCD";
        this.panelNeoLCD.Size = new System.Drawing.Size(280, 222);
        this.panelNeoLCD.TabIndex = 30;
        this.panelNeoLCD.Visible = false;
        // 
        // alignmentT
        // 
        this.alignmentT.Location = new System.Drawing.Point(80, 199);
        this.alignmentT.Margin = new System.Windows.Forms.Padding(2);
        this.alignmentT.Name = "alignmentT";
        this.alignmentT.Size = new System.Drawing.Size(56, 20);
        this.alignmentT.TabIndex = 67;
        // 
        // alignmentL
        // 
        this.alignmentL.AutoSize = true;
        this.alignmentL.Location = new System.Drawing.Point(20, 201);
        this.alignmentL.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
        this.alignmentL.Name = "alignmentL";
        this.alignmentL.Size = new System.Drawing.Size(53, 13);
        this.alignmentL.TabIndex = 66;
        this.alignmentL.Text = "Alignment";
        // 
        // buttonCB
        // 
        this.buttonCB.FormattingEnabled = true;
        this.buttonCB.Items.AddRange(new object[] {
            "Large",
            "Medium",
            "Invisible"});
        this.buttonCB.Location = new System.Drawing.Point(188, 35);
        this.buttonCB.Name = "buttonCB";
        this.buttonCB.Size = new System.Drawing.Size(74, 21);
        this.buttonCB.TabIndex = 65;
        this.buttonCB.Text = "Large";
        // 
        // ledt
        // 
        this.ledt.Location = new System.Drawing.Point(188, 12);
        this.ledt.Name = "ledt";
        this.ledt.Size = new System.Drawing.Size(74, 20);
        this.ledt.TabIndex = 63;
        this.ledt.Text = "00010203";
        // 
        // ledl
        // 
        this.ledl.AutoSize = true;
        this.ledl.Location = new System.Drawing.Point(154, 16);
        this.ledl.Name = "ledl";
        this.ledl.Size = new System.Drawing.Size(28, 13);
        this.ledl.TabIndex = 64;
        this.ledl.Text = "LED";
        // 
        // screenIDT
        // 
        this.screenIDT.Location = new System.Drawing.Point(80, 12);
        this.screenIDT.Name = "screenIDT";
        this.screenIDT.Size = new System.Drawing.Size(56, 20);
        this.screenIDT.TabIndex = 61;
        // 
        // screenIDl
        // 
        this.screenIDl.AutoSize = true;
        this.screenIDl.Location = new System.Drawing.Point(3, 16);
        this.screenIDl.Name = "screenIDl";
        this.screenIDl.Size = new System.Drawing.Size(72, 13);
        this.screenIDl.TabIndex = 62;
        this.screenIDl.Text = "Screen Name";
        // 
        // colort
        // 
        this.colort.Location = new System.Drawing.Point(80, 169);
        this.colort.Name = "colort";
        this.colort.Size = new System.Drawing.Size(77, 20);
        this.colort.TabIndex = 10;
        // 
        // colorl
        // 
        this.colorl.AutoSize = true;
        this.colorl.Location = new System.Drawing.Point(20, 173);
        this.colorl.Name = "colorl";
        this.colorl.Size = new System.Drawing.Size(31, 13);
        this.colorl.TabIndex = 60;
        this.colorl.Text = "Color";
        // 
        // labelt
        // 
        this.labelt.Location = new System.Drawing.Point(80, 142);
        this.labelt.Name = "labelt";
        this.labelt.Size = new System.Drawing.Size(188, 20);
        this.labelt.TabIndex = 9;
        // 
        // labell
        // 
        this.labell.AutoSize = true;
        this.labell.Location = new System.Drawing.Point(21, 144);
        this.labell.Name = "labell";
        this.labell.Size = new System.Drawing.Size(33, 13);
        this.labell.TabIndex = 58;
        this.labell.Text = "Label";
        // 
        // fontidt
        // 
        this.fontidt.Location = new System.Drawing.Point(206, 169);
        this.fontidt.Name = "fontidt";
        this.fontidt.Size = new System.Drawing.Size(56, 20);
        this.fontidt.TabIndex = 2;
        // 
        // fontidl
        // 
        this.fontidl.AutoSize = true;
        this.fontidl.Location = new System.Drawing.Point(159, 173);
        this.fontidl.Name = "fontidl";
        this.fontidl.Size = new System.Drawing.Size(42, 13);
        this.fontidl.TabIndex = 56;
        this.fontidl.Text = "Font ID";
        // 
        // objectIDt
        // 
        this.objectIDt.Location = new System.Drawing.Point(80, 36);
        this.objectIDt.Name = "objectIDt";
        this.objectIDt.Size = new System.Drawing.Size(56, 20);
        this.objectIDt.TabIndex = 1;
        // 
        // objectIDl
        // 
        this.objectIDl.AutoSize = true;
        this.objectIDl.Location = new System.Drawing.Point(3, 38);
        this.objectIDl.Name = "objectIDl";
        this.objectIDl.Size = new System.Drawing.Size(69, 13);
        this.objectIDl.TabIndex = 54;
        this.objectIDl.Text = "Object Name";
        // 
        // heightt
        // 
        this.heightt.Location = new System.Drawing.Point(206, 113);
        this.heightt.Name = "heightt";
        this.heightt.Size = new System.Drawing.Size(56, 20);
        this.heightt.TabIndex = 8;
        // 
        // heightl
        // 
        this.heightl.AutoSize = true;
        this.heightl.Location = new System.Drawing.Point(154, 117);
        this.heightl.Name = "heightl";
        this.heightl.Size = new System.Drawing.Size(38, 13);
        this.heightl.TabIndex = 52;
        this.heightl.Text = "Height";
        // 
        // widtht
        // 
        this.widtht.Location = new System.Drawing.Point(80, 113);
        this.widtht.Name = "widtht";
        this.widtht.Size = new System.Drawing.Size(56, 20);
        this.widtht.TabIndex = 7;
        // 
        // widthl
        // 
        this.widthl.AutoSize = true;
        this.widthl.Location = new System.Drawing.Point(21, 118);
        this.widthl.Name = "widthl";
        this.widthl.Size = new System.Drawing.Size(35, 13);
        this.widthl.TabIndex = 50;
        this.widthl.Text = "Width";
        // 
        // newyt
        // 
        this.newyt.Location = new System.Drawing.Point(206, 87);
        this.newyt.Name = "newyt";
        this.newyt.Size = new System.Drawing.Size(56, 20);
        this.newyt.TabIndex = 6;
        // 
        // newyl
        // 
        this.newyl.AutoSize = true;
        this.newyl.Location = new System.Drawing.Point(154, 91);
        this.newyl.Name = "newyl";
        this.newyl.Size = new System.Drawing.Size(39, 13);
        this.newyl.TabIndex = 46;
        this.newyl.Text = "New Y";
        // 
        // newxt
        // 
        this.newxt.Location = new System.Drawing.Point(80, 87);
        this.newxt.Name = "newxt";
        this.newxt.Size = new System.Drawing.Size(56, 20);
        this.newxt.TabIndex = 5;
        // 
        // newxl
        // 
        this.newxl.AutoSize = true;
        this.newxl.Location = new System.Drawing.Point(21, 92);
        this.newxl.Name = "newxl";
        this.newxl.Size = new System.Drawing.Size(39, 13);
        this.newxl.TabIndex = 44;
        this.newxl.Text = "New X";
        // 
        // yt
        // 
        this.yt.Location = new System.Drawing.Point(205, 62);
        this.yt.Name = "yt";
        this.yt.Size = new System.Drawing.Size(56, 20);
        this.yt.TabIndex = 4;
        // 
        // yl
        // 
        this.yl.AutoSize = true;
        this.yl.Location = new System.Drawing.Point(153, 66);
        this.yl.Name = "yl";
        this.yl.Size = new System.Drawing.Size(44, 13);
        this.yl.TabIndex = 42;
        this.yl.Text = "Y-coord";
        // 
        // xt
        // 
        this.xt.Location = new System.Drawing.Point(80, 64);
        this.xt.Name = "xt";
        this.xt.Size = new System.Drawing.Size(56, 20);
        this.xt.TabIndex = 3;
        // 
        // xl
        // 
        this.xl.AutoSize = true;
        this.xl.Location = new System.Drawing.Point(20, 67);
        this.xl.Name = "xl";
        this.xl.Size = new System.Drawing.Size(44, 13);
        this.xl.TabIndex = 31;
        this.xl.Text = "X-coord";
        // 
        // panelEthernet
        // 
        this.panelEthernet.Controls.Add(this.tbNetworkDNS);
        this.panelEthernet.Controls.Add(this.label16);
        this.panelEthernet.Controls.Add(this.tbNetworkGateway);
        this.panelEthernet.Controls.Add(this.label14);
        this.panelEthernet.Controls.Add(this.tbNetworkSubnet);
        this.panelEthernet.Controls.Add(this.label4);
        this.panelEthernet.Controls.Add(this.btnDHCP);
        this.panelEthernet.Controls.Add(this.btnStatic);
        this.panelEthernet.Controls.Add(this.tbNetworkAddress);
        this.panelEthernet.Controls.Add(this.ipAddress);
        this.panelEthernet.Location = new System.Drawing.Point(14, 13);
        this.panelEthernet.Name = "panelEthernet";
        this.panelEthernet.Size = new System.Drawing.Size(283, 193);
        this.panelEthernet.TabIndex = 29;
        this.panelEthernet.Visible = false;
        // 
        // tbNetworkDNS
        // 
        this.tbNetworkDNS.Location = new System.Drawing.Point(84, 124);
        this.tbNetworkDNS.Name = "tbNetworkDNS";
        this.tbNetworkDNS.Size = new System.Drawing.Size(165, 20);
        this.tbNetworkDNS.TabIndex = 41;
        this.tbNetworkDNS.Text = "192.168.1.17";
        // 
        // label16
        // 
        this.label16.AutoSize = true;
        this.label16.Location = new System.Drawing.Point(11, 128);
        this.label16.Name = "label16";
        this.label16.Size = new System.Drawing.Size(30, 13);
        this.label16.TabIndex = 40;
        this.label16.Text = "DNS";
        // 
        // tbNetworkGateway
        // 
        this.tbNetworkGateway.Location = new System.Drawing.Point(84, 94);
        this.tbNetworkGateway.Name = "tbNetworkGateway";
        this.tbNetworkGateway.Size = new System.Drawing.Size(165, 20);
        this.tbNetworkGateway.TabIndex = 39;
        this.tbNetworkGateway.Text = "192.168.1.1";
        // 
        // label14
        // 
        this.label14.AutoSize = true;
        this.label14.Location = new System.Drawing.Point(11, 98);
        this.label14.Name = "label14";
        this.label14.Size = new System.Drawing.Size(49, 13);
        this.label14.TabIndex = 38;
        this.label14.Text = "Gateway";
        // 
        // tbNetworkSubnet
        // 
        this.tbNetworkSubnet.Location = new System.Drawing.Point(84, 66);
        this.tbNetworkSubnet.Name = "tbNetworkSubnet";
        this.tbNetworkSubnet.Size = new System.Drawing.Size(165, 20);
        this.tbNetworkSubnet.TabIndex = 37;
        this.tbNetworkSubnet.Text = "255.255.255.0";
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(11, 70);
        this.label4.Name = "label4";
        this.label4.Size = new System.Drawing.Size(41, 13);
        this.label4.TabIndex = 36;
        this.label4.Text = "Subnet";
        // 
        // btnDHCP
        // 
        this.btnDHCP.AutoSize = true;
        this.btnDHCP.Location = new System.Drawing.Point(72, 15);
        this.btnDHCP.Name = "btnDHCP";
        this.btnDHCP.Size = new System.Drawing.Size(55, 17);
        this.btnDHCP.TabIndex = 35;
        this.btnDHCP.Text = "DHCP";
        this.btnDHCP.UseVisualStyleBackColor = true;
        // 
        // btnStatic
        // 
        this.btnStatic.AutoSize = true;
        this.btnStatic.Checked = true;
        this.btnStatic.Location = new System.Drawing.Point(16, 15);
        this.btnStatic.Name = "btnStatic";
        this.btnStatic.Size = new System.Drawing.Size(52, 17);
        this.btnStatic.TabIndex = 34;
        this.btnStatic.TabStop = true;
        this.btnStatic.Text = "Static";
        this.btnStatic.UseVisualStyleBackColor = true;
        // 
        // tbNetworkAddress
        // 
        this.tbNetworkAddress.Location = new System.Drawing.Point(84, 40);
        this.tbNetworkAddress.Name = "tbNetworkAddress";
        this.tbNetworkAddress.Size = new System.Drawing.Size(165, 20);
        this.tbNetworkAddress.TabIndex = 33;
        this.tbNetworkAddress.Text = "192.168.1.230";
        // 
        // ipAddress
        // 
        this.ipAddress.AutoSize = true;
        this.ipAddress.Location = new System.Drawing.Point(11, 44);
        this.ipAddress.Name = "ipAddress";
        this.ipAddress.Size = new System.Drawing.Size(45, 13);
        this.ipAddress.TabIndex = 31;
        this.ipAddress.Text = "Address";
        // 
        // neoPanel
        // 
        this.neoPanel.Controls.Add(this.v3);
        this.neoPanel.Controls.Add(this.v2);
        this.neoPanel.Controls.Add(this.tbTimeoutNeo);
        this.neoPanel.Controls.Add(this.cbNoResponseNeo);
        this.neoPanel.Controls.Add(this.label48);
        this.neoPanel.Controls.Add(this.tbp2data);
        this.neoPanel.Controls.Add(this.tbp2cmd);
        this.neoPanel.Controls.Add(this.label8);
        this.neoPanel.Controls.Add(this.tbp2sub);
        this.neoPanel.Controls.Add(this.label7);
        this.neoPanel.Controls.Add(this.label6);
        this.neoPanel.Location = new System.Drawing.Point(20, 24);
        this.neoPanel.Name = "neoPanel";
        this.neoPanel.Size = new System.Drawing.Size(245, 159);
        this.neoPanel.TabIndex = 0;
        this.neoPanel.Visible = false;
        // 
        // v3
        // 
        this.v3.AutoSize = true;
        this.v3.Location = new System.Drawing.Point(193, 28);
        this.v3.Name = "v3";
        this.v3.Size = new System.Drawing.Size(38, 17);
        this.v3.TabIndex = 84;
        this.v3.Text = "V3";
        this.v3.UseVisualStyleBackColor = true;
        // 
        // v2
        // 
        this.v2.AutoSize = true;
        this.v2.Checked = true;
        this.v2.Location = new System.Drawing.Point(193, 9);
        this.v2.Name = "v2";
        this.v2.Size = new System.Drawing.Size(38, 17);
        this.v2.TabIndex = 83;
        this.v2.TabStop = true;
        this.v2.Text = "V2";
        this.v2.UseVisualStyleBackColor = true;
        // 
        // tbTimeoutNeo
        // 
        this.tbTimeoutNeo.Location = new System.Drawing.Point(84, 108);
        this.tbTimeoutNeo.Name = "tbTimeoutNeo";
        this.tbTimeoutNeo.Size = new System.Drawing.Size(61, 20);
        this.tbTimeoutNeo.TabIndex = 82;
        this.tbTimeoutNeo.Text = "3000";
        // 
        // cbNoResponseNeo
        // 
        this.cbNoResponseNeo.AutoSize = true;
        this.cbNoResponseNeo.Location = new System.Drawing.Point(16, 138);
        this.cbNoResponseNeo.Name = "cbNoResponseNeo";
        this.cbNoResponseNeo.Size = new System.Drawing.Size(145, 17);
        this.cbNoResponseNeo.TabIndex = 81;
        this.cbNoResponseNeo.Text = "Don\'t Wait For Response";
        this.cbNoResponseNeo.UseVisualStyleBackColor = true;
        // 
        // label48
        // 
        this.label48.AutoSize = true;
        this.label48.Location = new System.Drawing.Point(11, 112);
        this.label48.Name = "label48";
        this.label48.Size = new System.Drawing.Size(67, 13);
        this.label48.TabIndex = 80;
        this.label48.Text = "Timeout (ms)";
        // 
        // panelAPDU
        // 
        this.panelAPDU.Controls.Add(this.tbAPDU);
        this.panelAPDU.Location = new System.Drawing.Point(38, 25);
        this.panelAPDU.Name = "panelAPDU";
        this.panelAPDU.Size = new System.Drawing.Size(231, 126);
        this.panelAPDU.TabIndex = 9;
        this.panelAPDU.Visible = false;
        // 
        // panelRetrieveTags
        // 
        this.panelRetrieveTags.Controls.Add(this.label37);
        this.panelRetrieveTags.Controls.Add(this.tbRetrieveTags);
        this.panelRetrieveTags.Location = new System.Drawing.Point(21, 10);
        this.panelRetrieveTags.Name = "panelRetrieveTags";
        this.panelRetrieveTags.Size = new System.Drawing.Size(275, 195);
        this.panelRetrieveTags.TabIndex = 24;
        this.panelRetrieveTags.Visible = false;
        // 
        // label37
        // 
        this.label37.AutoSize = true;
        this.label37.Location = new System.Drawing.Point(15, 32);
        this.label37.Name = "label37";
        this.label37.Size = new System.Drawing.Size(123, 13);
        this.label37.TabIndex = 81;
        this.label37.Text = "Retrieve Additional Tags";
        // 
        // tbRetrieveTags
        // 
        this.tbRetrieveTags.Location = new System.Drawing.Point(15, 57);
        this.tbRetrieveTags.Multiline = true;
        this.tbRetrieveTags.Name = "tbRetrieveTags";
        this.tbRetrieveTags.Size = new System.Drawing.Size(231, 121);
        this.tbRetrieveTags.TabIndex = 80;
        // 
        // panelInterfaceControl
        // 
        this.panelInterfaceControl.Controls.Add(this.tbInterfaceControl);
        this.panelInterfaceControl.Location = new System.Drawing.Point(35, 21);
        this.panelInterfaceControl.Name = "panelInterfaceControl";
        this.panelInterfaceControl.Size = new System.Drawing.Size(231, 126);
        this.panelInterfaceControl.TabIndex = 2;
        this.panelInterfaceControl.Visible = false;
        // 
        // ngaPanel
        // 
        this.ngaPanel.Controls.Add(this.rbITP);
        this.ngaPanel.Controls.Add(this.rbNGA);
        this.ngaPanel.Controls.Add(this.rbRaw);
        this.ngaPanel.Controls.Add(this.tbTimout);
        this.ngaPanel.Controls.Add(this.cbNoResponse);
        this.ngaPanel.Controls.Add(this.label47);
        this.ngaPanel.Controls.Add(this.tbCommand);
        this.ngaPanel.Location = new System.Drawing.Point(13, 14);
        this.ngaPanel.Name = "ngaPanel";
        this.ngaPanel.Size = new System.Drawing.Size(283, 193);
        this.ngaPanel.TabIndex = 1;
        this.ngaPanel.Visible = false;
        // 
        // rbITP
        // 
        this.rbITP.AutoSize = true;
        this.rbITP.Location = new System.Drawing.Point(159, 13);
        this.rbITP.Name = "rbITP";
        this.rbITP.Size = new System.Drawing.Size(71, 17);
        this.rbITP.TabIndex = 36;
        this.rbITP.Text = "Wrap ITP";
        this.rbITP.UseVisualStyleBackColor = true;
        // 
        // rbNGA
        // 
        this.rbNGA.AutoSize = true;
        this.rbNGA.Location = new System.Drawing.Point(72, 15);
        this.rbNGA.Name = "rbNGA";
        this.rbNGA.Size = new System.Drawing.Size(77, 17);
        this.rbNGA.TabIndex = 35;
        this.rbNGA.Text = "Wrap NGA";
        this.rbNGA.UseVisualStyleBackColor = true;
        // 
        // rbRaw
        // 
        this.rbRaw.AutoSize = true;
        this.rbRaw.Checked = true;
        this.rbRaw.Location = new System.Drawing.Point(16, 15);
        this.rbRaw.Name = "rbRaw";
        this.rbRaw.Size = new System.Drawing.Size(47, 17);
        this.rbRaw.TabIndex = 34;
        this.rbRaw.TabStop = true;
        this.rbRaw.Text = "Raw";
        this.rbRaw.UseVisualStyleBackColor = true;
        // 
        // tbTimout
        // 
        this.tbTimout.Location = new System.Drawing.Point(84, 111);
        this.tbTimout.Name = "tbTimout";
        this.tbTimout.Size = new System.Drawing.Size(61, 20);
        this.tbTimout.TabIndex = 33;
        this.tbTimout.Text = "3000";
        // 
        // cbNoResponse
        // 
        this.cbNoResponse.AutoSize = true;
        this.cbNoResponse.Location = new System.Drawing.Point(16, 141);
        this.cbNoResponse.Name = "cbNoResponse";
        this.cbNoResponse.Size = new System.Drawing.Size(145, 17);
        this.cbNoResponse.TabIndex = 32;
        this.cbNoResponse.Text = "Don\'t Wait For Response";
        this.cbNoResponse.UseVisualStyleBackColor = true;
        // 
        // label47
        // 
        this.label47.AutoSize = true;
        this.label47.Location = new System.Drawing.Point(11, 115);
        this.label47.Name = "label47";
        this.label47.Size = new System.Drawing.Size(67, 13);
        this.label47.TabIndex = 31;
        this.label47.Text = "Timeout (ms)";
        // 
        // panelCAPK
        // 
        this.panelCAPK.Controls.Add(this.button4);
        this.panelCAPK.Controls.Add(this.label13);
        this.panelCAPK.Controls.Add(this.tbCAPKData);
        this.panelCAPK.Location = new System.Drawing.Point(11, 5);
        this.panelCAPK.Name = "panelCAPK";
        this.panelCAPK.Size = new System.Drawing.Size(285, 208);
        this.panelCAPK.TabIndex = 14;
        this.panelCAPK.Visible = false;
        // 
        // button4
        // 
        this.button4.Location = new System.Drawing.Point(189, 181);
        this.button4.Name = "button4";
        this.button4.Size = new System.Drawing.Size(75, 23);
        this.button4.TabIndex = 62;
        this.button4.Text = "Form";
        this.button4.UseVisualStyleBackColor = true;
        this.button4.Click += new System.EventHandler(this.button4_Click);
        // 
        // label13
        // 
        this.label13.AutoSize = true;
        this.label13.Location = new System.Drawing.Point(28, 13);
        this.label13.Name = "label13";
        this.label13.Size = new System.Drawing.Size(36, 13);
        this.label13.TabIndex = 51;
        this.label13.Text = "DATA";
        // 
        // panelCRL
        // 
        this.panelCRL.Controls.Add(this.label15);
        this.panelCRL.Controls.Add(this.tbCRLList);
        this.panelCRL.Location = new System.Drawing.Point(13, 5);
        this.panelCRL.Name = "panelCRL";
        this.panelCRL.Size = new System.Drawing.Size(285, 208);
        this.panelCRL.TabIndex = 15;
        this.panelCRL.Visible = false;
        // 
        // label15
        // 
        this.label15.AutoSize = true;
        this.label15.Location = new System.Drawing.Point(29, 46);
        this.label15.Name = "label15";
        this.label15.Size = new System.Drawing.Size(36, 13);
        this.label15.TabIndex = 51;
        this.label15.Text = "DATA";
        // 
        // panelAID
        // 
        this.panelAID.Controls.Add(this.label5);
        this.panelAID.Controls.Add(this.aidLabel);
        this.panelAID.Controls.Add(this.tbAid);
        this.panelAID.Controls.Add(this.tbAidData);
        this.panelAID.Location = new System.Drawing.Point(12, 7);
        this.panelAID.Name = "panelAID";
        this.panelAID.Size = new System.Drawing.Size(285, 208);
        this.panelAID.TabIndex = 12;
        this.panelAID.Visible = false;
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(32, 51);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(27, 13);
        this.label5.TabIndex = 51;
        this.label5.Text = "TLV";
        // 
        // aidLabel
        // 
        this.aidLabel.AutoSize = true;
        this.aidLabel.Location = new System.Drawing.Point(34, 22);
        this.aidLabel.Name = "aidLabel";
        this.aidLabel.Size = new System.Drawing.Size(25, 13);
        this.aidLabel.TabIndex = 50;
        this.aidLabel.Text = "AID";
        // 
        // panelTerm
        // 
        this.panelTerm.Controls.Add(this.comboBoxTermConfig);
        this.panelTerm.Controls.Add(this.label11);
        this.panelTerm.Controls.Add(this.configlabel);
        this.panelTerm.Controls.Add(this.tbTerm);
        this.panelTerm.Location = new System.Drawing.Point(11, 6);
        this.panelTerm.Name = "panelTerm";
        this.panelTerm.Size = new System.Drawing.Size(285, 208);
        this.panelTerm.TabIndex = 13;
        this.panelTerm.Visible = false;
        // 
        // label11
        // 
        this.label11.AutoSize = true;
        this.label11.Location = new System.Drawing.Point(32, 51);
        this.label11.Name = "label11";
        this.label11.Size = new System.Drawing.Size(27, 13);
        this.label11.TabIndex = 51;
        this.label11.Text = "TLV";
        // 
        // configlabel
        // 
        this.configlabel.AutoSize = true;
        this.configlabel.Location = new System.Drawing.Point(34, 22);
        this.configlabel.Name = "configlabel";
        this.configlabel.Size = new System.Drawing.Size(47, 13);
        this.configlabel.TabIndex = 50;
        this.configlabel.Text = "CONFIG";
        // 
        // panelTrans
        // 
        this.panelTrans.Controls.Add(this.cbAllowFallback);
        this.panelTrans.Controls.Add(this.label38);
        this.panelTrans.Controls.Add(this.responseCode8A);
        this.panelTrans.Controls.Add(this.cbForceOnline);
        this.panelTrans.Controls.Add(this.cbAutoComplete);
        this.panelTrans.Controls.Add(this.label19);
        this.panelTrans.Controls.Add(this.tbComplete);
        this.panelTrans.Controls.Add(this.label18);
        this.panelTrans.Controls.Add(this.tbAuthenticate);
        this.panelTrans.Controls.Add(this.label17);
        this.panelTrans.Controls.Add(this.tbAdditionalTags);
        this.panelTrans.Controls.Add(this.label3);
        this.panelTrans.Controls.Add(this.cbNoHost);
        this.panelTrans.Controls.Add(this.tbAmount);
        this.panelTrans.Controls.Add(this.cbAutoAuthenticate);
        this.panelTrans.Location = new System.Drawing.Point(18, 7);
        this.panelTrans.Name = "panelTrans";
        this.panelTrans.Size = new System.Drawing.Size(275, 206);
        this.panelTrans.TabIndex = 11;
        this.panelTrans.Visible = false;
        // 
        // cbAllowFallback
        // 
        this.cbAllowFallback.AutoSize = true;
        this.cbAllowFallback.Checked = true;
        this.cbAllowFallback.CheckState = System.Windows.Forms.CheckState.Checked;
        this.cbAllowFallback.Location = new System.Drawing.Point(158, 60);
        this.cbAllowFallback.Name = "cbAllowFallback";
        this.cbAllowFallback.Size = new System.Drawing.Size(94, 17);
        this.cbAllowFallback.TabIndex = 93;
        this.cbAllowFallback.Text = "Allow Fallback";
        this.cbAllowFallback.UseVisualStyleBackColor = true;
        this.cbAllowFallback.CheckedChanged += new System.EventHandler(this.cbAllowFallback_CheckedChanged);
        // 
        // label38
        // 
        this.label38.AutoSize = true;
        this.label38.Location = new System.Drawing.Point(10, 33);
        this.label38.Name = "label38";
        this.label38.Size = new System.Drawing.Size(20, 13);
        this.label38.TabIndex = 92;
        this.label38.Text = "8A";
        // 
        // responseCode8A
        // 
        this.responseCode8A.Location = new System.Drawing.Point(59, 30);
        this.responseCode8A.Name = "responseCode8A";
        this.responseCode8A.Size = new System.Drawing.Size(45, 20);
        this.responseCode8A.TabIndex = 91;
        this.responseCode8A.Text = "3030";
        // 
        // cbForceOnline
        // 
        this.cbForceOnline.AutoSize = true;
        this.cbForceOnline.Location = new System.Drawing.Point(158, 42);
        this.cbForceOnline.Name = "cbForceOnline";
        this.cbForceOnline.Size = new System.Drawing.Size(86, 17);
        this.cbForceOnline.TabIndex = 90;
        this.cbForceOnline.Text = "Force Online";
        this.cbForceOnline.UseVisualStyleBackColor = true;
        this.cbForceOnline.CheckedChanged += new System.EventHandler(this.cbForceOnline_CheckedChanged);
        // 
        // cbAutoComplete
        // 
        this.cbAutoComplete.AutoSize = true;
        this.cbAutoComplete.Checked = true;
        this.cbAutoComplete.CheckState = System.Windows.Forms.CheckState.Checked;
        this.cbAutoComplete.Location = new System.Drawing.Point(158, 25);
        this.cbAutoComplete.Name = "cbAutoComplete";
        this.cbAutoComplete.Size = new System.Drawing.Size(95, 17);
        this.cbAutoComplete.TabIndex = 86;
        this.cbAutoComplete.Text = "Auto Complete";
        this.cbAutoComplete.UseVisualStyleBackColor = true;
        this.cbAutoComplete.CheckedChanged += new System.EventHandler(this.cbAutoComplete_CheckedChanged);
        // 
        // label19
        // 
        this.label19.AutoSize = true;
        this.label19.Location = new System.Drawing.Point(13, 154);
        this.label19.Name = "label19";
        this.label19.Size = new System.Drawing.Size(153, 13);
        this.label19.TabIndex = 85;
        this.label19.Text = "Complete EMV Additional Tags";
        // 
        // tbComplete
        // 
        this.tbComplete.Location = new System.Drawing.Point(13, 168);
        this.tbComplete.Multiline = true;
        this.tbComplete.Name = "tbComplete";
        this.tbComplete.Size = new System.Drawing.Size(178, 35);
        this.tbComplete.TabIndex = 84;
        // 
        // label18
        // 
        this.label18.AutoSize = true;
        this.label18.Location = new System.Drawing.Point(14, 113);
        this.label18.Name = "label18";
        this.label18.Size = new System.Drawing.Size(169, 13);
        this.label18.TabIndex = 83;
        this.label18.Text = "Authenticate EMV Additional Tags";
        // 
        // tbAuthenticate
        // 
        this.tbAuthenticate.Location = new System.Drawing.Point(14, 129);
        this.tbAuthenticate.Multiline = true;
        this.tbAuthenticate.Name = "tbAuthenticate";
        this.tbAuthenticate.Size = new System.Drawing.Size(194, 21);
        this.tbAuthenticate.TabIndex = 82;
        this.tbAuthenticate.TextChanged += new System.EventHandler(this.tbAuthenticate_TextChanged);
        // 
        // label17
        // 
        this.label17.AutoSize = true;
        this.label17.Location = new System.Drawing.Point(15, 65);
        this.label17.Name = "label17";
        this.label17.Size = new System.Drawing.Size(131, 13);
        this.label17.TabIndex = 81;
        this.label17.Text = "Start EMV Additional Tags";
        // 
        // tbAdditionalTags
        // 
        this.tbAdditionalTags.Location = new System.Drawing.Point(15, 81);
        this.tbAdditionalTags.Multiline = true;
        this.tbAdditionalTags.Name = "tbAdditionalTags";
        this.tbAdditionalTags.Size = new System.Drawing.Size(243, 29);
        this.tbAdditionalTags.TabIndex = 80;
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(10, 11);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(43, 13);
        this.label3.TabIndex = 79;
        this.label3.Text = "Amount";
        // 
        // panelWifiConfig
        // 
        this.panelWifiConfig.Controls.Add(this.PasswordText);
        this.panelWifiConfig.Controls.Add(this.PasswordLabel);
        this.panelWifiConfig.Controls.Add(this.SSIDText);
        this.panelWifiConfig.Controls.Add(this.SSIDLabel);
        this.panelWifiConfig.Controls.Add(this.WifiWorkModeText);
        this.panelWifiConfig.Controls.Add(this.WifiWorkModeLabel);
        this.panelWifiConfig.Controls.Add(this.GatewayText);
        this.panelWifiConfig.Controls.Add(this.GatewayLabel);
        this.panelWifiConfig.Controls.Add(this.SubnetText);
        this.panelWifiConfig.Controls.Add(this.SubneLabel);
        this.panelWifiConfig.Controls.Add(this.IPAddressText);
        this.panelWifiConfig.Controls.Add(this.IPAddressLabel);
        this.panelWifiConfig.Location = new System.Drawing.Point(14, 13);
        this.panelWifiConfig.Name = "panelWifiConfig";
        this.panelWifiConfig.Size = new System.Drawing.Size(283, 193);
        this.panelWifiConfig.TabIndex = 42;
        this.panelWifiConfig.Visible = false;
        // 
        // PasswordText
        // 
        this.PasswordText.Location = new System.Drawing.Point(100, 70);
        this.PasswordText.Name = "PasswordText";
        this.PasswordText.Size = new System.Drawing.Size(165, 20);
        this.PasswordText.TabIndex = 45;
        // 
        // PasswordLabel
        // 
        this.PasswordLabel.AutoSize = true;
        this.PasswordLabel.Location = new System.Drawing.Point(8, 74);
        this.PasswordLabel.Name = "PasswordLabel";
        this.PasswordLabel.Size = new System.Drawing.Size(53, 13);
        this.PasswordLabel.TabIndex = 44;
        this.PasswordLabel.Text = "Password";
        // 
        // SSIDText
        // 
        this.SSIDText.Location = new System.Drawing.Point(100, 40);
        this.SSIDText.Name = "SSIDText";
        this.SSIDText.Size = new System.Drawing.Size(165, 20);
        this.SSIDText.TabIndex = 43;
        // 
        // SSIDLabel
        // 
        this.SSIDLabel.AutoSize = true;
        this.SSIDLabel.Location = new System.Drawing.Point(8, 44);
        this.SSIDLabel.Name = "SSIDLabel";
        this.SSIDLabel.Size = new System.Drawing.Size(32, 13);
        this.SSIDLabel.TabIndex = 42;
        this.SSIDLabel.Text = "SSID";
        // 
        // WifiWorkModeText
        // 
        this.WifiWorkModeText.Location = new System.Drawing.Point(100, 10);
        this.WifiWorkModeText.Name = "WifiWorkModeText";
        this.WifiWorkModeText.Size = new System.Drawing.Size(165, 20);
        this.WifiWorkModeText.TabIndex = 41;
        // 
        // WifiWorkModeLabel
        // 
        this.WifiWorkModeLabel.AutoSize = true;
        this.WifiWorkModeLabel.Location = new System.Drawing.Point(8, 14);
        this.WifiWorkModeLabel.Name = "WifiWorkModeLabel";
        this.WifiWorkModeLabel.Size = new System.Drawing.Size(87, 13);
        this.WifiWorkModeLabel.TabIndex = 40;
        this.WifiWorkModeLabel.Text = "WiFi Work Mode";
        // 
        // GatewayText
        // 
        this.GatewayText.Location = new System.Drawing.Point(100, 160);
        this.GatewayText.Name = "GatewayText";
        this.GatewayText.Size = new System.Drawing.Size(165, 20);
        this.GatewayText.TabIndex = 39;
        // 
        // GatewayLabel
        // 
        this.GatewayLabel.AutoSize = true;
        this.GatewayLabel.Location = new System.Drawing.Point(8, 164);
        this.GatewayLabel.Name = "GatewayLabel";
        this.GatewayLabel.Size = new System.Drawing.Size(49, 13);
        this.GatewayLabel.TabIndex = 38;
        this.GatewayLabel.Text = "Gateway";
        // 
        // SubnetText
        // 
        this.SubnetText.Location = new System.Drawing.Point(100, 130);
        this.SubnetText.Name = "SubnetText";
        this.SubnetText.Size = new System.Drawing.Size(165, 20);
        this.SubnetText.TabIndex = 37;
        // 
        // SubneLabel
        // 
        this.SubneLabel.AutoSize = true;
        this.SubneLabel.Location = new System.Drawing.Point(8, 134);
        this.SubneLabel.Name = "SubneLabel";
        this.SubneLabel.Size = new System.Drawing.Size(41, 13);
        this.SubneLabel.TabIndex = 36;
        this.SubneLabel.Text = "Subnet";
        // 
        // IPAddressText
        // 
        this.IPAddressText.Location = new System.Drawing.Point(100, 100);
        this.IPAddressText.Name = "IPAddressText";
        this.IPAddressText.Size = new System.Drawing.Size(165, 20);
        this.IPAddressText.TabIndex = 33;
        // 
        // IPAddressLabel
        // 
        this.IPAddressLabel.AutoSize = true;
        this.IPAddressLabel.Location = new System.Drawing.Point(8, 104);
        this.IPAddressLabel.Name = "IPAddressLabel";
        this.IPAddressLabel.Size = new System.Drawing.Size(45, 13);
        this.IPAddressLabel.TabIndex = 31;
        this.IPAddressLabel.Text = "Address";
        // 
        // panelPINEntry
        // 
        this.panelPINEntry.Controls.Add(this.cbMaskInput);
        this.panelPINEntry.Controls.Add(this.label20);
        this.panelPINEntry.Controls.Add(this.tbMaxLength);
        this.panelPINEntry.Controls.Add(this.label25);
        this.panelPINEntry.Controls.Add(this.tbMinLength);
        this.panelPINEntry.Controls.Add(this.label24);
        this.panelPINEntry.Controls.Add(this.tbLanguageID);
        this.panelPINEntry.Controls.Add(this.text1);
        this.panelPINEntry.Controls.Add(this.tbMessageID);
        this.panelPINEntry.Location = new System.Drawing.Point(34, 28);
        this.panelPINEntry.Name = "panelPINEntry";
        this.panelPINEntry.Size = new System.Drawing.Size(275, 195);
        this.panelPINEntry.TabIndex = 34;
        this.panelPINEntry.Visible = false;
        // 
        // cbMaskInput
        // 
        this.cbMaskInput.AutoSize = true;
        this.cbMaskInput.Location = new System.Drawing.Point(161, 160);
        this.cbMaskInput.Name = "cbMaskInput";
        this.cbMaskInput.Size = new System.Drawing.Size(79, 17);
        this.cbMaskInput.TabIndex = 88;
        this.cbMaskInput.Text = "Mask Input";
        this.cbMaskInput.UseVisualStyleBackColor = true;
        // 
        // label20
        // 
        this.label20.AutoSize = true;
        this.label20.Location = new System.Drawing.Point(18, 105);
        this.label20.Name = "label20";
        this.label20.Size = new System.Drawing.Size(87, 13);
        this.label20.TabIndex = 87;
        this.label20.Text = "Maximum Length";
        // 
        // tbMaxLength
        // 
        this.tbMaxLength.Location = new System.Drawing.Point(121, 101);
        this.tbMaxLength.Multiline = true;
        this.tbMaxLength.Name = "tbMaxLength";
        this.tbMaxLength.Size = new System.Drawing.Size(89, 18);
        this.tbMaxLength.TabIndex = 86;
        this.tbMaxLength.Text = "12";
        // 
        // label25
        // 
        this.label25.AutoSize = true;
        this.label25.Location = new System.Drawing.Point(19, 76);
        this.label25.Name = "label25";
        this.label25.Size = new System.Drawing.Size(84, 13);
        this.label25.TabIndex = 85;
        this.label25.Text = "Minimum Length";
        // 
        // tbMinLength
        // 
        this.tbMinLength.Location = new System.Drawing.Point(122, 72);
        this.tbMinLength.Multiline = true;
        this.tbMinLength.Name = "tbMinLength";
        this.tbMinLength.Size = new System.Drawing.Size(89, 18);
        this.tbMinLength.TabIndex = 84;
        this.tbMinLength.Text = "1";
        // 
        // label24
        // 
        this.label24.AutoSize = true;
        this.label24.Location = new System.Drawing.Point(19, 45);
        this.label24.Name = "label24";
        this.label24.Size = new System.Drawing.Size(69, 13);
        this.label24.TabIndex = 83;
        this.label24.Text = "Language ID";
        // 
        // tbLanguageID
        // 
        this.tbLanguageID.Location = new System.Drawing.Point(122, 41);
        this.tbLanguageID.Multiline = true;
        this.tbLanguageID.Name = "tbLanguageID";
        this.tbLanguageID.Size = new System.Drawing.Size(89, 18);
        this.tbLanguageID.TabIndex = 82;
        this.tbLanguageID.Text = "0";
        // 
        // text1
        // 
        this.text1.AutoSize = true;
        this.text1.Location = new System.Drawing.Point(20, 16);
        this.text1.Name = "text1";
        this.text1.Size = new System.Drawing.Size(64, 13);
        this.text1.TabIndex = 81;
        this.text1.Text = "Message ID";
        // 
        // tbMessageID
        // 
        this.tbMessageID.Location = new System.Drawing.Point(123, 12);
        this.tbMessageID.Multiline = true;
        this.tbMessageID.Name = "tbMessageID";
        this.tbMessageID.Size = new System.Drawing.Size(89, 18);
        this.tbMessageID.TabIndex = 80;
        this.tbMessageID.Text = "1";
        // 
        // panelLCD
        // 
        this.panelLCD.Controls.Add(this.label30);
        this.panelLCD.Controls.Add(this.tbLCDMessage);
        this.panelLCD.Controls.Add(this.label28);
        this.panelLCD.Controls.Add(this.tbLCDPrompt);
        this.panelLCD.Controls.Add(this.label29);
        this.panelLCD.Controls.Add(this.tblcdLine);
        this.panelLCD.Location = new System.Drawing.Point(18, 12);
        this.panelLCD.Name = "panelLCD";
        this.panelLCD.Size = new System.Drawing.Size(275, 195);
        this.panelLCD.TabIndex = 27;
        this.panelLCD.Visible = false;
        this.panelLCD.Paint += new System.Windows.Forms.PaintEventHandler(this.panelLCD_Paint);
        // 
        // label30
        // 
        this.label30.AutoSize = true;
        this.label30.Location = new System.Drawing.Point(22, 87);
        this.label30.Name = "label30";
        this.label30.Size = new System.Drawing.Size(94, 13);
        this.label30.TabIndex = 85;
        this.label30.Text = "Prompt / Message";
        // 
        // tbLCDMessage
        // 
        this.tbLCDMessage.Location = new System.Drawing.Point(23, 103);
        this.tbLCDMessage.Multiline = true;
        this.tbLCDMessage.Name = "tbLCDMessage";
        this.tbLCDMessage.Size = new System.Drawing.Size(220, 52);
        this.tbLCDMessage.TabIndex = 84;
        this.tbLCDMessage.Text = "SmartPIN L100 Ready";
        // 
        // label28
        // 
        this.label28.AutoSize = true;
        this.label28.Location = new System.Drawing.Point(19, 45);
        this.label28.Name = "label28";
        this.label28.Size = new System.Drawing.Size(80, 13);
        this.label28.TabIndex = 83;
        this.label28.Text = "Prompt Number";
        // 
        // tbLCDPrompt
        // 
        this.tbLCDPrompt.Location = new System.Drawing.Point(122, 41);
        this.tbLCDPrompt.Multiline = true;
        this.tbLCDPrompt.Name = "tbLCDPrompt";
        this.tbLCDPrompt.Size = new System.Drawing.Size(89, 18);
        this.tbLCDPrompt.TabIndex = 82;
        // 
        // label29
        // 
        this.label29.AutoSize = true;
        this.label29.Location = new System.Drawing.Point(20, 16);
        this.label29.Name = "label29";
        this.label29.Size = new System.Drawing.Size(67, 13);
        this.label29.TabIndex = 81;
        this.label29.Text = "Line Number";
        // 
        // tblcdLine
        // 
        this.tblcdLine.Location = new System.Drawing.Point(123, 12);
        this.tblcdLine.Multiline = true;
        this.tblcdLine.Name = "tblcdLine";
        this.tblcdLine.Size = new System.Drawing.Size(89, 18);
        this.tblcdLine.TabIndex = 80;
        this.tblcdLine.Text = "1";
        // 
        // panelBeep
        // 
        this.panelBeep.Controls.Add(this.label31);
        this.panelBeep.Controls.Add(this.tbDuration);
        this.panelBeep.Controls.Add(this.label32);
        this.panelBeep.Controls.Add(this.tbFrequency);
        this.panelBeep.Location = new System.Drawing.Point(26, 20);
        this.panelBeep.Name = "panelBeep";
        this.panelBeep.Size = new System.Drawing.Size(275, 195);
        this.panelBeep.TabIndex = 33;
        this.panelBeep.Visible = false;
        // 
        // label31
        // 
        this.label31.AutoSize = true;
        this.label31.Location = new System.Drawing.Point(19, 45);
        this.label31.Name = "label31";
        this.label31.Size = new System.Drawing.Size(47, 13);
        this.label31.TabIndex = 83;
        this.label31.Text = "Duration";
        // 
        // tbDuration
        // 
        this.tbDuration.Location = new System.Drawing.Point(122, 41);
        this.tbDuration.Multiline = true;
        this.tbDuration.Name = "tbDuration";
        this.tbDuration.Size = new System.Drawing.Size(89, 18);
        this.tbDuration.TabIndex = 82;
        this.tbDuration.Text = "200";
        // 
        // label32
        // 
        this.label32.AutoSize = true;
        this.label32.Location = new System.Drawing.Point(20, 16);
        this.label32.Name = "label32";
        this.label32.Size = new System.Drawing.Size(57, 13);
        this.label32.TabIndex = 81;
        this.label32.Text = "Frequency";
        // 
        // tbFrequency
        // 
        this.tbFrequency.Location = new System.Drawing.Point(123, 12);
        this.tbFrequency.Multiline = true;
        this.tbFrequency.Name = "tbFrequency";
        this.tbFrequency.Size = new System.Drawing.Size(89, 18);
        this.tbFrequency.TabIndex = 80;
        this.tbFrequency.Text = "2000";
        // 
        // panelBaud
        // 
        this.panelBaud.Controls.Add(this.label33);
        this.panelBaud.Controls.Add(this.cbsetBaud);
        this.panelBaud.Location = new System.Drawing.Point(12, 11);
        this.panelBaud.Name = "panelBaud";
        this.panelBaud.Size = new System.Drawing.Size(275, 195);
        this.panelBaud.TabIndex = 32;
        this.panelBaud.Visible = false;
        // 
        // label33
        // 
        this.label33.AutoSize = true;
        this.label33.Location = new System.Drawing.Point(85, 43);
        this.label33.Name = "label33";
        this.label33.Size = new System.Drawing.Size(32, 13);
        this.label33.TabIndex = 85;
        this.label33.Text = "Baud";
        // 
        // cbsetBaud
        // 
        this.cbsetBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cbsetBaud.FormattingEnabled = true;
        this.cbsetBaud.Items.AddRange(new object[] {
            "   ",
            "2400",
            "4800",
            "9600",
            "",
            "19200",
            "38400",
            "",
            "115200"});
        this.cbsetBaud.Location = new System.Drawing.Point(88, 60);
        this.cbsetBaud.Name = "cbsetBaud";
        this.cbsetBaud.Size = new System.Drawing.Size(60, 21);
        this.cbsetBaud.TabIndex = 84;
        // 
        // panelSleepMode
        // 
        this.panelSleepMode.Controls.Add(this.label26);
        this.panelSleepMode.Controls.Add(this.tbSleepMode);
        this.panelSleepMode.Location = new System.Drawing.Point(10, 3);
        this.panelSleepMode.Name = "panelSleepMode";
        this.panelSleepMode.Size = new System.Drawing.Size(275, 195);
        this.panelSleepMode.TabIndex = 31;
        this.panelSleepMode.Visible = false;
        // 
        // label26
        // 
        this.label26.AutoSize = true;
        this.label26.Location = new System.Drawing.Point(15, 41);
        this.label26.Name = "label26";
        this.label26.Size = new System.Drawing.Size(90, 13);
        this.label26.TabIndex = 81;
        this.label26.Text = "Time (in seconds)";
        // 
        // tbSleepMode
        // 
        this.tbSleepMode.Location = new System.Drawing.Point(118, 37);
        this.tbSleepMode.Multiline = true;
        this.tbSleepMode.Name = "tbSleepMode";
        this.tbSleepMode.Size = new System.Drawing.Size(89, 18);
        this.tbSleepMode.TabIndex = 80;
        // 
        // panelCTLS
        // 
        this.panelCTLS.Controls.Add(this.cbAutoCompleteCtls);
        this.panelCTLS.Controls.Add(this.label52);
        this.panelCTLS.Controls.Add(this.ctlsTags);
        this.panelCTLS.Controls.Add(this.label53);
        this.panelCTLS.Controls.Add(this.ctlsAmt);
        this.panelCTLS.Location = new System.Drawing.Point(32, 6);
        this.panelCTLS.Name = "panelCTLS";
        this.panelCTLS.Size = new System.Drawing.Size(275, 206);
        this.panelCTLS.TabIndex = 26;
        this.panelCTLS.Visible = false;
        // 
        // cbAutoCompleteCtls
        // 
        this.cbAutoCompleteCtls.AutoSize = true;
        this.cbAutoCompleteCtls.Checked = true;
        this.cbAutoCompleteCtls.CheckState = System.Windows.Forms.CheckState.Checked;
        this.cbAutoCompleteCtls.Location = new System.Drawing.Point(159, 33);
        this.cbAutoCompleteCtls.Margin = new System.Windows.Forms.Padding(2);
        this.cbAutoCompleteCtls.Name = "cbAutoCompleteCtls";
        this.cbAutoCompleteCtls.Size = new System.Drawing.Size(95, 17);
        this.cbAutoCompleteCtls.TabIndex = 82;
        this.cbAutoCompleteCtls.Text = "Auto Complete";
        this.cbAutoCompleteCtls.UseVisualStyleBackColor = true;
        this.cbAutoCompleteCtls.CheckedChanged += new System.EventHandler(this.cbAutoCompleteCtls_CheckedChanged);
        // 
        // label52
        // 
        this.label52.AutoSize = true;
        this.label52.Location = new System.Drawing.Point(15, 65);
        this.label52.Name = "label52";
        this.label52.Size = new System.Drawing.Size(80, 13);
        this.label52.TabIndex = 81;
        this.label52.Text = "Additional Tags";
        // 
        // ctlsTags
        // 
        this.ctlsTags.Location = new System.Drawing.Point(15, 81);
        this.ctlsTags.Multiline = true;
        this.ctlsTags.Name = "ctlsTags";
        this.ctlsTags.Size = new System.Drawing.Size(243, 58);
        this.ctlsTags.TabIndex = 80;
        // 
        // label53
        // 
        this.label53.AutoSize = true;
        this.label53.Location = new System.Drawing.Point(17, 36);
        this.label53.Name = "label53";
        this.label53.Size = new System.Drawing.Size(43, 13);
        this.label53.TabIndex = 79;
        this.label53.Text = "Amount";
        // 
        // ctlsAmt
        // 
        this.ctlsAmt.Location = new System.Drawing.Point(66, 33);
        this.ctlsAmt.Name = "ctlsAmt";
        this.ctlsAmt.Size = new System.Drawing.Size(45, 20);
        this.ctlsAmt.TabIndex = 36;
        this.ctlsAmt.Text = "1.00";
        // 
        // openFW
        // 
        this.openFW.Filter = "Signed Files|*.s|Signed Binary Files|*.bin.sig|IDG Text Files|*.txt";
        // 
        // label35
        // 
        this.label35.AutoSize = true;
        this.label35.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label35.Location = new System.Drawing.Point(329, 226);
        this.label35.Name = "label35";
        this.label35.Size = new System.Drawing.Size(44, 20);
        this.label35.TabIndex = 78;
        this.label35.Text = "Log:";
        // 
        // label36
        // 
        this.label36.AutoSize = true;
        this.label36.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label36.Location = new System.Drawing.Point(645, 339);
        this.label36.Name = "label36";
        this.label36.Size = new System.Drawing.Size(75, 20);
        this.label36.TabIndex = 79;
        this.label36.Text = "Results:";
        // 
        // TransferFileDialog
        // 
        this.TransferFileDialog.Filter = "All Files|*.*";
        this.TransferFileDialog.Title = "Please select file to transfer";
        // 
        // openFileDialog1
        // 
        this.openFileDialog1.DefaultExt = "capk";
        this.openFileDialog1.Filter = "CAPK files|*.capk";
        this.openFileDialog1.Multiselect = true;
        // 
        // btnPINPadBack
        // 
        this.btnPINPadBack.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPadBack.BackgroundImage")));
        this.btnPINPadBack.Font = new System.Drawing.Font("Times New Roman", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPadBack.Location = new System.Drawing.Point(877, 294);
        this.btnPINPadBack.Name = "btnPINPadBack";
        this.btnPINPadBack.Size = new System.Drawing.Size(69, 42);
        this.btnPINPadBack.TabIndex = 75;
        this.btnPINPadBack.Text = "Back";
        this.btnPINPadBack.UseVisualStyleBackColor = true;
        this.btnPINPadBack.Click += new System.EventHandler(this.btnPINPadBack_Click);
        // 
        // btnPINPadEnter
        // 
        this.btnPINPadEnter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPadEnter.BackgroundImage")));
        this.btnPINPadEnter.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPadEnter.ForeColor = System.Drawing.Color.Green;
        this.btnPINPadEnter.Location = new System.Drawing.Point(802, 294);
        this.btnPINPadEnter.Name = "btnPINPadEnter";
        this.btnPINPadEnter.Size = new System.Drawing.Size(69, 42);
        this.btnPINPadEnter.TabIndex = 74;
        this.btnPINPadEnter.Text = "Enter";
        this.btnPINPadEnter.UseVisualStyleBackColor = true;
        this.btnPINPadEnter.Click += new System.EventHandler(this.btnPINPadEnter_Click);
        // 
        // btnPINPad0
        // 
        this.btnPINPad0.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad0.BackgroundImage")));
        this.btnPINPad0.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad0.Location = new System.Drawing.Point(728, 294);
        this.btnPINPad0.Name = "btnPINPad0";
        this.btnPINPad0.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad0.TabIndex = 73;
        this.btnPINPad0.Text = "0";
        this.btnPINPad0.UseVisualStyleBackColor = true;
        this.btnPINPad0.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPadCancel
        // 
        this.btnPINPadCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPadCancel.BackgroundImage")));
        this.btnPINPadCancel.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPadCancel.ForeColor = System.Drawing.Color.Brown;
        this.btnPINPadCancel.Location = new System.Drawing.Point(654, 294);
        this.btnPINPadCancel.Name = "btnPINPadCancel";
        this.btnPINPadCancel.Size = new System.Drawing.Size(69, 42);
        this.btnPINPadCancel.TabIndex = 72;
        this.btnPINPadCancel.Text = "Cancel";
        this.btnPINPadCancel.UseVisualStyleBackColor = true;
        this.btnPINPadCancel.Click += new System.EventHandler(this.btnPINPadCancel_Click);
        // 
        // btnPINPadQ
        // 
        this.btnPINPadQ.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPadQ.BackgroundImage")));
        this.btnPINPadQ.Font = new System.Drawing.Font("Times New Roman", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPadQ.Location = new System.Drawing.Point(877, 246);
        this.btnPINPadQ.Name = "btnPINPadQ";
        this.btnPINPadQ.Size = new System.Drawing.Size(69, 42);
        this.btnPINPadQ.TabIndex = 71;
        this.btnPINPadQ.Text = "?";
        this.btnPINPadQ.UseVisualStyleBackColor = true;
        // 
        // btnPINPad3
        // 
        this.btnPINPad3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad3.BackgroundImage")));
        this.btnPINPad3.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad3.Location = new System.Drawing.Point(802, 246);
        this.btnPINPad3.Name = "btnPINPad3";
        this.btnPINPad3.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad3.TabIndex = 70;
        this.btnPINPad3.Text = "3";
        this.btnPINPad3.UseVisualStyleBackColor = true;
        this.btnPINPad3.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPad2
        // 
        this.btnPINPad2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad2.BackgroundImage")));
        this.btnPINPad2.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad2.Location = new System.Drawing.Point(728, 246);
        this.btnPINPad2.Name = "btnPINPad2";
        this.btnPINPad2.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad2.TabIndex = 76;
        this.btnPINPad2.Text = "2";
        this.btnPINPad2.UseVisualStyleBackColor = true;
        this.btnPINPad2.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPad7
        // 
        this.btnPINPad7.BackColor = System.Drawing.Color.Gainsboro;
        this.btnPINPad7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad7.BackgroundImage")));
        this.btnPINPad7.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad7.Location = new System.Drawing.Point(654, 152);
        this.btnPINPad7.Name = "btnPINPad7";
        this.btnPINPad7.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad7.TabIndex = 77;
        this.btnPINPad7.Text = "7";
        this.btnPINPad7.UseVisualStyleBackColor = false;
        this.btnPINPad7.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPad1
        // 
        this.btnPINPad1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad1.BackgroundImage")));
        this.btnPINPad1.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad1.Location = new System.Drawing.Point(654, 246);
        this.btnPINPad1.Name = "btnPINPad1";
        this.btnPINPad1.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad1.TabIndex = 69;
        this.btnPINPad1.Text = "1";
        this.btnPINPad1.UseVisualStyleBackColor = true;
        this.btnPINPad1.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPad8
        // 
        this.btnPINPad8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad8.BackgroundImage")));
        this.btnPINPad8.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad8.Location = new System.Drawing.Point(728, 152);
        this.btnPINPad8.Name = "btnPINPad8";
        this.btnPINPad8.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad8.TabIndex = 68;
        this.btnPINPad8.Text = "8";
        this.btnPINPad8.UseVisualStyleBackColor = true;
        this.btnPINPad8.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPadF2
        // 
        this.btnPINPadF2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPadF2.BackgroundImage")));
        this.btnPINPadF2.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPadF2.Location = new System.Drawing.Point(877, 199);
        this.btnPINPadF2.Name = "btnPINPadF2";
        this.btnPINPadF2.Size = new System.Drawing.Size(69, 42);
        this.btnPINPadF2.TabIndex = 67;
        this.btnPINPadF2.Text = "F2";
        this.btnPINPadF2.UseVisualStyleBackColor = true;
        // 
        // btnPINPad9
        // 
        this.btnPINPad9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad9.BackgroundImage")));
        this.btnPINPad9.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad9.Location = new System.Drawing.Point(802, 152);
        this.btnPINPad9.Name = "btnPINPad9";
        this.btnPINPad9.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad9.TabIndex = 62;
        this.btnPINPad9.Text = "9";
        this.btnPINPad9.UseVisualStyleBackColor = true;
        this.btnPINPad9.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPad6
        // 
        this.btnPINPad6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad6.BackgroundImage")));
        this.btnPINPad6.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad6.Location = new System.Drawing.Point(802, 199);
        this.btnPINPad6.Name = "btnPINPad6";
        this.btnPINPad6.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad6.TabIndex = 66;
        this.btnPINPad6.Text = "6";
        this.btnPINPad6.UseVisualStyleBackColor = true;
        this.btnPINPad6.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPadF1
        // 
        this.btnPINPadF1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPadF1.BackgroundImage")));
        this.btnPINPadF1.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPadF1.Location = new System.Drawing.Point(877, 152);
        this.btnPINPadF1.Name = "btnPINPadF1";
        this.btnPINPadF1.Size = new System.Drawing.Size(69, 42);
        this.btnPINPadF1.TabIndex = 63;
        this.btnPINPadF1.Text = "F1";
        this.btnPINPadF1.UseVisualStyleBackColor = true;
        // 
        // btnPINPad5
        // 
        this.btnPINPad5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad5.BackgroundImage")));
        this.btnPINPad5.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad5.Location = new System.Drawing.Point(728, 199);
        this.btnPINPad5.Name = "btnPINPad5";
        this.btnPINPad5.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad5.TabIndex = 65;
        this.btnPINPad5.Text = "5";
        this.btnPINPad5.UseVisualStyleBackColor = true;
        this.btnPINPad5.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // btnPINPad4
        // 
        this.btnPINPad4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnPINPad4.BackgroundImage")));
        this.btnPINPad4.Font = new System.Drawing.Font("Times New Roman", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btnPINPad4.Location = new System.Drawing.Point(654, 199);
        this.btnPINPad4.Name = "btnPINPad4";
        this.btnPINPad4.Size = new System.Drawing.Size(69, 42);
        this.btnPINPad4.TabIndex = 64;
        this.btnPINPad4.Text = "4";
        this.btnPINPad4.UseVisualStyleBackColor = true;
        this.btnPINPad4.Click += new System.EventHandler(this.btnPINPad0_Click);
        // 
        // NEOII_Demo
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.InactiveCaption;
        this.ClientSize = new System.Drawing.Size(968, 716);
        this.Controls.Add(this.commandPanel);
        this.Controls.Add(this.panel3);
        this.Controls.Add(this.tbLCD);
        this.Controls.Add(this.btnPINPadBack);
        this.Controls.Add(this.btnClearLogs);
        this.Controls.Add(this.btnPINPadEnter);
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.btnPINPad0);
        this.Controls.Add(this.btnPINPadCancel);
        this.Controls.Add(this.logOutput);
        this.Controls.Add(this.btnPINPadQ);
        this.Controls.Add(this.tbOutput);
        this.Controls.Add(this.btnPINPad3);
        this.Controls.Add(this.lblConnectionStatus);
        this.Controls.Add(this.btnPINPad2);
        this.Controls.Add(this.btnPINPad7);
        this.Controls.Add(this.btnPINPad1);
        this.Controls.Add(this.btnPINPad8);
        this.Controls.Add(this.btnPINPadF2);
        this.Controls.Add(this.btnPINPad9);
        this.Controls.Add(this.btnPINPad6);
        this.Controls.Add(this.btnPINPadF1);
        this.Controls.Add(this.btnPINPad5);
        this.Controls.Add(this.btnPINPad4);
        this.Controls.Add(this.label35);
        this.Controls.Add(this.label36);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.Name = "NEOII_Demo";
        this.Text = "NEO II SDK Demo";
        this.Activated += new System.EventHandler(this.UniversalSDKDemo_Activated);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UniPayDemo_FormClosing);
        this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.UniversalSDKDemo_FormClosed);
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.panel3.ResumeLayout(false);
        this.panel6.ResumeLayout(false);
        this.panel6.PerformLayout();
        this.panel4.ResumeLayout(false);
        this.panel4.PerformLayout();
        this.panel5.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.commandPanel.ResumeLayout(false);
        this.panelActivate.ResumeLayout(false);
        this.panelActivate.PerformLayout();
        this.panelNeoLCD.ResumeLayout(false);
        this.panelNeoLCD.PerformLayout();
        this.panelEthernet.ResumeLayout(false);
        this.panelEthernet.PerformLayout();
        this.neoPanel.ResumeLayout(false);
        this.neoPanel.PerformLayout();
        this.panelAPDU.ResumeLayout(false);
        this.panelAPDU.PerformLayout();
        this.panelRetrieveTags.ResumeLayout(false);
        this.panelRetrieveTags.PerformLayout();
        this.panelInterfaceControl.ResumeLayout(false);
        this.panelInterfaceControl.PerformLayout();
        this.ngaPanel.ResumeLayout(false);
        this.ngaPanel.PerformLayout();
        this.panelCAPK.ResumeLayout(false);
        this.panelCAPK.PerformLayout();
        this.panelCRL.ResumeLayout(false);
        this.panelCRL.PerformLayout();
        this.panelAID.ResumeLayout(false);
        this.panelAID.PerformLayout();
        this.panelTerm.ResumeLayout(false);
        this.panelTerm.PerformLayout();
        this.panelTrans.ResumeLayout(false);
        this.panelTrans.PerformLayout();
        this.panelWifiConfig.ResumeLayout(false);
        this.panelWifiConfig.PerformLayout();
        this.panelPINEntry.ResumeLayout(false);
        this.panelPINEntry.PerformLayout();
        this.panelLCD.ResumeLayout(false);
        this.panelLCD.PerformLayout();
        this.panelBeep.ResumeLayout(false);
        this.panelBeep.PerformLayout();
        this.panelBaud.ResumeLayout(false);
        this.panelBaud.PerformLayout();
        this.panelSleepMode.ResumeLayout(false);
        this.panelSleepMode.PerformLayout();
        this.panelCTLS.ResumeLayout(false);
        this.panelCTLS.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
