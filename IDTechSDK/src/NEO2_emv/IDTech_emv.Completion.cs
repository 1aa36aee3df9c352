/*
 * Sends the two EMV continuation commands to a reader: the authenticate step (F0 A1, or FF 01 for
 * a NEO2 HID profile whose isAlternate is not 1) and the completion step (F0 A3), which carries
 * the host's online result. Both methods set processingEMV on the connection profile, hex-build a
 * payload through Common.grsiP2Command, send it with additional-data waiting on, and parse a
 * status from the reply. If the send fails, they clear processingEMV, resume listening and return
 * the send's code. If the reader reports failure, they cancel the transaction and return a code in
 * the 0x9100 range.
 */
using System;
using IDTechSDK;

namespace NEO2_emv
{
    partial class IDTech_emv
    {
        public static RETURN_CODE emv_authenticateTransaction(byte[] updatedTLV)
        {
            // With auto-authenticate on and stored tags present, the caller's TLV is discarded and
            // a copy of those tags is sent instead.
            if (IDT_Device._autoAuthenticate && IDT_Device._autoAuthenticateTags != null)
            {
                updatedTLV = new byte[IDT_Device._autoAuthenticateTags.Length];
                Array.Copy(IDT_Device._autoAuthenticateTags, updatedTLV, updatedTLV.Length);
            }

            IDTechComm comm = IDTechComm.currentComm();
            if (comm != null)
            {
                comm.emvEvent = true;
            }
            
            byte[] rsp = new byte[8]; 
            byte[] cmd = new byte[256];
            IDTechComm profile = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType());
            if (profile != null)
            {
                profile.processingEMV = true;
            }

            // A null TLV becomes 256 zero bytes, which are then hex-encoded into the payload as
            // they are.
            if (updatedTLV == null)
            {
                updatedTLV = new byte[256];
            }

            IDTechComm.waitForAdditionalData(true);
            // The payload is laid out as two amount bytes, then the timeout hex, then the TLV hex.
            string amountHex = IDT_Device._forceOnline ? "FFFF" : "0000";
            string timeoutHex = Common.getTimeout(IDT_Device._timeout);
            cmd = Common.grsiP2Command(0xF0, 0xA1, Common.getByteArray(amountHex + timeoutHex + Common.getHexStringFromBytes(updatedTLV)));
            // For a NEO2 HID profile whose isAlternate is not 1, "9F06" is appended to the TLV and
            // the F0 A1 command built above is replaced by FF 01.
            if (IDTechSDK.Profile.getComm(IDT_DEVICE_Types.NEO2, DEVICE_INTERFACE_Types.HID) != null)
            {
                if (IDTechSDK.Profile.getComm(IDT_DEVICE_Types.NEO2, DEVICE_INTERFACE_Types.HID).isAlternate != 0x01)
                {
                    updatedTLV = Common.getByteArray(Common.getHexStringFromBytes(updatedTLV) + "9F06");
                    cmd = Common.grsiP2Command(0xFF, 0x01, Common.getByteArray(amountHex + timeoutHex + Common.getHexStringFromBytes(updatedTLV)));
                }
            }
            if (cmd.Length < 6)
            {
                return RETURN_CODE.DATA_VALUE_ERR;
            }

            IDTechComm.waitForAdditionalData(true);
            RETURN_CODE resp = IDTechComm.sendCommand(cmd, ref rsp, true);

            if (resp != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                if (profile != null)
                {
                    profile.processingEMV = false;
                }
                IDTechSDK.Profile.resumeListen(comm);
                return resp;
            }

            emvStart = DateTime.Now;
            // If byte 7 or byte 8 of the reply is 0x80, every status field shifts one byte later.
            // For example, rsp[7]=0x80 moves the checks to rsp[10] and rsp[11] and the error code
            // to rsp[12].
            int resultOffset = 0;
            if (rsp.Length > 6)
            {
                if (rsp[7] == 0x80 || rsp[8] == 0x80)
                {
                    resultOffset = 1;
                }
            }
            // The reply counts as success if either test passes: a 0x00 at 9+offset, or a 0x01 at
            // 10+offset.
            if (rsp[9 + resultOffset] == 0x00 || rsp[10 + resultOffset] == 0x01)
            {
                resp = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            else
            {
                RETURN_CODE cancelResp = emv_cancelTransaction();
                // The cancel result is discarded. A status byte of 0x05 is returned as
                // (RETURN_CODE)0x9105.
                return (RETURN_CODE)(rsp[11 + resultOffset] + 0x9100);
            }

            if (comm != null)
            {
                comm.emvEvent = false;
            }

            return resp;
        }

