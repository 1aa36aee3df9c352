/*
 * Sends NEO2 reader commands built by Common.grsiP2Command through IDTechComm.sendCommand, then
 * checks and decodes each reply. device_activateTransaction checks the timeout and sets the shared
 * communication state (fast EMV flag, listen timeout, IDT_Device._timeout). It then fills in
 * default TLV tags and sends command 0x09/0x06. The info getters send 0x05 with sub-commands 0x00
 * to 0x04. Each reads a status byte whose position depends on a four-byte offset rule, then copies
 * or converts the payload.
 */
using System;
using System.Collections.Generic;
using IDTechSDK;

namespace NEO2_device {
    internal partial class IDTech_device {
        /// <summary>
        /// Sets IDTechComm's fast-EMV and listen-timeout state before sending, so these settings
        /// are already in place when the device replies.
        /// </summary>
        public static IDTechSDK.RETURN_CODE device_activateTransaction(int timeout, byte[] tags, byte[] options, bool isFastEMV = false)
        {
            // 3 is the lowest timeout that gives a positive listen timeout after subtracting 2.
            // 255 is the highest that fits the single hex byte written by ToString("X2"). For
            // example, timeout 30 gives a listen timeout of 28000 ms and a leading payload byte of
            // 0x1E.
            if(timeout< 3 || timeout > 255)
            {
                return RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER;
            }
            byte[] data = new byte[2000];
            byte[] command = new byte[5000];
            bool enable_optional_waitForAdditionalData_response = false;
            bool waitFor_additionalData_response = false;
            IDTechSDK.IDTechComm.setFastEMV(isFastEMV, "");
            IDTechSDK.IDTechComm.setListenTimeout((timeout - 2) * 1000, "");
            IDT_Device._timeout = timeout;
            
            // A null tag array is treated as empty, so the caller may pass no tags and still get
            // the defaults added below.
            if (tags == null)
            {
                tags = new byte[0];
            }


            // Parses the caller's TLV bytes into a map from hex tag string to hex value string, so
            // defaults can be added by key.
            Dictionary<string, string> dictTags = Common.processTLVUnencrypted(tags, false);
            
            string v;
            dictTags.TryGetValue("E6", out v);

            // The default is added only when the caller did not supply this tag; a value the
            // caller gives is kept as is.
            if (!dictTags.TryGetValue("E1470F000F03", out v))
            {                
                dictTags.Add("E1470F000F03", "20000000");
            }

            // When the caller leaves out E8, its value comes from IDT_Device._allowFallback: "01"
            // if fallback is allowed, "00" if not.
            if (!dictTags.TryGetValue("E8", out v))
            { 
                if (IDT_Device._allowFallback)
                {
                    dictTags.Add("E8", "01");
                }
                else
                {
                    dictTags.Add("E8", "00");
                }                
            }


            // Turns off waiting for additional data before this command is sent.
            IDTechSDK.IDTechComm.waitForAdditionalData(false, "");
            // The payload is the timeout byte followed by the re-encoded tags. For example,
            // timeout 30 with tag E8=01 gives 1E E8 01 01 plus the other default tag.
            command = Common.grsiP2Command(0x09, 0x06, Common.getByteArray(timeout.ToString("X2") + Common.getHexStringFromBytes(Common.encodeTags(dictTags))));
            RETURN_CODE ret = RETURN_CODE.RETURN_CODE_DO_NOTHING;
            // A built command shorter than six bytes is rejected before anything is sent.
            if (command.Length < 6)
            {
                return RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER;
            }
            ret = IDTechComm.sendCommand(command, ref data, waitFor_additionalData_response, 500, "");

            // A raw result of -255 is reported to callers as RETURN_CODE_NOT_READY.
            if ((int)ret == -255)
            {
                ret = RETURN_CODE.RETURN_CODE_NOT_READY;
            }
        
            int offset = 0;
            // When data[2] is 0x02 or data[1] echoes command 0x09, offset becomes 4 and the status
            // check below is skipped. Otherwise data[2] must be 0x00 or 0x06. Any other value,
            // such as 0x0A, cancels the wait and returns getIDGError(data[1], 0x0A).
            if (data.Length > 3 && (data[2] == 0x02 || data[1] == 0x09))
            {
                offset = 4;
            }
            else if (data.Length > 2 + offset && data[2 + offset] != 0x00 && data[2 + offset] != 0x06)
            {
                IDTechComm.cancelWaitForAdditionalData("");
                return Common.getIDGError(data[1], data[2]);
            }

            if (enable_optional_waitForAdditionalData_response)
            {
                IDTechComm.cancelWaitForAdditionalData("");
            }

            // The reply header is checked before the send result, so a device error status can
            // override a non-success code from sendCommand.
            if(ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            // Set emv event  
            IDTechComm comm = IDTechComm.currentComm("");
            // When a current connection exists, its emvEvent flag is cleared after a successful
            // send.
            if (comm != null)
            {
                if (!enable_optional_waitForAdditionalData_response)
                {
                    comm.emvEvent = false;
                }               
            }
            return ret;
        }

        /// <summary>
        /// Sends 0x05/0x00 and fills the caller's array. The caller decides how many bytes to read
        /// through type's length, so type must be non-null and sized beforehand.
        /// </summary>
        public static IDTechSDK.RETURN_CODE device_getProductType(ref byte[] type)
        {
            byte[] data = new byte[500];
            byte[] command = new byte[500];
            command = Common.grsiP2Command(0x05, 0x00);
            if (command.Length < 6)
            {
                return RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER;
            }
            RETURN_CODE ret = IDTechComm.sendCommand(command, ref data, false, "");

            // A reply of one zero byte is treated as no response from the device.
            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }
            int offset = 0;
            // Same offset rule as in device_activateTransaction: if data[2] is 0x02 or data[1]
            // echoes command 0x05, the status byte moves from index 1 to index 5.
            if (data.Length > 3)
            {
                if (data[2] == 0x02 || data[1] == 0x05)
                {
                    offset = 4;
                }
            }

            // Makes sure the status byte's index exists before reading it, so a short reply does
            // not throw.
            if (data.Length <= 1 + offset)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            // A nonzero status is turned into an error from the first byte and the status byte.
            if (data[1 + offset] != 0)
            {
                return IDTechSDK.Common.getIDGError(data[0], data[1 + offset]);
            }

            // Checks that enough bytes follow the first two to fill type completely; otherwise it
            // reports no response rather than copying part of it.
            if (data.Length - 2 < type.Length)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            // The copy always starts at index 2, whatever offset was chosen.
            System.Array.Copy(data, 2, type, 0, type.Length);
            return ret;
        }

