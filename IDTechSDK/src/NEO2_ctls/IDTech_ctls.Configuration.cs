/*
 * Reads and writes the contactless reader's configuration by building framed commands with
 * Common.grsiP2Command, sending them through IDTechComm.sendCommand and checking the reply. Every
 * method follows the same path: build a frame from command byte 0x04 and a sub-command, reject a
 * frame shorter than 10 bytes, send it, then inspect the reply's status byte. A nonzero status is
 * turned into a RETURN_CODE by Common.getIDGError. The two read methods send the same sub-command
 * 0x34 and split the reply payload into FFE4 groups with Common.processTLVByFFE4: one picks a
 * single group by AID, the other lists them all. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IDTechSDK;

namespace NEO2_ctls
{
    partial class IDTech_ctls
    {
        /// <summary>
        /// Finds the stored group whose 9F06 value equals AID and returns that group's fields,
        /// re-encoded as TLV, in tlv. If no group matches, the method still returns the send
        /// result, which is success at that point, and tlv keeps the value passed in. Callers must
        /// therefore check tlv as well as the return code.
        /// </summary>
        public static RETURN_CODE ctls_retrieveApplicationData(byte[] AID, ref byte[] tlv)
        {
            byte[] response = new byte[128];

            byte[] bIDGCommand = new byte[512];

            // This is the same request that ctls_retrieveAIDList sends, and its reply holds the
            // FFE4 groups parsed below. An assembled frame shorter than 10 bytes is rejected as
            // malformed before anything is sent.
            bIDGCommand = Common.grsiP2Command(0x04, 0x34);
            if (bIDGCommand.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_BAD_FORMAT;
            }

            // Any result from the send other than RETURN_CODE_DO_SUCCESS is returned unchanged,
            // and the reply is not inspected.
            RETURN_CODE rRet = IDTechComm.sendCommand(bIDGCommand, ref response, true, 500, "");

            if (rRet != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rRet;
            }
            // A reply of a single zero byte is treated as carrying no usable data.
            if (response.Length == 1 && (response[0] == 0x00 ))
            {
                return RETURN_CODE.RETURN_CODE_BAD_DATA;
            }

            else
            {
                int iCommTypeOffset = 0;

                // Replies that begin with 0xD4 or 0x84 carry 8 extra leading bytes, so the status
                // and payload positions shift by 8. The status moves from byte 8 to byte 16, and
                // the payload moves from byte 10 to byte 18.
                if (response.Length > 1)// notified status
                {
                    if (response[0] == 0xD4 || response[0] == 0x84)
                    {
                        iCommTypeOffset = 8;
                    }
                }

                // A nonzero status byte means the reader refused the request. Byte 6 and that
                // status byte are passed to Common.getIDGError, which picks the return code.
                if (response != null && response.Length > 8 && response[8 + iCommTypeOffset] != 0x00)
                {
                    return Common.getIDGError(response[6], response[8 + iCommTypeOffset]);
                }

                
                else
                {
                    // The payload is everything after the status byte and the byte that follows
                    // it. For example, a 40-byte reply without the prefix yields 30 payload bytes,
                    // copied from index 10.
                    byte[] data = new byte[response.Length - (10 + iCommTypeOffset)];
                    Array.Copy(response, 10 + iCommTypeOffset, data, 0, data.Length);
                    
                    // The loop below reads each element as a map from FFE4 to a dictionary of tag
                    // names and hex-string values.
                    Dictionary<String, Dictionary<string, String>>[] tags = Common.processTLVByFFE4(data);

                    if (tags.Count() > 0)
                    {
                        foreach (Dictionary<String, Dictionary<string, String>> element in tags)
                        {
                            Dictionary<string, String> dicFields = null;

                            if (element.TryGetValue("FFE4", out dicFields))
                            {
                                String sStatus = null;
                                // When DF69 is present, a group is a candidate only if its hex
                                // value is nonzero, so a group whose DF69 parses to zero is
                                // skipped even if its AID matches. A null DF69 value is replaced
                                // with an empty string before parsing.
                                if (dicFields.TryGetValue("DF69", out sStatus))
                                {
                                    if (sStatus == null)
                                        sStatus = "";
                                    if (Convert.ToInt32(sStatus, 16) != 0x00)
                                    {
                                        String sAID = null;
                                        if (dicFields.TryGetValue("9F06", out sAID))
                                        {
                                            // Both sides are compared as upper-case hex strings,
                                            // so letter case in the stored 9F06 does not matter.
                                            // The first matching group wins, and its fields are
                                            // re-encoded with Common.encodeTags.
                                            if (sAID.ToUpper().Equals(Common.getHexStringFromBytes(AID).ToUpper()))
                                            {
                                                tlv = Common.encodeTags(dicFields);
                                                return rRet;
                                            }
                                        }
                                    }
                                }

                                else
                                {
                                    // Groups that carry no DF69 are matched on 9F06 alone.
                                    String sAID = null;
                                    if (dicFields.TryGetValue("9F06", out sAID))
                                    {
                                        if (sAID.ToUpper().Equals(Common.getHexStringFromBytes(AID).ToUpper()))
                                        {
                                            tlv = Common.encodeTags(dicFields);
                                            return rRet;
                                        }
                                    }
                                }
                            }
                        }

                     
                    }
                }
            }
            return rRet;
        }

        /// <summary>
        /// Lists the stored AIDs, building one small byte record per qualifying FFE4 group in the
        /// order the groups appear. response is replaced only when the reply holds at least one
        /// group. Otherwise it keeps its incoming value and the method returns the send result.
        /// </summary>
        public static RETURN_CODE ctls_retrieveAIDList(ref byte[][] response)
        {
            byte[] bResponse = new byte[128];

            byte[] bIDGCommand = new byte[512];

            bIDGCommand = Common.grsiP2Command(0x04, 0x34);
            if (bIDGCommand.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_BAD_FORMAT;
            }

            RETURN_CODE rRet = IDTechComm.sendCommand(bIDGCommand, ref bResponse, true, 500, "");

            if (rRet != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rRet;
            }
            if (bResponse.Length == 1 && (bResponse[0] == 0x00))
            {
                return RETURN_CODE.RETURN_CODE_BAD_DATA;
            }
            else
            {
                int iCommTypeOffset = 0;

                if (bResponse.Length > 1)// notified status
                {
                    if (bResponse[0] == 0xD4 || bResponse[0] == 0x84)
                    {
                        iCommTypeOffset = 8;
                    }
                }

                // This uses the same status position and error mapping as the other methods in
                // this class.
                if (bResponse != null && bResponse.Length > 8 && bResponse[8 + iCommTypeOffset] != 0x00)
                {
                    return Common.getIDGError(bResponse[6], bResponse[8 + iCommTypeOffset]);
                }
                else
                {
                    byte[] data = new byte[bResponse.Length - (10 + iCommTypeOffset)];
                    Array.Copy(bResponse, 10 + iCommTypeOffset, data, 0, data.Length);


                    Dictionary<String, Dictionary<string, String>>[] tags = Common.processTLVByFFE4(data);

                    // With zero groups the method skips this block entirely and response is not
                    // touched.
                    if (tags.Count() > 0)
                    {
                        // response is first sized for every group. Groups that are skipped leave
                        // trailing null slots, which are trimmed after the loop.
                        response = new byte[tags.Count()][];
                        int iTmpResponseArrayCnt = 0;
                        byte[][] tmpResponse;
                        foreach (Dictionary<String, Dictionary<string, String>> element in tags)
                        {
                            Dictionary<string, String> dicFields = null;

                            if (element.TryGetValue("FFE4", out dicFields))
                            {
                                string sStatus = null;
                                string sLAID = "";

                                // DF4D is read up front. If it is absent, sLAID becomes null and
                                // is replaced with an empty string before hex parsing.
                                bool bLAID = dicFields.TryGetValue("DF4D", out sLAID);
                                
                                String sLAIDLen = null;
                               
                                // A record can only be produced in this branch, which runs when
                                // the group carries 9F06.
                                if (dicFields.TryGetValue("9F06", out sLAIDLen))
                                {
                                    if (sLAIDLen == null)
                                        sLAIDLen = "";
                                    if (sLAID == null)
                                        sLAID = "";
                                    int iLAID = Convert.ToInt32(sLAID, 16);
                                    // Each stored AID is listed unless DF4D is 1.
                                    if (iLAID != 0x01)//ignore Proprietary
                                    {
                                        String sAID = null;
                                        if (dicFields.TryGetValue("9F06", out sAID))
                                        {
                                            dicFields.TryGetValue("DF69", out sStatus);
                                            // Each record is built by joining the hex strings
                                            // DFCC04, the DF69 value, DF672A, the AID and DF7003,
                                            // then converting the result to bytes. A missing DF69
                                            // contributes nothing, because string.Concat treats a
                                            // null element as empty.
                                            string[] data1 = { "DFCC04", sStatus, "DF672A", sAID, "DF7003" };
                                            byte[] bytes = Common.getByteArray(string.Concat(data1));
                                            // The byte after DFCC is overwritten with the AID
                                            // length in bytes. For example, an AID of
                                            // A1B2C3D4E5F607 has 14 hex digits, so bytes[2]
                                            // becomes 7.
                                            bytes[2] = (byte)(sAID.Length / 2);
                                            response[iTmpResponseArrayCnt++] = bytes;

                                        }
                                    }
                                }
                                else
                                {
                                    string sAID = null;

                                    if (sLAID == null)
                                        sLAID = "";
                                    int iLAID = Convert.ToInt32(sLAID, 16);
                                    if (dicFields.TryGetValue("9F06", out sAID) && iLAID != 0x01)//ignore Proprietary
                                    {
                                        bool bStatus = dicFields.TryGetValue("DF69", out sStatus);
                                        string[] data1 = { "DFCC04", sStatus, "DF672A", sAID, "DF7003" };
                                        byte[] bytes = Common.getByteArray(string.Concat(data1));
                                        bytes[2] = (byte)(sAID.Length / 2);
                                        response[iTmpResponseArrayCnt++] = bytes;

                                    }
                                }
                            }
                        }
                        
                        // Only the first iTmpResponseArrayCnt entries were filled. They are copied
                        // out, and response is rebuilt at exactly that length. For example, 5
                        // groups of which 1 has DF4D equal to 1 yield a 4-element response.
                        tmpResponse = new byte[iTmpResponseArrayCnt][];
                        for (int i = 0; i < iTmpResponseArrayCnt; ++i)
                        {
                            tmpResponse[i] = response[i];
                        }
                       
                        response = new byte[iTmpResponseArrayCnt][];
                        for (int i = 0; i < iTmpResponseArrayCnt; ++i)
                        {
                            response[i] = tmpResponse[i];
                        }
                        
                    }
                }
            }
            return rRet;
                        
        }
        /// <summary>
        /// Sends tlv to the reader with sub-command 0x24. A null tlv and an empty tlv are rejected
        /// with different codes before anything is sent. Success is reported when the reply's
        /// status byte is zero.
        /// </summary>
        public static RETURN_CODE ctls_setApplicationData(byte[] tlv)
        {
            if (tlv == null)
                return RETURN_CODE.RETURN_CODE_INPUT_INVALID;
            if (tlv.Length == 0)
                return RETURN_CODE.RETURN_CODE_LENGTH_INVALID;

            byte[] responseCommand = new byte[512];

            byte[] bIDGCommand = new byte[512];

            // The payload passes through a hex-string round trip before it is framed.
            bIDGCommand = Common.grsiP2Command(0x04, 0x24, Common.getByteArray(Common.getHexStringFromBytes(tlv)));
            if (bIDGCommand.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_BAD_FORMAT;
            }

            // The reply buffer is only used for its status byte. Any payload that comes back is
            // ignored.
            RETURN_CODE rRet = IDTechComm.sendCommand(bIDGCommand, ref responseCommand, true, 500, "");


            if (rRet != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rRet;
            }
            if (responseCommand.Length == 1 && (responseCommand[0] == 0x00))
            {
                return RETURN_CODE.RETURN_CODE_BAD_DATA;
            }

            else
            {
                int iCommTypeOffset = 0;

                if (responseCommand.Length > 1)// notified status
                {
                    if (responseCommand[0] == 0xD4 || responseCommand[0] == 0x84)
                    {
                        iCommTypeOffset = 8;
                    }
                }

                // The status position shifts by 8 for prefixed replies, exactly as in the read
                // methods.
                if (responseCommand != null && responseCommand.Length > 8 && responseCommand[8 + iCommTypeOffset] != 0x00)
                {
                     return Common.getIDGError(responseCommand[6], responseCommand[8 + iCommTypeOffset]);
                 }
                else
                    return rRet;
            }
        }

        /// <summary>
        /// Handles the request and reply the same way as ctls_setApplicationData, but uses
        /// sub-command 0x20. The same null and empty checks are made on tlv.
        /// </summary>
        public static RETURN_CODE ctls_setConfigurationGroup(byte[] tlv)
        {
            if (tlv == null)
                return RETURN_CODE.RETURN_CODE_INPUT_INVALID;
            if (tlv.Length == 0)
                return RETURN_CODE.RETURN_CODE_LENGTH_INVALID;
            
            byte[] responseCommand = new byte[512];

            byte[] bIDGCommand = new byte[512];

            // tlv is framed unchanged apart from the hex-string round trip, so the caller must
            // supply correctly formed TLV bytes.
            bIDGCommand = Common.grsiP2Command(0x04, 0x20, Common.getByteArray(Common.getHexStringFromBytes(tlv)));
            if (bIDGCommand.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_BAD_FORMAT;
            }
            RETURN_CODE rRet = IDTechComm.sendCommand(bIDGCommand, ref responseCommand, true, 500, "");


            if (rRet != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rRet;
            }
            if (responseCommand.Length == 1 && (responseCommand[0] == 0x00))
            {
                return RETURN_CODE.RETURN_CODE_BAD_DATA;
            }
            else
            {
                int iCommTypeOffset = 0;

                if (responseCommand.Length > 1)// notified status
                {
                    if (responseCommand[0] == 0xD4 || responseCommand[0] == 0x84)
                    {
                        iCommTypeOffset = 8;
                    }
                }

                if (responseCommand != null && responseCommand.Length > 8 && responseCommand[8 + iCommTypeOffset] != 0x00)
                {
                    return Common.getIDGError(responseCommand[6], responseCommand[8 + iCommTypeOffset]);
                }
                else
                    return rRet;
            }
        }

        /// <summary>
        /// Sends sub-command 0x2C with no payload. Only the reply status is checked, and no data is
        /// returned to the caller.
        /// </summary>
        public static RETURN_CODE ctls_setDefaultConfiguration()
        {
            byte[] response = new byte[128];

            byte[] bIDGCommand = new byte[512];

            bIDGCommand = Common.grsiP2Command(0x04, 0x2C);
            if (bIDGCommand.Length < 10)
            {
                return RETURN_CODE.RETURN_CODE_BAD_FORMAT;
            }

            RETURN_CODE rRet = IDTechComm.sendCommand(bIDGCommand, ref response, true, 500, "");

            if (rRet != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rRet;
            }
            // The single zero-byte reply check matches the read methods, so a reply with nothing
            // in it is reported as bad data rather than as success.
            if (response.Length == 1 && (response[0] == 0x00))
            {
                return RETURN_CODE.RETURN_CODE_BAD_DATA;
            }

            else
            {
                int iCommTypeOffset = 0;

                if (response.Length > 1)// notified status
                {
                    if (response[0] == 0xD4 || response[0] == 0x84)
                    {
                        iCommTypeOffset = 8;
                    }
                }

                if (response != null && response.Length > 8 && response[8 + iCommTypeOffset] != 0x00)
                {
                    return Common.getIDGError(response[6], response[8 + iCommTypeOffset]);
                }
                else
                {
                    return rRet;
                }
            }
        }

    }
}