        /// <summary>
        /// Delegates to the shared device controller, so both methods cancel through the same path.
        /// </summary>
        public static RETURN_CODE emv_cancelTransaction()
        {
            return IDT_Device.SharedController.device_cancelTransaction();
        }

        public static RETURN_CODE emv_completeTransaction(bool commError, byte[] authCode, byte[] iad, byte[] tlvScripts, byte[] tlv)
        {
            byte[] rsp = new byte[8];
            byte[] cmd = new byte[256];

            IDTechComm profile = IDTechSDK.Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType());
            if (profile != null)
            {
                profile.processingEMV = true;
            }

            // When commError is true, the payload opens with 0000, and the auth code, IAD and
            // scripts below are all omitted.
            string onlineHex = commError == true ? "0000" : "FFFF";

            string strTlv = "";
            string strIssuerAuthData = "";
            string strIAD = "";
            string strTlvScripts = "";

            if (commError == false)
            {
                if (authCode != null)
                {
                    // Wraps the auth code as tag 9F5A with a one-byte hex length. For example,
                    // bytes 30 30 become "9F5A023030".
                    strIssuerAuthData = "9F5A" + authCode.Length.ToString("X2") + Common.getHexStringFromBytes(authCode);
                }
                if (iad != null)
                {
                    strIAD = "9F10" + iad.Length.ToString("X2") + Common.getHexStringFromBytes(iad);
                }
                if (tlvScripts != null)
                {
                    strTlvScripts = Common.getHexStringFromBytes(tlvScripts);
                }
            }

            if (tlv != null)
            {
                // The TLV is uppercased so that the literal "9F760100" search below matches
                // whatever hex case the conversion produced.
                strTlv = Common.getHexStringFromBytes(tlv).ToUpper();
            }

            // Tag 9F76 with length 01 and value 00 sets the bypass flag and is stripped from what
            // is sent. Replace removes every occurrence of it.
            if (strTlv.Contains("9F760100"))
            {
                IDT_Device._bypassCompletion = true;
                strTlv = strTlv.Replace("9F760100", "");
            }

            cmd = Common.grsiP2Command(0xF0, 0xA3, Common.getByteArray(onlineHex + strIssuerAuthData + strIAD + strTlvScripts + strTlv));
            if (cmd.Length < 6)
            {
                return RETURN_CODE.DATA_VALUE_ERR;
            }

            IDTechComm.waitForAdditionalData(true);
            RETURN_CODE resp = IDTechComm.sendCommand(cmd, ref rsp, true);
            // Unlike in authenticate, the comm is fetched only after sending, and this method
            // never sets emvEvent itself.
            IDTechComm comm = IDTechComm.currentComm();
            if (resp != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                if (profile != null)
                {
                    profile.processingEMV = false;
                }
                IDTechSDK.Profile.resumeListen(comm);
                return resp;
            }

            // The reply is parsed with the same offset and status rules as in authenticate.
            emvStart = DateTime.Now;
            int resultOffset = 0;
            if (rsp.Length > 6)
            {
                if (rsp[7] == 0x80 || rsp[8] == 0x80)
                {
                    resultOffset = 1;
                }
            }
            if (rsp[9 + resultOffset] == 0x00 || rsp[10 + resultOffset] == 0x01)
            {
                resp = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            else
            {
                RETURN_CODE cancelResp = emv_cancelTransaction();
                return (RETURN_CODE)(rsp[11 + resultOffset] + 0x9100);
            }

            if (comm != null)
            {
                comm.emvEvent = false;
            }

            return resp;
        }
    }
}