        /// <summary>
        /// Same flow as device_getProductType, but sends sub-command 0x01.
        /// </summary>
        public static IDTechSDK.RETURN_CODE device_getProcessorType(ref byte[] type)
        {
            byte[] data = new byte[500];
            byte[] command = new byte[500];
            command = Common.grsiP2Command(0x05, 0x01);
            if (command.Length < 6)
            {
                return RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER;
            }
            RETURN_CODE ret = IDTechComm.sendCommand(command, ref data, false, "");

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }
            int offset = 0;
            if (data.Length > 3)
            {
                if (data[2] == 0x02 || data[1] == 0x05)
                {
                    offset = 4;
                }
            }

            if (data.Length <= 1 + offset)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            if (data[1 + offset] != 0)
            {
                return Common.getIDGError(data[0], data[1+offset]);
            }

            if (data.Length - 2 < type.Length)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            System.Array.Copy(data, 2, type, 0, type.Length);
            return ret;
        }
        /// <summary>
        /// Sends 0x05/0x02 and returns the payload as a string with one character per byte.
        /// </summary>
        public static IDTechSDK.RETURN_CODE device_getHardwareInfor(ref string ascii)
        {
            byte[] data = new byte[500];
            byte[] command = new byte[500];
            command = Common.grsiP2Command(0x05, 0x02);
            if (command.Length < 6)
            {
                return RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER;
            }
            RETURN_CODE ret = IDTechComm.sendCommand(command, ref data, false, "");

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }
            int offset = 0;
            if (data.Length > 3)
            {
                if (data[2] == 0x02 || data[1] == 0x05)
                {
                    offset = 4;
                }
            }

            if (data.Length <= 1 + offset)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            if (data[1 + offset] != 0)
            {
                return Common.getIDGError(data[0], data[1 + offset]);
            }

