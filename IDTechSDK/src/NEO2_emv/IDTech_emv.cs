/*
 * Builds and sends the host's EMV commands to an IDTech reader: starting a transaction, and
 * answering the reader's mid-transaction requests for a display prompt, a PIN or magnetic-stripe
 * data. Apart from the LCD error path, each method builds its payload as a hex string, converts it
 * to bytes and wraps it with grsiP2Command under DF and a second byte (81, 83 or 84), returning -4
 * when the frame is shorter than 6 bytes. emv_activateTransaction sends its frame synchronously
 * through sendCommand and sets shared state: the listen timeout, IDT_Device's _forceOnline and
 * _timeout, the processingEMV and emvEvent comm flags, and emvStart. The response methods first
 * offer their frame to injectEMVCommand and send it themselves only when it is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Payload;
namespace NEO2_emv
{
    partial class IDTech_emv
    {
        /// <summary>
        /// This command starts an EMV Transaction
        /// </summary>
        /// <param name="timeout">Time, in seconds, that the device will wait for transaction completion (card removal)</param>
        /// <param name="tags">TLV encoded Tags as defined in Section 2.12.3</param>
        /// <param name="forceOnline">Indicated if the transaction if Online or Offline. 1 is Online
        /// 0 is Offline.
        /// </param>
        /// <returns>
        /// Status of Command
        /// </returns>
        public static IDTechSDK.RETURN_CODE emv_activateTransaction(int timeout, byte[] tags, bool forceOnline, bool isFastEMV = false)
        {
            // The fast-EMV mode is set on the comm class before any other work in this call,
            // including the early-return paths.
            IDTechSDK.IDTechComm.setFastEMV(isFastEMV);
            IDTechSDK.IDTechComm comm = IDTechSDK.IDTechComm.currentComm();
            // Callbacks are cleared and emvEvent is raised on the current comm. The range-failure,
            // send-failure, status-failure and success paths below all lower it again.
            if (comm != null)
            {
                comm.clearAllCallbacks();
                comm.emvEvent = true;
            }
            IDTechSDK.RETURN_CODE ret;

            byte[] response = new byte[500];
            byte[] cmd = new byte[500];

            // Listening lasts five seconds longer than the device timeout and is counted in
            // milliseconds: a timeout of 30 gives (30 + 5) * 1000 = 35000.
            IDTechSDK.IDTechComm.setListenTimeout((timeout + 5) * (1000)); // extend listening for timeout (each count is 1 second) 
            // These values stay on IDT_Device's static fields after this call returns.
            IDTechSDK.IDT_Device._forceOnline = forceOnline;
            IDTechSDK.IDT_Device._timeout = timeout;

            // The online flag becomes the first payload byte, "01" or "00".
            string forceOnlineStr = (forceOnline) ? "01" : "00";

            // processingEMV is set on the comm found by device and connection type. emvEvent is
            // set on the one from currentComm(), so the two flags may live on different objects.
            IDTechSDK.IDTechComm _comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device.getDeviceType(), IDTechSDK.IDT_Device.getConnectionType());
            if (_comm != null)
            {
                _comm.processingEMV = true;
            }

            string timeoutStr = IDTechSDK.Common.getTimeout(timeout);
            string TxTypeStr = IDTechSDK.Common.getTimeout(timeout);
            // A null tag array is treated as empty, so the TLV parse below always gets an array.
            if (tags == null)
            {
                tags = new byte[] { };
            }
            // The caller's TLV bytes are parsed into a tag-to-value map. That map is encoded again
            // when the command is built, so the device receives the re-encoded form rather than
            // the raw input.
            Dictionary<string, string> _tags = IDTechSDK.Common.processTLVUnencrypted(tags, false);
            byte[] _tagBytes = IDTechSDK.Common.encodeTags(_tags);

            // Only 0 to 60 seconds inclusive are accepted. A timeout of 61 undoes processingEMV,
            // resumes listening, lowers emvEvent and returns -3. The listen timeout and device
            // fields set above are not restored.
            if ((timeout < 0) || (timeout > 60))
            {
                if (_comm != null)
                {
                    _comm.processingEMV = false;
                }
                IDTechSDK.Profile.resumeListen(comm);
                if (comm != null)
                {
                    comm.emvEvent = false;
                }
                return (IDTechSDK.RETURN_CODE)(-3);
            }

            // The payload order is the online byte, the timeout string, TxTypeStr, and then the
            // hex of the encoded tags.
            cmd = IDTechSDK.Common.grsiP2Command((byte)(0xDF), (byte)(0x81), IDTechSDK.Common.getByteArray(forceOnlineStr + timeoutStr + TxTypeStr + IDTechSDK.Common.getHexStringFromBytes(IDTechSDK.Common.encodeTags(_tags))));

            if (cmd.Length < 6)
            {
                return (IDTechSDK.RETURN_CODE)(-4);
            }

            // Both calls get the isBTLE field's value as their flag.
            IDTechSDK.IDTechComm.waitForAdditionalData((isBTLE) ? true : false);
            ret = IDTechSDK.IDTechComm.sendCommand(cmd, ref response, (isBTLE) ? true : false);
            if (ret != 0)
            {

                if (_comm != null)
                {
                    _comm.processingEMV = false;
                }
                IDTechSDK.Profile.resumeListen(comm);
                if (comm != null)
                {
                    comm.emvEvent = false;
                }
                return ret;
            }

            // emvStart records when the command was sent successfully, before the device's status
            // byte is checked.
            emvStart = DateTime.Now;

            int _offset = 0;

            // A leading 0xFF or 0xFE marker shifts the status bytes one place. For a reply of FF
            // 00 …, _offset is 1 and the status is read from response[2].
            if (response.Length > 3)
            {
                if ((response[0] == 0xFF) || (response[0] == 0xFE))
                {
                    _offset = 1;
                }
            }

            // A status byte of 0x00 or 0xFD counts as acceptance.
            if ((response[1 + _offset] == 0x00) || (response[1 + _offset] == 0xFD))
            {
                ret = 0;
            }
            else
            {
                // On any other status, emvEvent is lowered, a cancel is sent, and the next byte is
                // returned offset by 0xFF000000. A byte of 0x0A gives 0xFF00000A.
                if (comm != null)
                {
                    comm.emvEvent = false;
                }

                IDTechSDK.RETURN_CODE noticancel = emv_cancelTransaction();
                return (IDTechSDK.RETURN_CODE)(response[2 + _offset] + 0xFF000000);
            }

            // On success, processingEMV stays true and only emvEvent is lowered.
            if (comm != null)
            {
                comm.emvEvent = false;
            }
            return ret;
        }


        /// <summary>
        /// This command provides the Host new LCD display prompt for next EMV transaction step.
        /// </summary>
        public static IDTechSDK.RETURN_CODE emv_callbackResponseLCD(IDTechSDK.EMV_LCD_DISPLAY_MODE type, byte selection)
        {
            IDTechSDK.IDTechComm _comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device._deviceType, IDTechSDK.IDT_Device._connectionType);
            // ERROR mode sends no new command. An AR response packet is written, the data-sent
            // callback reports the fixed bytes FF810064, EMV listening resumes and success is
            // returned.
            if (type == IDTechSDK.EMV_LCD_DISPLAY_MODE.ERROR)
            {
                _comm.writeARResponsePacket();
                IDTechSDK.IDT_Device.sendDataSentCallback(_comm.getDeviceType(), IDTechSDK.Common.getByteArray("FF810064"), _comm.IP);
                _comm.resumeEMVListen();
                return IDTechSDK.RETURN_CODE.EMV_SUCCESS;
            }

            byte[] cmd = new byte[30];
            byte[] response = new byte[100];
            StringBuilder tagsBuilder = new StringBuilder();
            // Both the selection and the mode value are written as two hex digits, for example
            // selection 5 gives "05".
            string tmp = selection.ToString("X2");
            string t = ((int)type).ToString("X2");

            if (type == IDTechSDK.EMV_LCD_DISPLAY_MODE.DISPLAY_ONLY)
            {
                tagsBuilder.Append("DF81003002" + t);
            }
            else
            {
                tagsBuilder.Append("DF81003A04" + t + "3202" + tmp);
            }

            // DISPLAY_ONLY sends only the mode byte. Other modes append "3202" and the selection,
            // so mode 1 with selection 3 gives the payload "01320203".
            if (type == IDTechSDK.EMV_LCD_DISPLAY_MODE.DISPLAY_ONLY)
            {
                cmd = IDTechSDK.Common.grsiP2Command((byte)(0xDF), (byte)(0x81), IDTechSDK.Common.getByteArray(t));
            }
            else
            {
                cmd = IDTechSDK.Common.grsiP2Command((byte)(0xDF), (byte)(0x81), IDTechSDK.Common.getByteArray(t + "3202" + tmp));
            }

            if (cmd.Length < 6)
            {
                return (IDTechSDK.RETURN_CODE)(-4);
            }

            // injectEMVCommand hands the frame to the running EMV exchange. When it refuses, the
            // frame is written directly while EMV listening is paused. Success is returned on both
            // paths, whatever the write returns.
            if (!_comm.injectEMVCommand(cmd))
            {
                // Don't wait for any responses as we have probably been canceled or timed-out.
                // We're simply sending this just to clear the screen
                _comm.pauseEMVListen();
                uint return_code = _comm.usb_com_Write(cmd);
                IDTechSDK.IDT_Device.sendDataSentCallback(_comm.getDeviceType(), cmd, _comm.IP);
                _comm.resumeEMVListen();
            }
            return IDTechSDK.RETURN_CODE.EMV_SUCCESS;
        }

        /// <summary>
        /// This command provides the Host with the encrypted PIN and KSN of the PIN from the user
        /// </summary>
        public static IDTechSDK.RETURN_CODE emv_callbackResponsePIN(IDTechSDK.EMV_PIN_MODE type, byte[] KSN, byte[] PIN)
        {
            byte[] cmd = new byte[30];
            byte[] response = new byte[100];

            // Every mode except NOT_SUPPORTED needs a PIN: null returns -23 and empty returns -24.
            // KSN may be null.
            if (type != IDTechSDK.EMV_PIN_MODE.NOT_SUPPORTED)
            {
                if (PIN == null)
                {
                    return (IDTechSDK.RETURN_CODE)(-23);
                }
                else if (PIN.Length == 0)
                {
                    return (IDTechSDK.RETURN_CODE)(-24);
                }
            }
            StringBuilder tagsBuilder = new StringBuilder();

            int totalLength;
            int temp = (int)type;
            if (type == IDTechSDK.EMV_PIN_MODE.NOT_SUPPORTED)
            {
                tagsBuilder.Append(StringTable.ReadInternedString(289));
            }
            else if (((int)type == 2) || ((int)type == 3) || ((int)type == 4))
            {
                totalLength = 4 + PIN.Length;
                tagsBuilder.Append(totalLength.ToString("X2") + "00");
                tagsBuilder.Append(temp.ToString("X2"));
                tagsBuilder.Append(StringTable.ReadInternedString(157));
                tagsBuilder.Append(PIN.Length.ToString("X2") + "00" + IDTechSDK.Common.getHexStringFromBytes(PIN));
            }
            else
            {
                totalLength = 3 + (KSN ?? new byte[0]).Length + 2 + PIN.Length;
                tagsBuilder.Append(totalLength.ToString("X2") + "00");
                tagsBuilder.Append(temp.ToString("X2"));
                tagsBuilder.Append((KSN ?? new byte[0]).Length.ToString("X2") + "00" + IDTechSDK.Common.getHexStringFromBytes(KSN));
                tagsBuilder.Append(PIN.Length.ToString("X2") + "00" + IDTechSDK.Common.getHexStringFromBytes(PIN));
            }
            cmd = IDTechSDK.Common.getByteArray(StringTable.ReadInternedString(302) + tagsBuilder.ToString());
            tagsBuilder = new StringBuilder();

            // The sent payload is the mode byte, then, for supported modes, a KSN field and a PIN
            // field. Each field is its length in two hex digits, then "00", then the bytes, so an
            // 8-byte PIN becomes "08" "00" plus 16 hex digits. A null or empty KSN is replaced by
            // a fixed string-table entry.
            tagsBuilder.Append(temp.ToString("X2"));
            if (type != IDTechSDK.EMV_PIN_MODE.NOT_SUPPORTED)
            {
                if (KSN == null)
                {
                    tagsBuilder.Append(StringTable.ReadInternedString(157));
                }
                else if (KSN.Length == 0)
                {
                    tagsBuilder.Append(StringTable.ReadInternedString(157));
                }
                else
                {
                    tagsBuilder.Append(KSN.Length.ToString("X2") + "00" + IDTechSDK.Common.getHexStringFromBytes(KSN));
                }

                tagsBuilder.Append(PIN.Length.ToString("X2") + "00" + IDTechSDK.Common.getHexStringFromBytes(PIN));
            }
            cmd = IDTechSDK.Common.getByteArray(tagsBuilder.ToString());

            // Despite its name, response holds the outgoing command frame here.
            response = IDTechSDK.Common.grsiP2Command((byte)(0xDF), (byte)(0x83), cmd);
            if (response.Length < 6)
            {
                return (IDTechSDK.RETURN_CODE)(-4);
            }

            IDTechSDK.IDTechComm _comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device._deviceType, IDTechSDK.IDT_Device._connectionType);
            // If injection is refused, the frame is written directly while the listener is
            // paused. If no comm is found, nothing is sent. 0 is returned either way.
            if (_comm != null)
            {
                if (_comm.injectEMVCommand(response))
                {
                    return IDTechSDK.RETURN_CODE.EMV_SUCCESS;
                }
            }

            if (_comm == null)
            {
                return IDTechSDK.RETURN_CODE.EMV_SUCCESS;
            }
            _comm.pauseEMVListen();
            _comm.usb_com_Write(response);
            IDTechSDK.IDT_Device.sendDataSentCallback(_comm.getDeviceType(), response, _comm.IP);
            _comm.resumeEMVListen();
            return IDTechSDK.RETURN_CODE.EMV_SUCCESS;
        }

        /// <summary>
        /// This command passes back magnetic stripe information that was part of an EMV transaction to the RP65's EMV Processing Engine.
        /// </summary>
        /// <param name="MSR"></param>
        public static IDTechSDK.RETURN_CODE emv_callbackResponseMSR(byte[] MSR)
        {
            byte[] cmd = new byte[30];
            byte[] response = new byte[100];
            StringBuilder tagsBuilder = new StringBuilder();
            // tmp_HP holds the low byte of the length and tmp_LP the high byte. Appending tmp_HP
            // first gives a little-endian length, so 300 bytes (0x012C) becomes "2C01".
            int len = MSR.Length;
            byte tmp_LP = (byte)((len >> 8) & 0xFF);
            byte tmp_HP = (byte)((len) & 0xFF);

            tagsBuilder.Append(tmp_HP.ToString("X2"));
            tagsBuilder.Append(tmp_LP.ToString("X2"));
            tagsBuilder.Append(IDTechSDK.Common.getHexStringFromBytes(MSR));

            // A fixed string-table prefix comes before the length and the stripe bytes.
            byte[] msrData = IDTechSDK.Common.getByteArray(StringTable.ReadInternedString(319) + tagsBuilder.ToString());

            response = IDTechSDK.Common.grsiP2Command((byte)(0xDF), (byte)(0x84), msrData);
            if (response.Length < 6)
            {
                return (IDTechSDK.RETURN_CODE)(-4);
            }

            IDTechSDK.IDTechComm _comm = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device._deviceType, IDTechSDK.IDT_Device._connectionType);
            if (_comm != null)
            {
                if (_comm.injectEMVCommand(response))
                {
                    return IDTechSDK.RETURN_CODE.EMV_SUCCESS;
                }
            }
            // When injection is refused or there is no comm, the frame goes through sendCommand
            // and the reply lands in the 30-byte cmd buffer passed by reference.
            IDTechSDK.RETURN_CODE _return_code = IDTechSDK.IDTechComm.sendCommand(response, ref cmd, (isBTLE) ? true : false);
            if (_return_code != 0)
            {
                return _return_code;
            }

            _return_code = IDTechSDK.RETURN_CODE.EMV_SUCCESS;
            // The reply is framed again, and a leading 0xFE is rewritten to 0xFF before parseData
            // sees it. The comm is looked up again for each of the two parser calls, and success
            // is returned after them.
            byte[] _cmd = IDTechSDK.Common.makeCommand(cmd);

            if (_cmd.Length > 3 && _cmd[0] == 0xFE)
            {
                _cmd[0] = 0xFF;
            }
            IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device._deviceType, IDTechSDK.IDT_Device._connectionType).parseData(_cmd);
            bool b = IDTechSDK.Profile.getComm(IDTechSDK.IDT_Device._deviceType, IDTechSDK.IDT_Device._connectionType).parserEMVCallback(IDTechSDK.Common.getByteArray(StringTable.ReadInternedString(336)));

            return _return_code;
        }
    }
}
