/*
 * Drives a reader through IDTechSDK from a Windows Forms demo form, covering track and masking
 * settings, logs, whitelist, directories, firmware update, key injection and LCD screen queries,
 * with one handler per operation. Each handler reads its input from a text box or an
 * Interaction.InputBox prompt and checks it locally. It then calls IDT_NEO2.SharedController or
 * IDT_Device.SharedController and writes the outcome to the tbOutput text box. Many calls target
 * the address returned by getIPValue, and many failure branches also call
 * checkLastExtendedErrorCode. Two operations report back asynchronously: readLog hands logCallback
 * to the SDK and the firmware update hands it fwUpdateCallback, and both callbacks write through
 * SetOutputText instead of appending to tbOutput.
 */
namespace USDKDemo
{
    using IDTechSDK;
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;
    public partial class NEOII_Demo : Form
    {
        /// <summary>
        /// Asks for a track selection from 0 to 7 and sends it with msr_setMSRTrack to the address
        /// from getIPValue. The prompt's menu treats 1, 2 and 4 as single tracks and their sums as
        /// combinations, so 3 is Track 1 + Track 2 and 7 is all three.
        /// </summary>
        private void setTracks()
        {
            string Choice = Interaction.InputBox("Please enter Track Choice\n0=All Tracks\n1=Track 1\n2=Track 2\n3=Track 1 + Track 2\n4=Track 3\n5=Track 1 + Track 3\n6=Track 2 + Track 3\n7=Track 1 + Track 2 + Track 3", "Track Choice", "0", -1, -1);
            int trackChoice = 0;
            // Convert.ToInt32 throws on an empty (cancelled) or non-numeric entry; the empty catch
            // then leaves trackChoice at 0, so such input is sent as choice 0.
            try
            {
                trackChoice = Convert.ToInt32(Choice);
            }
            catch
            {
            }
            // Only numeric entries outside 0..7, such as 8 or -1, are stopped here, and nothing is
            // sent for them.
            if ((trackChoice < 0) || (trackChoice > 7))
            {
                this.tbOutput.AppendText("Invalid Choice\r\n");
            }
            else
            {
                string IP = this.getIPValue();
                RETURN_CODE rc = IDT_NEO2.SharedController.msr_setMSRTrack(trackChoice, IP);
                if (rc == RETURN_CODE.DEVICE_SUCCESS)
                {
                    this.tbOutput.AppendText("Set Track Successful\r\n");
                }
                else
                {
                    // (ushort)rc with ToString("X") prints the code in hexadecimal without leading
                    // zeros, so a code of 10 shows as 0xA, followed by the SDK's text for it;
                    // every failure message in this file uses this pattern.
                    this.tbOutput.AppendText("Set Track failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                    this.checkLastExtendedErrorCode();
                }
            }
        }

        /// <summary>
        /// Starts a contactless transaction from the TLV text in tbActivateTLV and the timeout in
        /// tbActiveTimeout; the success line reports only that the start call returned
        /// DEVICE_SUCCESS.
        /// </summary>
        private void activateTransaction()
        {
            // The TLV text is converted by Common.getByteArray before the timeout is checked, so
            // it is read even when the timeout is then rejected.
            byte[] bytes = Common.getByteArray(this.tbActivateTLV.Text);
            // The 15 never reaches the device: it is either overwritten by the parse or abandoned
            // by the return in the catch.
            int timeout = 15;
            try
            {
                timeout = Convert.ToInt32(this.tbActiveTimeout.Text);
            }
            catch
            {
                this.tbOutput.AppendText("Invalid timeout  \r\n");
                return;
            }
            // Accepts 1 to 255 seconds (0xff), so 30 passes while 0 or 300 print the range message
            // and send nothing.
            if ((timeout < 1) || (timeout > 0xff))
            {
                this.tbOutput.AppendText("Timeout must be between 1 and 255 seconds  \r\n");
            }
            else
            {
                RETURN_CODE rc = IDT_NEO2.SharedController.ctls_activateTransaction(timeout, bytes, false, false);
                if (rc == RETURN_CODE.DEVICE_SUCCESS)
                {
                    this.tbOutput.AppendText("Activate Transaction Started Successfully  \r\n");
                }
                else
                {
                    this.tbOutput.AppendText("Activate Transaction failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                    this.checkLastExtendedErrorCode();
                }
            }
        }

        /// <summary>
        /// Turns notification listening on for the address from getIPValue; the SDK call's result
        /// is not checked, so the message is printed whatever the outcome.
        /// </summary>
        private void startListen()
        {
            string IP = this.getIPValue();
            IDT_NEO2.SharedController.device_listenForNotifications(true, IP);
            this.SetOutputText("Start listening for notifications ON-\r\n");
        }

        /// <summary>
        /// Counterpart of startListen, passing false to the same SDK call.
        /// </summary>
        private void stopListen()
        {
            string IP = this.getIPValue();
            IDT_NEO2.SharedController.device_listenForNotifications(false, IP);
            this.SetOutputText("Start listening for notifications OFF-\r\n");
        }

        /// <summary>
        /// Log callback that readLog hands to device_logRead; each entry is written on its own line
        /// as "address: text" through SetOutputText.
        /// </summary>
        private void logCallback(string log, string ip)
        {
            this.SetOutputText(ip + ": " + log + "\r\n");
        }

        /// <summary>
        /// Requests the device log. Entries come back through logCallback, while the message below
        /// reflects only the return code of the request itself.
        /// </summary>
        private void readLog()
        {
            string IP = this.getIPValue();
            RETURN_CODE rc = IDT_NEO2.SharedController.device_logRead(new DeviceLogCallback(this.logCallback), IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.SetOutputText("Read Log Successful-\r\n");
            }
            else
            {
                this.tbOutput.AppendText("Read Log Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        private void clearLog()
        {
            string IP = this.getIPValue();
            RETURN_CODE rc = IDT_NEO2.SharedController.device_logClear(IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.SetOutputText("Clear Log Successful-\r\n");
            }
            else
            {
                this.tbOutput.AppendText("Clear Log Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        /// <summary>
        /// One method serves both enable (true) and disable (false); val changes only the success
        /// message, and both directions share one failure message.
        /// </summary>
        private void enableLog(bool val)
        {
            string IP = this.getIPValue();
            RETURN_CODE rc = IDT_NEO2.SharedController.device_logEnable(val, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                if (val)
                {
                    this.SetOutputText("Enable Log Successful-\r\n");
                }
                else
                {
                    this.SetOutputText("Disable Log Successful-\r\n");
                }
            }
            else
            {
                this.tbOutput.AppendText("Enable/Disasble Log Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        /// <summary>
        /// Reads the self-check time as hour and minute bytes through ref parameters; both start at
        /// 0 and are printed only on success.
        /// </summary>
        private void getSelfCheckTime()
        {
            string IP = this.getIPValue();
            byte hour = 0;
            byte minute = 0;
            RETURN_CODE rc = IDT_NEO2.SharedController.device_getSelfCheckTime(ref hour, ref minute, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("Hour = " + hour.ToString() + "\r\n");
                this.tbOutput.AppendText("Minute = " + minute.ToString() + "\r\n");
            }
            else
            {
                this.tbOutput.AppendText("Get Self Check Time Failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads terminal information as TLV bytes through a ref array and prints it twice, once as
        /// a hex string and once as tag values decoded by tlvToValues. This handler uses
        /// IDT_Device.SharedController and passes no address.
        /// </summary>
        private void btnterminalinfo(object sender, EventArgs e)
        {
            byte[] data = null;
            RETURN_CODE rc1 = IDT_Device.SharedController.device_terminalInfo(ref data);
            if (rc1 == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("Retrieve Terminal Info Successful- TLV:   \r\n" + Common.getHexStringFromBytes(data) + "  \r\n\r\nTag Values\r\n" + this.tlvToValues(data));
            }
            else
            {
                this.tbOutput.AppendText("Retrieve Terminal failed Error Code: 0x" + ((ushort)rc1).ToString("X") + ": " + errorCode.getErrorString(rc1) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Reads the battery voltage as a string and scales it into volts. A null or empty string
        /// goes to the failure branch even when rc is DEVICE_SUCCESS.
        /// </summary>
        private void btnBatteryVoltage_Click(object sender, EventArgs e)
        {
            string voltage = "";
            RETURN_CODE rc = IDT_Device.SharedController.device_getBatteryVoltage(ref voltage);
            if ((rc == RETURN_CODE.DEVICE_SUCCESS) && ((voltage != null) && (voltage.Length > 0)))
            {
                string volts;
                // The value is divided by 100, or by 1000 for the idtech_neo2_115792 device type.
                // For example, "370" gives 370 / 100 = 3.7v, and "3700" on that type gives 3700 /
                // 1000 = 3.7v.
                int conv = 100;
                if (IDT_Device.getDeviceType() == IDT_DEVICE_Types.idtech_neo2_115792)
                {
                    conv = 1000;
                }
                double v = Convert.ToDouble(voltage) / conv;
                string vs = v.ToString() + "v";
                
                volts = vs;
                this.tbOutput.AppendText("Battery Voltage: " + volts + "\r\n");
            }
            else
            {
                this.tbOutput.AppendText("Get Battery Voltage Fail Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Builds the PAN masking settings from a chain of prompts, asked in this order: pre-PAN
        /// digits, post-PAN digits, masking character, byte masking, expiration masking. The first
        /// invalid answer prints a message and ends the method, so config_setMasking runs only when
        /// every answer passes.
        /// </summary>
        private void setMask()
        {
            string IP = this.getIPValue();
            byte prePan = 0;
            byte postPan = 0;
            // These starting values are all replaced by the prompts before config_setMasking is
            // reached.
            byte asciiMask = Convert.ToByte('*');
            byte byteMask = 0xc;
            bool isMaskExp = false;

            String val = Interaction.InputBox("Enter Pre-Pan Clear Digits (0-6)", "Enter PrePan", "6", -1, -1);
            try
            {
                // The parsed int is narrowed to a byte before the 0..6 check. An empty or
                // non-numeric entry throws and is reported as invalid.
                prePan = (byte)Convert.ToInt32(val);
            }
            catch
            {
                this.tbOutput.AppendText("Invalid PrePan Value\r\n");
                return;
            }
            if ((prePan < 0) || (prePan > 6))
            {
                this.tbOutput.AppendText("Invalid PrePan Value\r\n");
            }
            else
            {
                // Post-PAN digits follow the same parse, narrow and 0..6 check as pre-PAN and are
                // asked only after pre-PAN passed.
                val = Interaction.InputBox("Enter Post-Pan Clear Digits (0-6)", "Enter PostPan", "4", -1, -1);
                try
                {
                    postPan = (byte)Convert.ToInt32(val);
                }
                catch
                {
                    this.tbOutput.AppendText("Invalid PostPan Value\r\n");
                    return;
                }
                if ((postPan < 0) || (postPan > 6))
                {
                    this.tbOutput.AppendText("Invalid PostPan Value\r\n");
                }
                else
                {
                    // The masking character is typed as hex text and converted by
                    // Common.getByteArray. The result must be exactly one byte in printable ASCII
                    // 0x20..0x7F, so text that yields no byte or two bytes is rejected.
                    val = Interaction.InputBox("Enter Masking Character as Hex Value (0x20 - 0x7f)", "Enter Masking", "2A", -1, -1);
                    asciiMask = 0x2a;
                    try
                    {
                        byte[] bytes = Common.getByteArray(val);
                        if (bytes.Length != 1)
                        {
                            this.tbOutput.AppendText("Invalid Masking Value\r\n");
                            return;
                        }
                        asciiMask = bytes[0];
                    }
                    catch
                    {
                        this.tbOutput.AppendText("Invalid Masking Value\r\n");
                        return;
                    }
                    if ((asciiMask < 0x20) || (asciiMask > 0x7f))
                    {
                        this.tbOutput.AppendText("Invalid Masking Value\r\n");
                    }
                    else
                    {
                        // Byte masking is also typed as hex text that must yield exactly one byte,
                        // and that byte must lie between 10 and 15, the 0x0A..0x0F range shown in
                        // the prompt.
                        val = Interaction.InputBox("Enter Byte Masking as Hex Value (0x0A - 0x0F)", "Enter Byte Masking", "0C", -1, -1);
                        byteMask = 0x2a;
                        try
                        {
                            byte[] bytes = Common.getByteArray(val);
                            if (bytes.Length != 1)
                            {
                                this.tbOutput.AppendText("Invalid Byte Masking Value\r\n");
                                return;
                            }
                            byteMask = bytes[0];
                        }
                        catch
                        {
                            this.tbOutput.AppendText("Invalid Byte Masking Value\r\n");
                            return;
                        }
                        if ((byteMask < 10) || (byteMask > 15))
                        {
                            this.tbOutput.AppendText("Invalid Masking Value\r\n");
                        }
                        else
                        {
                            // Only YES, in any letter case, turns expiration masking on. NO, an
                            // empty answer from a cancelled box, or any other text turns it off.
                            val = Interaction.InputBox("Mask Expiration Date? (YES/NO)", "Mask Expiration", "NO", -1, -1);
                            isMaskExp = val.ToUpper().Equals("YES");
                            RETURN_CODE rc = IDT_NEO2.SharedController.config_setMasking(prePan, postPan, (byte)asciiMask, byteMask, isMaskExp, IP);
                            if (rc == RETURN_CODE.DEVICE_SUCCESS)
                            {
                                this.tbOutput.AppendText("Set Masking Options Successful\r\n");
                            }
                            else
                            {
                                this.tbOutput.AppendText("Set Masking Options Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the five masking settings back through ref parameters and prints them. The masking
        /// character and byte masking are shown as hex via Common.getHexStringFromBytes, the same
        /// form setMask asks for.
        /// </summary>
        private void getMask()
        {
            string IP = this.getIPValue();
            byte prePan = 0;
            byte postPan = 0;
            byte asciiMask = 0;
            byte byteMask = 0;
            bool isMaskExp = false;
            RETURN_CODE rc = IDT_NEO2.SharedController.config_getMasking(ref prePan, ref postPan, ref asciiMask, ref byteMask, ref isMaskExp, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("\r\nRetrieve Masking Successful-\r\n");
                this.tbOutput.AppendText("PrePAN = " + prePan.ToString() + "\r\n");
                this.tbOutput.AppendText("PostPAN = " + postPan.ToString() + "\r\n");
                this.tbOutput.AppendText("ASCII Masking = " + Common.getHexStringFromBytes(new byte[] { asciiMask }) + "\r\n");
                this.tbOutput.AppendText("Byte Masking = " + Common.getHexStringFromBytes(new byte[] { byteMask }) + "\r\n");
                if (isMaskExp)
                {
                    this.tbOutput.AppendText("Expiration Masking = TRUE\r\n\r\n");
                }
                else
                {
                    this.tbOutput.AppendText("Expiration Masking = FALSE\r\n\r\n");
                }
            }
            else
            {
                this.tbOutput.AppendText("Get Track Options Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        /// <summary>
        /// Sets the track data format. Only the exact strings 0, 1 or 2 are accepted, so a space or
        /// a leading zero such as 01 is rejected before any conversion.
        /// </summary>
        private void setTrack()
        {
            string IP = this.getIPValue();
            string val = Interaction.InputBox("Enter Format-\r\n0 = No Sentinels, No LRC\r\n1 = Include Sentinels, No LRC\r\n2 = Include Sentinels, Include LRC", "Enter Track Format", "1", -1, -1);
            if ((!val.Equals("1") && !val.Equals("0")) && !val.Equals("2"))
            {
                this.tbOutput.AppendText("Incorrect Track Option\r\n");
            }
            else
            {
                // The check above limits val to a single digit 0..2, so Convert.ToInt16 cannot
                // throw here and the byte cast keeps the value.
                RETURN_CODE rc = IDT_NEO2.SharedController.config_setTrackFormat((byte)Convert.ToInt16(val), IP);
                if (rc == RETURN_CODE.DEVICE_SUCCESS)
                {
                    this.tbOutput.AppendText("Set Track Options Successful\r\n");
                }
                else
                {
                    this.tbOutput.AppendText("Set Track Options Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                }
            }
        }

        /// <summary>
        /// Reads the track format back and prints its description. A format other than 0, 1 or 2
        /// leaves only the heading line printed.
        /// </summary>
        private void getTrack()
        {
            string IP = this.getIPValue();
            byte format = 0;
            RETURN_CODE rc = IDT_NEO2.SharedController.config_getTrackFormat(ref format, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("\r\nRetrieve Track Options Successful-\r\n");
                if (format == 0)
                {
                    this.tbOutput.AppendText("Get Track Options Successful\r\nNo Sentinels, No LRC\r\n\r\n");
                }
                if (format == 1)
                {
                    this.tbOutput.AppendText("Get Track Options Successful\r\nInclude Sentinels, No LRC\r\n\r\n");
                }
                if (format == 2)
                {
                    this.tbOutput.AppendText("Get Track Options Successful\r\nInclude Sentinels, Include LRC\r\n\r\n");
                }
            }
            else
            {
                this.tbOutput.AppendText("Set Track Options Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
            }
        }

        /// <summary>
        /// Sends whitelist data typed as text and converted by Common.getByteArray. An empty entry,
        /// including a cancelled box, is rejected before the call.
        /// </summary>
        private void setWhiteList()
        {
            string IP = this.getIPValue();
            string val = Interaction.InputBox("Please enter whitelist data.", "White List", "", -1, -1);
            if (val.Length == 0)
            {
                this.tbOutput.AppendText("No Data Provided.  \r\n");
            }
            else
            {
                RETURN_CODE rc = IDT_NEO2.SharedController.config_setWhiteList(Common.getByteArray(val), IP);
                if (rc == RETURN_CODE.DEVICE_SUCCESS)
                {
                    this.tbOutput.AppendText("Set White List Successful.  \r\n");
                }
                else
                {
                    this.tbOutput.AppendText("Set White List Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                    this.checkLastExtendedErrorCode();
                }
            }
        }

        /// <summary>
        /// Receives the whitelist as a dictionary through a ref parameter and prints each key and
        /// value pair. A null or empty dictionary prints only the success line.
        /// </summary>
        private void getWhiteList()
        {
            string IP = this.getIPValue();
            Dictionary<string, string> A = null;
            RETURN_CODE rc = IDT_NEO2.SharedController.config_getWhiteList(ref A, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("Get White List Executed Successful.  \r\n");
                if ((A != null) && (A.Count > 0))
                {
                    foreach (KeyValuePair<string, string> i in A)
                    {
                        this.tbOutput.AppendText(i.Key + "  :  " + i.Value + "\r\n");
                    }
                }
            }
            else
            {
                this.tbOutput.AppendText("Get White List Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Asks the SDK whether it is busy for the address from getIPValue. DEVICE_SUCCESS is shown
        /// as not busy, and any other code is printed as the busy reason.
        /// </summary>
        private void sdk(object sender, EventArgs e)
        {
            string IP = this.getIPValue();
            RETURN_CODE rc = IDT_Device.SharedController.checkSDKStatus(IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("SDK Not Busy\r\n");
            }
            else
            {
                this.tbOutput.AppendText("SDK Busy: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Lists the device directory and prints one entry per line. It passes null, true, false
        /// and an empty address, so getIPValue is not used.
        /// </summary>
        private void btnListDirectory(object sender, EventArgs e)
        {
            string listdir = "";
            RETURN_CODE rc = IDT_NEO2.SharedController.device_listDirectory(null, true, false, ref listdir, "");
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                // Commas become "\r\n" and the text is split on '\n', so every piece but the last
                // keeps a trailing '\r'. For example, "a,b" becomes "a\r\nb" and splits into "a\r"
                // and "b", and each piece is then printed with its own "\r\n".
                listdir = listdir.Replace(",", "\r\n");
                char[] separator = new char[] { '\n' };
                string[] lines = listdir.Split(separator);
                this.tbOutput.AppendText("List directory successful\r\n");
                foreach (string ss in lines)
                {
                    this.tbOutput.AppendText(ss + "\r\n");
                }
            }
            else
            {
                this.tbOutput.AppendText("List directory failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Deletes the file or directory named in a prompt, always with an empty IP string instead
        /// of getIPValue. An empty or cancelled entry makes no call and prints nothing.
        /// </summary>
        private void btnDeleteDirectory(object sender, EventArgs e)
        {
            string IP = "";
            string Directory = Interaction.InputBox("Please Enter Directory To Delete", "Delete File/Directory", "", -1, -1);
            if ((Directory != null) && (Directory.Length != 0))
            {
                RETURN_CODE rc = IDT_NEO2.SharedController.device_deleteDirectory(Directory, IP);
                if (rc == RETURN_CODE.DEVICE_SUCCESS)
                {
                    this.tbOutput.AppendText("Delete File/Directory successful\r\n");
                }
                else
                {
                    this.tbOutput.AppendText("Delete File/Directory failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                    this.checkLastExtendedErrorCode();
                }
            }
        }

        /// <summary>
        /// Turns L100 pass-through on; btnDisableL100Passthrough_Click makes the same call with
        /// false. Neither passes an address.
        /// </summary>
        private void btnEnableL100Passthrough_Click(object sender, EventArgs e)
        {
            RETURN_CODE rc = IDT_NEO2.SharedController.device_enableL100PassThrough(true);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("Enable L100 Passthrough Successful\r\n");
            }
            else
            {
                this.tbOutput.AppendText("Enable L100 Passthrough failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        private void btnDisableL100Passthrough_Click(object sender, EventArgs e)
        {
            RETURN_CODE rc = IDT_NEO2.SharedController.device_enableL100PassThrough(false);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("Disable L100 Passthrough Successful\r\n");
            }
            else
            {
                this.tbOutput.AppendText("Disable L100 Passthrough failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Progress callback that btnUpdateFirmwareIP hands to device_updateFirmwareIP. The SDK
        /// reports each stage through transactionResultCode, so several codes that look like errors
        /// are printed here as normal steps, and only codes without a case are printed as failures.
        /// </summary>
        private void fwUpdateCallback(byte[] data, RETURN_CODE transactionResultCode, string IP)
        {
            switch (transactionResultCode)
            {
                case RETURN_CODE.DEVICE_SUCCESS:
                    this.SetOutputText(IP + " Firmware Update Successful\n");
                    return;

                // Block progress comes either as two bytes, holding one-byte counts of the current
                // and total blocks, or as four bytes, holding two big-endian 16-bit counts. For
                // example, {0x01, 0x2C, 0x02, 0x58} gives 300 of 600.
                case RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS:
                    {
                        // The two-byte reading is taken first and is replaced only when data has
                        // exactly four bytes; any other length keeps the first two bytes as the
                        // counts.
                        int currentBlock = data[0];
                        int currentBlockHigh = data[1];
                        if (data.Length == 4)
                        {
                            currentBlock = (data[0] * 0x100) + data[1];
                            currentBlockHigh = (data[2] * 0x100) + data[3];
                        }
                        this.SetOutputTextCL(IP + " Sent block " + currentBlock.ToString() + " of " + currentBlockHigh.ToString() + "\n");
                        return;
                    }
                // The remaining cases turn these codes into stage messages: starting the update,
                // applying it and entering bootloader mode.
                case RETURN_CODE.DEVICE_SET_MAX_PAYLOAD_FAIL:
                    this.SetOutputText(IP + " Starting Firmware Update\n");
                    return;

                case RETURN_CODE.DEVICE_BUSY:
                    this.SetOutputText(IP + " Applying Firmware Update....\n");
                    return;

                case RETURN_CODE.DEVICE_TIMEOUT:
                    this.SetOutputText(IP + " Entering Bootloader Mode....\n");
                    return;
            }
            // Any code without a case above ends up here; when data is present, it is also printed
            // as ASCII text after the error line.
            this.SetOutputText(IP + " Firmware Update Error Code: 0x" + ((ushort)transactionResultCode).ToString("X") + ": " + errorCode.getErrorString(transactionResultCode) + "\r\n");
            if ((data != null) && (data.Length != 0))
            {
                this.SetOutputText(Encoding.ASCII.GetString(data));
            }
        }

        /// <summary>
        /// Reads the bootloader version string through a ref parameter for the address from
        /// getIPValue.
        /// </summary>
        private void bootloader_Click(object sender, EventArgs e)
        {
            string IP = this.getIPValue();
            string volts = "";
            RETURN_CODE rc = IDT_NEO2.SharedController.device_getBootloaderVersion(ref volts, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("Bootloader Ver: " + volts + "\r\n");
            }
            else
            {
                this.tbOutput.AppendText("Get Bootloader Fail Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Lets the user pick a .fm firmware file and a firmware type of 0 or 1, then starts an
        /// update whose progress comes back through fwUpdateCallback. Nothing happens if the file
        /// dialog is not confirmed with OK.
        /// </summary>
        private void btnUpdateFirmwareIP()
        {
            string IP = this.getIPValue();
            this.openFW.Filter = "FW Files|*.fm";
            if (this.openFW.ShowDialog() == DialogResult.OK)
            {
                string type = Interaction.InputBox("Firmware type?\r\n0 = K81\r\n1 = 1050RT", "Firmware Type", "0", -1, -1);
                if (!type.Equals("0") && !type.Equals("1"))
                {
                    this.tbOutput.AppendText("Invalid type selected\r\n");
                }
                else
                {
                    // Only for type 1 over an Ethernet connection is the user asked for the device
                    // address, and that entry replaces the value from getIPValue; all other cases
                    // keep getIPValue.
                    if (type.Equals("1"))
                    {
                        if (IDT_Device.getConnectionType() == DEVICE_INTERFACE_Types.Ethernet)
                        {
                            IP = Interaction.InputBox("Please enter device IP address", "IP Address", "10.12.34.96", -1, -1);
                        }
                    }
                    // type is already limited to "0" or "1", so Convert.ToInt32 cannot throw here.
                    // DEVICE_SUCCESS here means only that the update started.
                    RETURN_CODE rc = IDT_Device.SharedController.device_updateFirmwareIP(this.openFW.FileName, Convert.ToInt32(type), new FirmwareUpdateCallback(this.fwUpdateCallback), IP);
                    if (rc == RETURN_CODE.DEVICE_SUCCESS)
                    {
                        this.tbOutput.AppendText("Firmware Update Started...\r\n");
                    }
                    else
                    {
                        this.tbOutput.AppendText("Firmware Update Failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                        this.checkLastExtendedErrorCode();
                    }
                }
            }
        }

        /// <summary>
        /// Starts remote key injection, passing false and an empty address. The waiting message is
        /// printed before the call and the result after it returns.
        /// </summary>
        private void btnStartRKI_Click(object sender, EventArgs e)
        {
            this.tbOutput.AppendText("\r\nStaring RKI Process.  Please Wait...\r\n");
            RETURN_CODE rc = IDT_NEO2.SharedController.device_startRKI(false, "");
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                this.tbOutput.AppendText("\r\nRKI Successful\r\n");
            }
            else
            {
                this.tbOutput.AppendText("RKI Fail Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }
        /// <summary>
        /// Lists the screens on the display: n receives the screen count, and screenDict maps each
        /// screen ID to its name.
        /// </summary>
        private void getAllScreens()
        {
            string IP = this.getIPValue();
            byte n = 0x0;
            Dictionary<ushort, string> screenDict = new Dictionary<ushort, string>();
            RETURN_CODE rc = IDT_NEO2.SharedController.lcd_getAllScreens(ref n, ref screenDict, IP);

            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                tbOutput.AppendText("Number of Screens: " + n + "\r\n");
                // Entries are printed only when n is non-zero; with a zero count the dictionary is
                // not read.
                if (n != 0x0)
                {
                    foreach (KeyValuePair<ushort, string> d in screenDict)
                    {
                        tbOutput.AppendText("Screen ID: " + d.Key + "  Screen Name: " + d.Value + "\r\n");
                    }
                }
                else
                {
                    tbOutput.AppendText("No Screen to List\r\n");
                }

            }
            else
            {
                tbOutput.AppendText("Get All Screens failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }

        }

        /// <summary>
        /// Asks for a screen name and lists that screen's objects, with n as the object count and
        /// ObjectDict mapping object IDs to names. An empty or cancelled name returns before any
        /// device call.
        /// </summary>
        private void getAllObjects()
        {
            string IP = getIPValue();
            string ScreenName = Interaction.InputBox("Please enter screen name to get all its objects.", "Get Objects", "", -1, -1);
            if (ScreenName.Length == 0)
            {
                tbOutput.AppendText("No Screen Name Specified.  \r\n");
                return;
            }
            Dictionary<ushort, string> ObjectDict = new Dictionary<ushort, string>();
            byte n = 0x0;

            RETURN_CODE rc = IDT_NEO2.SharedController.lcd_getAllObjects(ScreenName, ref n, ref ObjectDict, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                if (n != 0x0 )
                {
                    tbOutput.AppendText("Number of objects exist on Screen " + ScreenName +": " + n + "\r\n");
                    foreach (KeyValuePair<ushort, string> d in ObjectDict)
                    {
                        tbOutput.AppendText("Object ID: " + d.Key + "  Object Name: " + d.Value + "\r\n");
                    }
                }
                else
                {
                    tbOutput.AppendText("No object exist on " + ScreenName + "\r\n");
                }

            }
            else
            {
                tbOutput.AppendText("Get All Objects Failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }

        }

        /// <summary>
        /// Checks whether a named screen exists. Only an IsScreenExist value of 1 counts as
        /// existing; any other value is reported as absent.
        /// </summary>
        private void queryScreenbyName()
        {
            string IP = getIPValue();
            string ScreenName = Interaction.InputBox("Please enter screen name", "Query Screens by Name", "", -1, -1);
            if (ScreenName.Length == 0)
            {
                tbOutput.AppendText("No Screen Name Specified.  \r\n");
                return;
            }
            byte IsScreenExist = 0x0;
            RETURN_CODE rc = IDT_NEO2.SharedController.lcd_queryScreenbyName(ScreenName, ref IsScreenExist, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                if (IsScreenExist == 0x1)
                {
                    tbOutput.AppendText("Screen " + ScreenName + " exists\r\n");
                }
                else
                {
                    tbOutput.AppendText(ScreenName + " does not exist\r\n");
                }
            }
            else
            {
                tbOutput.AppendText("Query Screen by Name Successful failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Finds which screens contain a named object: n receives the count and screenList the
        /// screen names, which are printed only when n is non-zero.
        /// </summary>
        private void queryObjectbyName()
        {
            string IP = getIPValue();
            string ObjectName = Interaction.InputBox("Please enter object name", "Query Object by Name", "", -1, -1);
            if (ObjectName.Length == 0)
            {
                tbOutput.AppendText("No Object Name Specified.  \r\n");
                return;
            }
            byte n = 0x0;
            List<string> screenList = new List<string>();
            RETURN_CODE rc = IDT_NEO2.SharedController.lcd_queryObjectbyName(ObjectName, ref n, ref screenList, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                if (n != 0x0)
                {
                    tbOutput.AppendText("Number of Object " + ObjectName + " existing: " + n + " \r\n");
                    tbOutput.AppendText("Screens containing Object" + ObjectName + ":\r\n");
                    foreach (string S in screenList)
                    {
                        tbOutput.AppendText("Screen " + S + "\r\n");
                    }
                }
                else
                {
                    tbOutput.AppendText("Object " + ObjectName + " does not exist\r\n");
                }
            }
            else
            {
                tbOutput.AppendText("Query Object by Name failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }

        /// <summary>
        /// Looks up a screen by numeric ID and prints its name when IsScreenExist is 1.
        /// </summary>
        private void queryScreenbyID()
        {
            string IP = getIPValue();
            string Id = Interaction.InputBox("Please enter screen ID", "Query Screens by ID", "", -1, -1);
            if (Id.Length == 0)
            {
                tbOutput.AppendText("No Screen ID Specified.  \r\n");
                return;
            }
            byte IsScreenExist = 0x0;
            string ScreenName = "";
            UInt16 ScreenID = 0;
            // Convert.ToUInt16 rejects non-numeric text, negative numbers and values over 65535.
            // All of these are caught here and answered with one message and an early return.
            try { ScreenID = Convert.ToUInt16(Id); } catch { tbOutput.AppendText("No Valid Screen ID Specified.  \r\n");return ;};

            RETURN_CODE rc = IDT_NEO2.SharedController.lcd_queryScreenbyID(ScreenID, ref IsScreenExist, ref ScreenName, IP);
            if (rc == RETURN_CODE.DEVICE_SUCCESS)
            {
                if (IsScreenExist == 0x1)
                {
                    // The typed text Id is echoed instead of the parsed ScreenID, so an entry such
                    // as 007 is printed as 007.
                    tbOutput.AppendText("Screen ID: " + Id + "  Screen Name: "+ ScreenName+" exists\r\n");
                }
                else
                {
                    tbOutput.AppendText("Screen ID: " + Id + " does not exist\r\n");
                }
            }
            else
            {
                tbOutput.AppendText("Query Screen by ID failed Error Code: 0x" + ((ushort)rc).ToString("X") + ": " + errorCode.getErrorString(rc) + "\r\n");
                this.checkLastExtendedErrorCode();
            }
        }
    }
}