            // The payload length is little-endian in data[3] and data[4]. For example, 0x10 0x00
            // means 16 bytes starting at index 5, so data must hold at least 21 bytes.
            if (data.Length < 5 || data[3] + data[4] * 256 > data.Length - 5)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            byte[] type = new byte[data[3] + data[4] * 256];
            System.Array.Copy(data, 5, type, 0, type.Length);
            // Each byte is written as two hex digits and then parsed back, so it becomes the char
            // with the same code (0x41 becomes 'A'). The string ends up the same length as the
            // payload.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(type.Length * 3);
            foreach (byte b in type)
            {
                sb.AppendFormat("{0:X2}", b);
            }
            string hex = sb.ToString();
            ascii = "";
            for (int i = 0; i < hex.Length; i += 2)
            {
                var c = Convert.ToChar(Convert.ToUInt32(hex.Substring(i, 2), 16));
                ascii = ascii + c;
            }
            return ret;
        }

        /// <summary>
        /// Sends 0x05/0x03. It uses the same length-prefixed layout as the hardware info, but
        /// returns the payload as uppercase hex, two characters per byte.
        /// </summary>
        public static IDTechSDK.RETURN_CODE device_getUIDofMCU(ref string uid)
        {
            byte[] data = new byte[500];
            byte[] command = new byte[500];
            command = Common.grsiP2Command(0x05, 0x03);
            if (command.Length < 6)
            {
                return RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER;
            }
            RETURN_CODE ret = IDTechComm.sendCommand(command, ref data, false, "");

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }
            int offset = 0;
            if (data.Length > 3)
            {
                if (data[2] == 0x02 || data[1] == 0x05)
                {
                    offset = 4;
                }
            }

            if (data.Length <= 1 + offset)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            if (data[1 + offset] != 0)
            {
                return IDTechSDK.Common.getIDGError(data[0], data[1 + offset]);
            }

            if (data.Length < 5 || data[3] + data[4] * 256 > data.Length - 5)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            byte[] type = new byte[data[3] + data[4] * 256];
            System.Array.Copy(data, 5, type, 0, type.Length);
            System.Text.StringBuilder sb = new System.Text.StringBuilder(type.Length * 3);
            foreach (byte b in type)
            {
                sb.AppendFormat("{0:X2}", b);
            }
            // For example, payload bytes 01 AB give "01AB".
            uid = sb.ToString();
            return ret;
        }

        /// <summary>
        /// Sends 0x05/0x04. Decoding matches device_getHardwareInfor: the length comes from
        /// data[3..4], the bytes from index 5, and each byte is converted to the char with the same
        /// code.
        /// </summary>
        public static IDTechSDK.RETURN_CODE device_getModuleVer(ref string moduleVer)
        {
            byte[] data = new byte[500];
            byte[] command = new byte[500];
            command = Common.grsiP2Command(0x05, 0x04);
            if (command.Length < 6)
            {
                return RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER;
            }
            RETURN_CODE ret = IDTechComm.sendCommand(command, ref data, false, "");

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }
            int offset = 0;
            if (data.Length > 3)
            {
                if (data[2] == 0x02 || data[1] == 0x05)
                {
                    offset = 4;
                }
            }

            if (data.Length <= 1 + offset)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            if (data[1 + offset] != 0)
            {
                return IDTechSDK.Common.getIDGError(data[0], data[1 + offset]);
            }

            // Rejects replies whose stated length goes past the received bytes, so the copy below
            // stays within bounds.
            if (data.Length < 5 || data[3] + data[4] * 256 > data.Length - 5)
            {
                return RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND;
            }

            byte[] type = new byte[data[3] + data[4] * 256];
            System.Array.Copy(data, 5, type, 0, type.Length);
            System.Text.StringBuilder sb = new System.Text.StringBuilder(type.Length * 3);
            foreach (byte b in type)
            {
                sb.AppendFormat("{0:X2}", b);
            }
            string hex = sb.ToString();
            moduleVer = "";
            for (int i = 0; i < hex.Length; i += 2)
            {
                var c = Convert.ToChar(Convert.ToUInt32(hex.Substring(i, 2), 16));
                moduleVer = moduleVer + c;
            }
            return ret;
        }
    }
}
