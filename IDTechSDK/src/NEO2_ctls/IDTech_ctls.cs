/*
 * Sends contactless configuration commands to a reader through IDTechComm and unpacks the framed
 * replies. Each method builds a command, either with Common.grsiP2Command or from a hex template,
 * and sends it with IDTechComm.sendCommand. It then checks the reply the same way each time: a
 * special short-reply case, a header offset chosen from two header bytes, and a nonzero status
 * byte turned into an error by Common.getIDGError. ctls_getAllConfigurationGroups also pulls
 * follow-up frames with IDTechComm.readAdditionalData, joins their payloads and splits the result
 * into encoded tag groups. Sizes, positions and return codes are looked up through IntValues.Get,
 * and prefix strings through StringValues.Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using IDTechSDK;
using Protection;

namespace NEO2_ctls
{
    internal partial class IDTech_ctls
    {
        // Methods
        public static RETURN_CODE ctls_getAllConfigurationGroups(ref byte[][] response)
        {
            // recvBuff is only a starting buffer; it is passed by ref to sendCommand, so
            // afterwards it holds the reply, and the reply's own length governs every later index.
            byte[] recvBuff = new byte[IntValues.Get(460)];
            byte[] sentData = new byte[IntValues.Get(464)];
            // The grsiP2Command result replaces the array allocated above; a result shorter than
            // the minimum makes the method return an error code before anything is sent.
            sentData = Common.grsiP2Command((byte)IntValues.Get(468), (byte)IntValues.Get(472));
            if (sentData.Length < IntValues.Get(476))
            {
                return (RETURN_CODE)IntValues.Get(480);
            }
            // Any transport failure is returned unchanged, and response is left untouched.
            RETURN_CODE ret = IDTechComm.sendCommand(sentData, ref recvBuff, IntValues.Get(484) != 0, IntValues.Get(488), "");
            if (ret != RETURN_CODE.DLL_SUCCESS)
            {
                return ret;
            }
            // A reply of exactly this length whose byte at the given position is zero is handled
            // as its own case: it returns a fixed code instead of being parsed.
            if (recvBuff.Length == IntValues.Get(492) && recvBuff[IntValues.Get(496)] == 0)
            {
                return (RETURN_CODE)IntValues.Get(500);
            }
            int offset = IntValues.Get(504);
            // The offset moves both the status byte and the payload start. When the reply is long
            // enough and either of two header bytes matches its expected value, the alternative
            // offset is used for the rest of the method, including every follow-up frame.
            if (recvBuff.Length > IntValues.Get(508) && (recvBuff[IntValues.Get(512)] == IntValues.Get(516) || recvBuff[IntValues.Get(520)] == IntValues.Get(524)))
            {
                offset = IntValues.Get(528);
            }
            // A nonzero status byte, read at its position plus the offset, stops processing;
            // getIDGError combines it with another header byte into the returned code.
            if (recvBuff != null && recvBuff.Length > IntValues.Get(532) && recvBuff[IntValues.Get(536) + offset] != 0)
            {
                return Common.getIDGError(recvBuff[IntValues.Get(540)], recvBuff[IntValues.Get(544) + offset]);
            }
            // The first payload is everything after the header and offset. For example, if a reply
            // is 50 bytes and the header plus offset spans 10, aidList gets 40 bytes.
            byte[] aidList = new byte[recvBuff.Length - (IntValues.Get(548) + offset)];
            Array.Copy(recvBuff, IntValues.Get(552) + offset, aidList, IntValues.Get(556), aidList.Length);
            recvBuff = new byte[IntValues.Get(560)];
            // Follow-up frames are read one after another. Each later read happens only when the
            // previous frame came back non-empty, so the first empty frame ends the chain.
            RETURN_CODE resultcode = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(564));
            // A section whose frame is never read keeps the length it was created with here, and
            // that initial content is still copied into resp below.
            byte[] balanceLimits = new byte[IntValues.Get(568)];
            byte[] balanceMax = new byte[IntValues.Get(572)];
            byte[] capkList1 = new byte[IntValues.Get(576)];
            byte[] capkList2 = new byte[IntValues.Get(580)];
            byte[] capkList3 = new byte[IntValues.Get(584)];
            byte[] capkList4 = new byte[IntValues.Get(588)];
            byte[] capkList5 = new byte[IntValues.Get(592)];
            byte[] fc = new byte[IntValues.Get(596)];
            byte[] floorLimit = new byte[IntValues.Get(600)];
            byte[] publicKeys = new byte[IntValues.Get(604)];
            byte[] publicKeyValues = new byte[IntValues.Get(608)];
            if (recvBuff.Length != 0)
            {
                // Every follow-up frame is trimmed with the same header size and offset. The
                // offset was chosen from the first reply only.
                balanceLimits = new byte[recvBuff.Length - (IntValues.Get(612) + offset)];
                Array.Copy(recvBuff, IntValues.Get(616) + offset, balanceLimits, IntValues.Get(620), balanceLimits.Length);
                recvBuff = new byte[IntValues.Get(624)];
                IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(628));
                if (recvBuff.Length != 0)
                {
                    balanceMax = new byte[recvBuff.Length - (IntValues.Get(632) + offset)];
                    Array.Copy(recvBuff, IntValues.Get(636) + offset, balanceMax, IntValues.Get(640), balanceMax.Length);
                    recvBuff = new byte[IntValues.Get(644)];
                    RETURN_CODE retCode3 = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(648));
                    if (recvBuff.Length != 0)
                    {
                        capkList1 = new byte[recvBuff.Length - (IntValues.Get(652) + offset)];
                        Array.Copy(recvBuff, IntValues.Get(656) + offset, capkList1, IntValues.Get(660), capkList1.Length);
                        recvBuff = new byte[IntValues.Get(664)];
                        RETURN_CODE retCode4 = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(668));
                        if (recvBuff.Length != 0)
                        {
                            capkList2 = new byte[recvBuff.Length - (IntValues.Get(672) + offset)];
                            Array.Copy(recvBuff, IntValues.Get(676) + offset, capkList2, IntValues.Get(680), capkList2.Length);
                            recvBuff = new byte[IntValues.Get(684)];
                            RETURN_CODE retCode5 = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(688));
                            if (recvBuff.Length != 0)
                            {
                                capkList3 = new byte[recvBuff.Length - (IntValues.Get(692) + offset)];
                                Array.Copy(recvBuff, IntValues.Get(696) + offset, capkList3, IntValues.Get(700), capkList3.Length);
                                recvBuff = new byte[IntValues.Get(704)];
                                RETURN_CODE retCode6 = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(708));
                                if (recvBuff.Length != 0)
                                {
                                    capkList4 = new byte[recvBuff.Length - (IntValues.Get(712) + offset)];
                                    Array.Copy(recvBuff, IntValues.Get(716) + offset, capkList4, IntValues.Get(720), capkList4.Length);
                                    recvBuff = new byte[IntValues.Get(724)];
                                    RETURN_CODE retCode7 = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(728));
                                    if (recvBuff.Length != 0)
                                    {
                                        capkList5 = new byte[recvBuff.Length - (IntValues.Get(732) + offset)];
                                        Array.Copy(recvBuff, IntValues.Get(736) + offset, capkList5, IntValues.Get(740), capkList5.Length);
                                        recvBuff = new byte[IntValues.Get(744)];
                                        RETURN_CODE retCode8 = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(748));
                                        if (recvBuff.Length != 0)
                                        {
                                            fc = new byte[recvBuff.Length - (IntValues.Get(752) + offset)];
                                            Array.Copy(recvBuff, IntValues.Get(756) + offset, fc, IntValues.Get(760), fc.Length);
                                            recvBuff = new byte[IntValues.Get(764)];
                                            RETURN_CODE retCode9 = IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(768));
                                            if (recvBuff.Length != 0)
                                            {
                                                floorLimit = new byte[recvBuff.Length - (IntValues.Get(772) + offset)];
                                                Array.Copy(recvBuff, IntValues.Get(776) + offset, floorLimit, IntValues.Get(780), floorLimit.Length);
                                                recvBuff = new byte[IntValues.Get(784)];
                                                IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(788));
                                                if (recvBuff.Length != 0)
                                                {
                                                    publicKeys = new byte[recvBuff.Length - (IntValues.Get(792) + offset)];
                                                    Array.Copy(recvBuff, IntValues.Get(796) + offset, publicKeys, IntValues.Get(800), publicKeys.Length);
                                                    recvBuff = new byte[IntValues.Get(804)];
                                                    IDTechComm.readAdditionalData(ref recvBuff, IntValues.Get(808));
                                                    if (recvBuff.Length != 0)
                                                    {
                                                        publicKeyValues = new byte[recvBuff.Length - (IntValues.Get(812) + offset)];
                                                        Array.Copy(recvBuff, IntValues.Get(816) + offset, publicKeyValues, IntValues.Get(820), publicKeyValues.Length);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // resp joins all twelve sections in a fixed order, and respIndex advances by each
            // section's length. With a 40-byte aidList and a 12-byte balanceLimits, balanceMax
            // starts 52 bytes past the starting index.
            byte[] resp = new byte[aidList.Length + balanceLimits.Length + balanceMax.Length + capkList1.Length + capkList2.Length + capkList3.Length + capkList4.Length + capkList5.Length + fc.Length + floorLimit.Length + publicKeys.Length + publicKeyValues.Length];
            int respIndex = IntValues.Get(824);
            Array.Copy(aidList, IntValues.Get(828), resp, respIndex, aidList.Length);
            respIndex += aidList.Length;
            Array.Copy(balanceLimits, IntValues.Get(832), resp, respIndex, balanceLimits.Length);
            respIndex += balanceLimits.Length;
            Array.Copy(balanceMax, IntValues.Get(836), resp, respIndex, balanceMax.Length);
            respIndex += balanceMax.Length;
            Array.Copy(capkList1, IntValues.Get(840), resp, respIndex, capkList1.Length);
            respIndex += capkList1.Length;
            Array.Copy(capkList2, IntValues.Get(844), resp, respIndex, capkList2.Length);
            respIndex += capkList2.Length;
            Array.Copy(capkList3, IntValues.Get(848), resp, respIndex, capkList3.Length);
            respIndex += capkList3.Length;
            Array.Copy(capkList4, IntValues.Get(852), resp, respIndex, capkList4.Length);
            respIndex += capkList4.Length;
            Array.Copy(capkList5, IntValues.Get(856), resp, respIndex, capkList5.Length);
            respIndex += capkList5.Length;
            Array.Copy(fc, IntValues.Get(860), resp, respIndex, fc.Length);
            respIndex += fc.Length;
            Array.Copy(floorLimit, IntValues.Get(864), resp, respIndex, floorLimit.Length);
            respIndex += floorLimit.Length;
            Array.Copy(publicKeys, IntValues.Get(868), resp, respIndex, publicKeys.Length);
            respIndex += publicKeys.Length;
            Array.Copy(publicKeyValues, IntValues.Get(872), resp, respIndex, publicKeyValues.Length);
            // processTLVByFFE4 splits the joined bytes into data sets, each a dictionary of tag
            // dictionaries.
            Dictionary<string, Dictionary<string, string>>[] responseTags = Common.processTLVByFFE4(resp);
            // response is replaced only when the parsed count exceeds the threshold; otherwise the
            // caller's array stays as it was while the method still returns success.
            if (responseTags.Count() > IntValues.Get(876))
            {
                // response gets one slot per data set. Only sets containing the looked-up key are
                // encoded, and they fill consecutive slots, so trailing slots stay null when some
                // sets lack the key.
                response = new byte[responseTags.Count()][];
                int subsCount = IntValues.Get(880);
                for (int index = IntValues.Get(884); index < responseTags.Length; index += IntValues.Get(892))
                {
                    Dictionary<string, Dictionary<string, string>> dataSet = responseTags[index];
                    Dictionary<string, string> outerTag = null;
                    if (dataSet.TryGetValue(StringValues.Get(72), out outerTag))
                    {
                        int slot = subsCount;
                        subsCount = slot + IntValues.Get(888);
                        // Common.encodeTags turns the inner tag dictionary back into bytes for
                        // this slot.
                        response[slot] = Common.encodeTags(outerTag);
                    }
                }
            }
            // ret is DLL_SUCCESS here, because every failed send returned earlier.
            return ret;
        }

        public static RETURN_CODE ctls_updateBalance(byte statusCode, byte[] authCode, byte[] date, byte[] time)
        {
            // Each optional argument may be null, in which case it is left out of the command.
            // When given, it must have its exact length, or a distinct error code is returned
            // before anything is sent.
            if (authCode != null && authCode.Length != IntValues.Get(896))
            {
                return (RETURN_CODE)IntValues.Get(900);
            }
            if (date != null && date.Length != IntValues.Get(904))
            {
                return (RETURN_CODE)IntValues.Get(908);
            }
            if (time != null && time.Length != IntValues.Get(912))
            {
                return (RETURN_CODE)IntValues.Get(916);
            }
            // The command data starts with the hex of a fixed-size field carrying statusCode. The
            // optional parts follow in the order authCode, date, time, each preceded by its own
            // prefix string; with only date supplied, the string is the field hex, the date prefix
            // and the date hex.
            byte[] field = new byte[IntValues.Get(920)];
            field[IntValues.Get(924)] = statusCode;
            string strCommandData = Common.getHexStringFromBytes(field);
            if (authCode != null)
            {
                strCommandData = strCommandData + StringValues.Get(95) + Common.getHexStringFromBytes(authCode);
            }
            if (date != null)
            {
                strCommandData = strCommandData + StringValues.Get(108) + Common.getHexStringFromBytes(date);
            }
            if (time != null)
            {
                strCommandData = strCommandData + StringValues.Get(117) + Common.getHexStringFromBytes(time);
            }
            // The assembled hex string becomes the payload that grsiP2Command wraps into the
            // command frame.
            byte[] commandData = Common.getByteArray(strCommandData);
            byte[] sentData = new byte[IntValues.Get(928)];
            sentData = Common.grsiP2Command((byte)IntValues.Get(932), (byte)IntValues.Get(936), commandData);
            if (sentData.Length < IntValues.Get(940))
            {
                return (RETURN_CODE)IntValues.Get(944);
            }
            // commandData is reused as the receive buffer, so after this call it holds the reply
            // rather than the command payload.
            RETURN_CODE ret = IDTechComm.sendCommand(sentData, ref commandData, IntValues.Get(948) != 0, IntValues.Get(952), "");
            if (ret != RETURN_CODE.DLL_SUCCESS)
            {
                return ret;
            }
            // The reply goes through the same checks as in ctls_getAllConfigurationGroups: the
            // special short-reply case, the offset choice and the status byte.
            if (commandData.Length == IntValues.Get(956) && commandData[IntValues.Get(960)] == 0)
            {
                return (RETURN_CODE)IntValues.Get(964);
            }
            int offset = IntValues.Get(968);
            if (commandData.Length > IntValues.Get(972) && (commandData[IntValues.Get(976)] == IntValues.Get(980) || commandData[IntValues.Get(984)] == IntValues.Get(988)))
            {
                offset = IntValues.Get(992);
            }
            if (commandData != null && commandData.Length > IntValues.Get(996) && commandData[IntValues.Get(1000) + offset] != 0)
            {
                return Common.getIDGError(commandData[IntValues.Get(1004)], commandData[IntValues.Get(1008) + offset]);
            }
            // On success a fixed code is returned, and nothing from the reply is passed back to
            // the caller.
            return (RETURN_CODE)IntValues.Get(1012);
        }

        private static RETURN_CODE ctls_retrieveApplicationDataVP8800(byte[] AID, ref byte[] tlv)
        {
            // A null or empty AID is rejected before any command is built.
            if (AID == null || AID.Length == 0)
            {
                return (RETURN_CODE)IntValues.Get(1016);
            }
            // The command is built directly from a hex template wrapped around the AID, not
            // through grsiP2Command.
            byte[] sentData = Common.getByteArray(StringValues.Get(130) + Common.getHexStringFromBytes(AID) + StringValues.Get(143));
            // The byte at this position is overwritten with the AID length, so a 7-byte AID puts
            // 0x07 there whatever the template held.
            sentData[IntValues.Get(1020)] = (byte)AID.Length;
            byte[] recvBuff = new byte[IntValues.Get(1024)];
            if (recvBuff.Length < IntValues.Get(1028))
            {
                return (RETURN_CODE)IntValues.Get(1032);
            }
            // The reply comes back into recvBuff by ref; a transport failure is returned as is,
            // and tlv is left unchanged.
            RETURN_CODE ret = IDTechComm.sendCommand(sentData, ref recvBuff, IntValues.Get(1036) != 0, IntValues.Get(1040), "");
            if (ret != RETURN_CODE.DLL_SUCCESS)
            {
                return ret;
            }
            // The same special-case, offset and status checks as the other methods decide whether
            // the reply is parsed.
            if (recvBuff.Length == IntValues.Get(1044) && recvBuff[IntValues.Get(1048)] == 0)
            {
                return (RETURN_CODE)IntValues.Get(1052);
            }
            int offset = IntValues.Get(1056);
            if (recvBuff.Length > IntValues.Get(1060) && (recvBuff[IntValues.Get(1064)] == IntValues.Get(1068) || recvBuff[IntValues.Get(1072)] == IntValues.Get(1076)))
            {
                offset = IntValues.Get(1080);
            }
            if (recvBuff != null && recvBuff.Length > IntValues.Get(1084) && recvBuff[IntValues.Get(1088) + offset] != 0)
            {
                return Common.getIDGError(recvBuff[IntValues.Get(1092)], recvBuff[IntValues.Get(1096) + offset]);
            }
            // tlv receives the payload after the header and offset. It is assigned only on this
            // success path, so on any error the caller's array is unchanged.
            tlv = new byte[recvBuff.Length - (IntValues.Get(1100) + offset)];
            Array.Copy(recvBuff, IntValues.Get(1104) + offset, tlv, IntValues.Get(1108), tlv.Length);
            // A fixed success code is returned once tlv has been filled.
            return (RETURN_CODE)IntValues.Get(1112);
        }

    }
}
