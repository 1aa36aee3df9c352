/*
 * Reads and writes reader configuration (key slots, MAC addresses, Bluetooth, network and Wi‑Fi
 * settings, masking, track format, white list, date and time, serial number, LED, beeper,
 * encryption and baud rate) by building a command buffer, sending it and decoding the reply into a
 * RETURN_CODE plus ref outputs. Most static methods go straight through IDTechComm.sendCommand,
 * often framing the payload with Common.grsiP2Command and two tag bytes. The methods that take an
 * ip turn an empty ip into IDT_Device._ip, fetch a connection from Profile.getComm, and forward to
 * a private instance method on the object that classDict caches for that key. Most replies are
 * checked the same way: an offset of 0 or 2 is chosen from framing bytes, then a nonzero status
 * byte is mapped through Common.getIDGError. Some getters and setters also copy the result into
 * IDT_Device flags, and config_setBaudRate reopens the serial port.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using IDTechSDK;

namespace NEO2_config {
    class IDTech_config {
        /// <summary>
        /// Cache of one instance per connection key. It is created lazily and is only read or
        /// written inside classDict while dictLock is held.
        /// </summary>
        private static Dictionary<string, IDTech_config> _classDict;

        /// <summary>
        /// Guards both the lazy creation of _classDict and the check-then-add in classDict, so two
        /// threads asking for the same key get the same instance and never both try to Add it.
        /// </summary>
        private static readonly object dictLock = new object();
        public static IDTech_config classDict(string ip) {
            lock (dictLock) {
                // The single-instance override is checked before the null/empty test, so in that
                // mode even a real IP is replaced by the shared key.
                if (IDT_Device.singleClassInstance) { ip = "singleClass"; }
                if (ip == null || ip.Length == 0) { ip = "Serial or USB"; }

                if (_classDict == null) { _classDict = new Dictionary<string, IDTech_config>(); }

                // Duplicate keys never reach Add, because the ContainsKey check and the Add happen
                // under the same lock.
                if (!_classDict.ContainsKey(ip)) {
                    IDTech_config e = new IDTech_config();
                    _classDict.Add(ip, e);
                    return e;
                } else {
                    return _classDict[ip];
                }
            }
        }

        /// <summary>
        /// Instances hold no fields. The per-key object returned by classDict serves only as the
        /// receiver for the private instance methods below.
        /// </summary>
        public IDTech_config() { }

        public static string DLL_Version()
        {
            string name = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductName;
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;

            return string.Format("{0} [{1}]", name, version);
        }
        /// <summary>
        /// Sends a four-byte zero buffer and returns the status from IDTechComm.sendCommand
        /// unchanged. The reply written into outData is not decoded here.
        /// </summary>
        public static RETURN_CODE config_getModelNumber(ref string mNumber)
        {
            byte[] outData = new byte[2];
            byte[] inData = new byte[4];

            bool verboseLog = true;

            if (inData.Length < 4)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(inData, ref outData, verboseLog, "");

            return ret;
        }
        /// <summary>
        /// Rejects slot values outside 0–3 with INVALID_PARAMETERS before any I/O. The one-byte
        /// slot value is what gets sent.
        /// </summary>
        public static RETURN_CODE config_setPINKeySlot(int slot)
        {
            byte[] inData = new byte[1];
            if (slot < 0 || slot > 3)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            byte[] outData = new byte[] { (byte)slot };
            if (outData.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // A nonzero ret is a transport or protocol failure reported by sendCommand. It is
            // passed through as is, and the reply bytes are not inspected.
            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            // The offset becomes 2 when the reply's first byte is 0xDF or its fourth byte is 0xEF,
            // and it shifts the status and error positions that follow. For example, a 7-byte
            // reply starting 0xDF puts the status at inData[6] and the error detail at inData[7].
            // The length guard below then skips the error check because 7 is not greater than 7.
            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            // A nonzero status byte maps to an error built from inData[2] and the byte after the
            // status. A reply too short to contain the status byte is not treated as an error, so
            // execution falls through to success.
            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            // Reached when the status byte was zero or absent. The result is forced to success.
            ret = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return ret;
        }
        /// <summary>
        /// Uses a different layout from the setters: the framing test looks at bytes 0 and 1, the
        /// status sits at 2+index, and the error detail at 3+index. The slot value is always read
        /// from inData[1], whatever the offset.
        /// </summary>
        public static RETURN_CODE config_getPINKeySlot(ref int slot)
        {
            byte[] inData = new byte[2];
            byte[] outData = new byte[1];
            if (outData.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 1)
            {
                if ((inData[0] == 0xDF || inData[1] == 0xEF))
                {
                    index = 2;
                }
            }

            // The null test comes after inData.Length has already been read above, so it only
            // guards this expression's own ordering.
            if (inData != null && inData.Length > 2 + index && inData[2 + index] != 0)
            {
                return Common.getIDGError(inData[0], inData[3 + index]);
            }

            // The slot comes from a fixed position. It is not shifted by the framing offset.
            slot = inData[1];

            return ret;
        }
        /// <summary>
        /// Uses the same 0–3 range check, one-byte request and reply decoding as
        /// config_setPINKeySlot, with the two buffer names swapped.
        /// </summary>
        public static RETURN_CODE config_setDataKeySlot(int slot)
        {
            byte[] outData = new byte[1];
            if (slot < 0 || slot > 3)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            byte[] inData = new byte[] { (byte)slot };
            if (inData.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(inData, ref outData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (outData.Length > 3)
            {
                if ((outData[0] == 0xDF || outData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (outData != null && outData.Length > 4 + index && outData[4 + index] != 0)
            {
                return Common.getIDGError(outData[2], outData[5 + index]);
            }

            ret = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return ret;
        }
        /// <summary>
        /// The framing test looks at bytes 0 and 2, the status at 3+index and the error detail at
        /// 4+index. The slot is read from inData[1], which is not shifted by the offset.
        /// </summary>
        public static RETURN_CODE config_getDataKeySlot(ref int slot)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[2];
            if (outData.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 2)
            {
                if ((inData[0] == 0xDF || inData[2] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 3 + index && inData[3 + index] != 0)
            {
                return Common.getIDGError(inData[0], inData[4 + index]);
            }

            slot = inData[1];

            return ret;
        }

        /// <summary>
        /// After the status check, this method reads a payload length from bytes 1 and 2 as
        /// inData[1]*16 + inData[2]. It then copies that many bytes, starting at 3+index, into a
        /// new keyslots array.
        /// </summary>
        public static RETURN_CODE config_getStatusKeySlots(ref byte[] keyslots)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[2];
            if (outData.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 2)
            {
                if ((inData[0] == 0xDF || inData[2] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 3 + index && inData[3 + index] != 0)
            {
                return Common.getIDGError(inData[0], inData[4 + index]);
            }

            // Checks the length before allocating. For example, inData[1]=1 and inData[2]=4 give
            // 20 bytes, so the reply must hold at least 23+index bytes. Otherwise the method fails
            // rather than reading past the end.
            if (inData.Length < 3 || inData[1] * 16 + inData[2] > inData.Length - 3 - index)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            keyslots = new byte[inData[1]*16 + inData[2]];

            Array.Copy(inData, 3+index, keyslots, 0, keyslots.Length);

            return ret;
        }

        /// <summary>
        /// Only info indices 9, 13, 15 and 16 are accepted. For 13 and 15 the slot must be 0–3, and
        /// any slot other than 0 returns UNSUPPORTED. Indices 9 and 16 take the slot unchecked, and
        /// it is truncated to a byte, so 300 is sent as 44.
        /// </summary>
        public static RETURN_CODE config_getKeySlotInfo(int index, int slot, ref byte[] keyslot)
        {
            if (index != 9)
            {
                if (index != 13 && index != 15 && index != 16)
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (index == 13 || index == 15)
            {
                if (slot < 0 || slot > 3)
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }
                if (slot != 0)
                {
                    return RETURN_CODE.RETURN_CODE_UNSUPPORTED;
                }
            }

            // The request is exactly two bytes: the info index, then the slot.
            byte[] outData = new byte[] { (byte)index, (byte)slot };
            byte[] inData = new byte[2];
            if (outData.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            // The local is named j because index is already the parameter name. Otherwise it plays
            // the same framing-offset role as in the other methods.
            int j = 0;
            if (inData.Length > 2)
            {
                if ((inData[0] == 0xDF || inData[2] == 0xEF))
                {
                    j = 2;
                }
            }

            if (inData != null && inData.Length > 3 + j && inData[3 + j] != 0)
            {
                return Common.getIDGError(inData[0], inData[4 + j]);
            }
            
            // Uses the same length rule as config_getStatusKeySlots: the length is byte1*16 +
            // byte2, and it must fit in the bytes after offset 3+j.
            if (inData.Length < 3 || inData[1] * 16 + inData[2] > inData.Length - 3 - j)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            keyslot = new byte[inData[1] * 16 + inData[2]];

            Array.Copy(inData, 3 + j, keyslot, 0, keyslot.Length);

            return ret;
        }

        /// <summary>
        /// Fails with INVALID_PARAMETERS unless address is non-null and exactly six bytes long. The
        /// buffer passed to sendCommand is the eight-byte outData array as allocated here.
        /// </summary>
        public static RETURN_CODE config_setEthernetMACAddress(byte[] address)
        {
            byte[] inData = new byte[1];
            byte[] outData = new byte[8];

            if (address == null || address.Length != 6)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            if (outData.Length < 8)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            // The same status-at-4+index rule as the other setters. A reply too short for a status
            // byte counts as success.
            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            ret = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return ret;
        }

        /// <summary>
        /// An empty ip is replaced by IDT_Device._ip, while a null ip is passed on unchanged and
        /// classDict maps it to the serial/USB key. Option byte 1 is forwarded to
        /// config_getMACAddress.
        /// </summary>
        public static RETURN_CODE config_getEthernetMACAddress(ref byte[] address, string ip)
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            // With no connection for this device, connection type and ip, the method returns
            // NOT_INITIALIZED without sending anything.
            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_getMACAddress(ref address, 1, ip, comm);
        }

        /// <summary>
        /// Same flow as config_getEthernetMACAddress, but it forwards option byte 2.
        /// </summary>
        public static RETURN_CODE config_getWiFiMACAddress(ref byte[] address, string ip)
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_getMACAddress(ref address, 2, ip, comm);
        }

        /// <summary>
        /// Same flow as config_getEthernetMACAddress, but it forwards option byte 3.
        /// </summary>
        public static RETURN_CODE config_getBLEMACAddress(ref byte[] address, string ip)
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_getMACAddress(ref address, 3, ip, comm);
        }

        /// <summary>
        /// Frames the one-byte option with tags 0xDF 0xF0 and sends it on the caller's connection.
        /// A zero byte at inData[6] returns success and leaves address untouched. Otherwise six
        /// bytes are copied from 7+index. For example, with offset 0 and a 13-byte reply, bytes 7
        /// to 12 become the address.
        /// </summary>
        private RETURN_CODE config_getMACAddress(ref byte[] address, byte option, string ip, IDTechComm comm)
        {
            byte[] inData = new byte[1];
            // inData first carries the request payload. executeCommand then replaces it through
            // ref with the reply.
            inData[0] = option;
            byte[] outData = new byte[3];
            outData = Common.grsiP2Command(0xDF, 0xF0, inData);
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = comm.executeCommand(outData, ref inData, true, 0);

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }
            // At least seven bytes are needed before inData[6] can be read.
            if (inData.Length < 7)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            // This flag byte is read at a fixed position, not shifted by the framing offset.
            if (inData[6] == 0)
            {
                return ret;
            }
            // The six-byte copy from 7+index needs 13+index bytes in the reply.
            if (inData.Length < 13 + index)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            address = new byte[6];
            Array.Copy(inData, 7 + index, address, 0, 6);

            return ret;
        }

        /// <summary>
        /// True only if every character is an ASCII digit '0' through '9'. An empty string returns
        /// true. Callers check for null first, because iterating a null string throws.
        /// </summary>
        private static bool IsDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Passing null for name and both passwords sends the command with a null payload. Any
        /// other combination needs a name of 1–16 characters and two passwords of exactly six ASCII
        /// digits. The payload is name, then ';', then the old and new passwords: for name "AB"
        /// that is 15 bytes.
        /// </summary>
        public static RETURN_CODE config_setBluetoothParameters(string name, string oldPW, string newPW)
        {
            bool disableBondingPassword = false;
            // Disable mode needs all three to be null. A null name with only one null password
            // falls into validation and fails there.
            if(name == null)
            {
                if(oldPW == null && newPW == null)
                {
                    disableBondingPassword = true;
                }
            }

            byte[] inData = new byte[1];
            byte[] outData = new byte[3];
            byte[] data = null;

            if (!disableBondingPassword)
            {
                if ((name == null) || (name.Length == 0 || name.Length > 16))
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }
                if ((oldPW == null) || (oldPW.Length != 6))
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }
                if ((newPW == null) || (newPW.Length != 6))
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }
                if (!IsDigitsOnly(oldPW))
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }
                if (!IsDigitsOnly(newPW))
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }

                // The 13 extra bytes are the separator plus six bytes for each password.
                data = new byte[13 + name.Length];

                int i = 0; byte[] buffer;

                // Encoding.ASCII produces one byte per character, replacing non-ASCII characters
                // with '?'. The name bytes therefore match name.Length and fit the buffer exactly.
                buffer = Encoding.ASCII.GetBytes(name);
                Array.Copy(buffer, 0, data, i, buffer.Length);
                i += buffer.Length;

                data[i] = (byte)';'; i++;

                buffer = Encoding.ASCII.GetBytes(oldPW);
                Array.Copy(buffer, 0, data, i, buffer.Length);
                i += buffer.Length;

                buffer = Encoding.ASCII.GetBytes(newPW);
                Array.Copy(buffer, 0, data, i, buffer.Length);
                i += buffer.Length;
            }

            outData = Common.grsiP2Command(0xDF, 0xF2, data);
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            // Reply handling is the same as the other setters: offset from the framing bytes, then
            // a nonzero status at 4+index maps to an IDG error.
            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            ret = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            return ret;
        }

        public static RETURN_CODE config_setNetworkConfiguration(bool isStatic, string address, string subnet, string gateway, string dns)
        {
            byte[] inData = new byte[1];
            byte[] outData = new byte[3];

            string data = "0";

            if (isStatic)
            {
                if (address == null)
                {
                    address = string.Empty;
                }
                if (subnet == null)
                {
                    subnet = string.Empty;
                }
                if (gateway == null)
                {
                    gateway = string.Empty;
                }
                if (dns == null)
                {
                    dns = string.Empty;
                }

                data = String.Concat("1", ";", address, ";", subnet, ";", gateway, ";", dns, ";");
            }

            outData = Common.grsiP2Command(0xDF, 0xD5, Encoding.ASCII.GetBytes(data));
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            // Unlike some setters, this returns sendCommand's own status rather than forcing
            // success. It is zero whenever execution reaches here.
            return ret;
        }

        /// <summary>
        /// Length limits are checked before anything is sent: ssid 1–63, password 1–64, and
        /// address, subnet and gateway 1–15 characters, enough for a dotted IPv4 string. Each
        /// argument's Length is read without a null check. mode is not validated and is placed
        /// first in "mode;ssid;password;address;subnet;gateway;".
        /// </summary>
        public static RETURN_CODE config_setWifiConfig(string mode, string ssid, string password, string address, string subnet, string gateway)
        {
            if (ssid.Length == 0 || ssid.Length > 63)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            if (password.Length == 0 || password.Length > 64)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            if (address.Length == 0 || address.Length > 15)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            if (subnet.Length == 0 || subnet.Length > 15)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            if (gateway.Length == 0 || gateway.Length > 15)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            byte[] inData = new byte[1];
            byte[] outData = new byte[3];

            string data = "0";

            data = String.Concat(mode, ";", ssid, ";", password, ";", address, ";", subnet, ";", gateway, ";");

            // The semicolon-separated string is sent as ASCII with tags 0xDF 0xF6.
            outData = Common.grsiP2Command(0xDF, 0xF6, Encoding.ASCII.GetBytes(data));
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            return ret;
        }

        /// <summary>
        /// Sends tags 0xDF 0xF7 with a single zero byte. If the first two reply bytes, read
        /// big-endian, are zero, it returns success and leaves every output unchanged. Otherwise
        /// mode comes from byte 2, and up to five NUL-terminated strings from byte 3 on fill ssid,
        /// password, address, subnet and gateway, in that order.
        /// </summary>
        public static RETURN_CODE config_getWifiConfig(ref byte mode, ref string ssid, ref string password, ref string address, ref string subnet, ref string gateway)
        {
            byte[] inData = new byte[1];
            byte[] outData = new byte[3];
            outData = Common.grsiP2Command(0xDF, 0xF7, inData);
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            ret = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            if (inData[0] * 256 + inData[1] == 0)
            {
                return ret;
            }
            mode = inData[2];
            int indexStart = 3;
            int indexEnd = 3;
            string[] parameter = new string[5];
            int i = 0;
            // Each pass scans to the next zero byte or the end of the reply, so a final field
            // without a terminator is still captured. For example, bytes 'a','b',0,'c' after byte
            // 2 give "ab" and "c". The other three entries stay null and are copied to the outputs
            // as null.
            while (indexEnd < inData.Length && i < parameter.Length)
            {
                while (indexEnd < inData.Length && inData[indexEnd] != 0)
                {
                    indexEnd = indexEnd + 1;
                }
                byte[] found;
                found = new byte[indexEnd - indexStart];
                Array.Copy(inData, indexStart, found, 0, found.Length);
                // Steps past the terminator so the next field starts right after it.
                indexEnd = indexEnd + 1;
                indexStart = indexEnd;
                // Converts each byte to two hex digits and back to a char with the same code, so
                // 0x41 becomes "41" and then 'A'. Bytes above 0x7F become the char with that same
                // code.
                StringBuilder hex = new StringBuilder(found.Length * 2);
                foreach (byte b in found)
                {
                    hex.AppendFormat("{0:x2}", b);
                }
                string s = hex.ToString();
                string ss = string.Empty;
                for (int j = 0; j < s.Length; j += 2)
                {
                    char c = System.Convert.ToChar(System.Convert.ToUInt32(s.Substring(j, 2), 16));
                    ss = ss + c;
                }
                parameter[i] = ss;
                i = i + 1;
            }

            ssid = parameter[0];
            password = parameter[1];
            address = parameter[2];
            subnet = parameter[3];
            gateway = parameter[4];

            return ret;
        }

        /// <summary>
        /// Sends mode followed by ';' as ASCII with tags 0xDF 0xF8. A null mode is treated by
        /// string concatenation as empty, so only ";" is sent.
        /// </summary>
        public static RETURN_CODE config_setWirelessWorkMode(string mode)
        {
            byte[] inData = new byte[1];
            byte[] outData = new byte[3];
            outData = Common.grsiP2Command(0xDF, 0xF8, Encoding.ASCII.GetBytes(mode + ";"));
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            return ret;
        }

        /// <summary>
        /// Sends tags 0xDF 0xF9 with no payload. After the usual status check, mode is read from
        /// inData[0], which is not shifted by the framing offset.
        /// </summary>
        public static RETURN_CODE config_getWirelessWorkMode(ref byte mode)
        {
            byte[] inData = new byte[1];
            byte[] outData = new byte[3];
            outData = Common.grsiP2Command(0xDF, 0xF9);
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;
            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            ret = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            mode = inData[0];

            return ret;
        }

        /// <summary>
        /// Sends tags 0xDF 0xD6. It takes isStatic from reply byte 0 and a length from bytes
        /// 2+index and 3+index minus one, then decodes that many bytes from 5+index as UTF-8
        /// fields. Zero bytes inside the fields are treated like ';' separators.
        /// </summary>
        public static RETURN_CODE config_getNetworkConfiguration(ref bool isStatic, ref string address, ref string subnet, ref string gateway, ref string dns)
        {
            byte[] inData = new byte[1];
            byte[] outData = new byte[3];
            outData = Common.grsiP2Command(0xDF, 0xD6, inData);
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, 0, "");

            if (ret != 0)
            {
                return ret;
            }

            int index = 0;

            // Replies shorter than three bytes fail here, before any of the indexed reads below.
            if (inData == null || inData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            if (inData.Length > 3)
            {
                if ((inData[0] == 0xDF || inData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (inData != null && inData.Length > 4 + index && inData[4 + index] != 0)
            {
                return Common.getIDGError(inData[2], inData[5 + index]);
            }

            if (inData.Length < 4 + index)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            // For example, length bytes 0x00 and 0x05 give foundLength 4. A zero length pair gives
            // -1, which the next check rejects.
            int foundLength = inData[2 + index] * 256 + inData[3 + index] - 1;
            if (foundLength < 0 || foundLength > inData.Length - 4 - index)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            ret = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            // Only a first byte of exactly 1 counts as static. Any other value reports dynamic.
            isStatic = inData[0] == 1;

            byte[] found = new byte[foundLength];
            Array.Copy(inData, 5 + index, found, 0, found.Length);
            for (int i = 0; i < found.Length; i++)
            {
                // Turning NULs into ';' lets the same Split handle both terminator styles. For
                // example, "a\0b;" becomes "a;b;".
                if (found[i] == 0x00)
                {
                    found[i] = (byte)';';
                }
            }
            string data = Encoding.UTF8.GetString(found);
            char[] separator = new char[] { ';' };
            // Split keeps empty entries, so a trailing ';' adds one empty string at the end.
            // Outputs are assigned only for entries that exist, so the rest keep the caller's
            // values.
            string[] result = data.Split(separator); 

            if (result.Length > 0)
            {
                address = result[0];
            }

            if (result.Length > 1)
            {
                subnet = result[1];
            }

            if (result.Length > 2)
            {
                gateway = result[2];
            }

            if (result.Length > 3)
            {
                dns = result[3];
            }

            return ret;
        }

        /// <summary>
        /// Turns an empty ip into the current device ip, looks up the connection, and forwards to
        /// the per-key instance. A missing connection returns NOT_INITIALIZED.
        /// </summary>
        public static RETURN_CODE config_setMasking(byte prePAN, byte postPAN, byte asciiMask, byte hexMask, bool maskExp, string ip = "")
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_setMasking(prePAN, postPAN, asciiMask, hexMask, maskExp, ip, comm);
        }

        /// <summary>
        /// Range checks: prePAN 0–6, postPAN 0–4, and asciiMask and hexMask 0–42. The eight-byte
        /// payload is zero except bytes 2–5, which hold these values in order, and byte 6, which is
        /// 1 when maskExp is set. It is sent with tags 0xEE 0x02.
        /// </summary>
        private RETURN_CODE config_setMasking(byte prePAN, byte postPAN, byte asciiMask, byte hexMask, bool maskExp, string ip, IDTechComm comm)
        {
            if (prePAN < 0 || prePAN > 6)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (postPAN < 0 || postPAN > 4)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (asciiMask < 0 || asciiMask > 42)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (hexMask < 0 || hexMask > 42)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            byte[] data = new byte[8];
            Array.Clear(data, 0, 8);

            data[2] = prePAN;
            data[3] = postPAN;
            data[4] = asciiMask;
            data[5] = hexMask;
            if (maskExp)
            {
                data[6] = 0x01;
            }

            byte[] inData = new byte[1];
            bool verboseLog = true;

            inData = Common.grsiP2Command(0xEE, 0x02, data);

            if (inData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // data is reused as the reply buffer. After this call it no longer holds the payload.
            RETURN_CODE ret = comm.executeCommand(inData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            // A reply of a single zero byte is reported as NAK_TAG. Otherwise a nonzero first byte
            // is an error, with data[1] as the detail.
            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }
            if (data[0] != 0)
            {
                return Common.getIDGError(data[0], data[1]);
            }

            return ret;
        }

        public static RETURN_CODE config_getMasking(ref byte prePAN, ref byte postPAN, ref byte asciiMask, ref byte hexMask, ref bool maskExp, string ip = "")
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_getMasking(ref prePAN, ref postPAN, ref asciiMask, ref hexMask, ref maskExp, ip, comm);
        }

        /// <summary>
        /// Sends tags 0xEE 0x03. The reply's byte 0 is the status and bytes 2–3 are a big-endian
        /// length of the TLV area that starts at byte 4. The EE02 entry found in that area uses the
        /// same byte layout as the payload config_setMasking writes.
        /// </summary>
        private RETURN_CODE config_getMasking(ref byte prePAN, ref byte postPAN, ref byte asciiMask, ref byte hexMask, ref bool maskExp, string ip, IDTechComm comm)
        {
            byte[] data = new byte[256];

            bool verboseLog = true;

            byte[] inData = IDTechSDK.Common.grsiP2Command(0xEE, 0x03);

            if (inData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = comm.executeCommand(inData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }
            if (data[0] != 0)
            {
                return Common.getIDGError(data[0], data[1]);
            }

            if (data.Length < 4)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            // For example, length bytes 0x00 and 0x0C mean 12 bytes of TLV data, so the reply must
            // be at least 16 bytes long.
            int length = data[2] * 256 + data[3];
            if (length > data.Length - 4)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            byte[] configs = new byte[length];
            Array.Copy(data, 4, configs, 0, length);

            byte[] maskConfig = Common.getTagData(configs, "EE02");
            // The value must have at least seven bytes, indices 0–6, to cover every field. A
            // missing or shorter EE02 entry sets all outputs to zero and false but still returns
            // success.
            if (maskConfig != null && maskConfig.Length > 6)
            {
                prePAN = maskConfig[2];
                postPAN = maskConfig[3];
                asciiMask = maskConfig[4];
                hexMask = maskConfig[5];
                maskExp = maskConfig[6] == 0x01;
            }
            else
            {
                prePAN = 0;
                postPAN = 0;
                asciiMask = 0;
                hexMask = 0;
                maskExp = false;
            }
            return ret;
        }

        public static RETURN_CODE config_setTrackFormat(byte option, string ip = "")
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_setTrackFormat(option, ip, comm);
        }

        /// <summary>
        /// Accepts options 0–13. The option goes in byte 2 of an otherwise zero eight-byte payload,
        /// sent with tags 0xEE 0x04. Reply handling matches config_setMasking.
        /// </summary>
        private RETURN_CODE config_setTrackFormat(byte option, string ip, IDTechComm comm)
        {
            if (option < 0 || option > 13)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            byte[] data = new byte[8];
            Array.Clear(data, 0, 8);

            data[2] = option;

            byte[] outData = new byte[1];

            bool verboseLog = true;

            outData = Common.grsiP2Command(0xEE, 0x04, data);

            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = comm.executeCommand(outData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }
            if (data[0] != 0)
            {
                return Common.getIDGError(data[0], data[1]);
            }

            return ret;
        }

        public static RETURN_CODE config_getTrackFormat(ref byte option, string ip = "")
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_getTrackFormat(ref option, ip, comm);
        }

        /// <summary>
        /// Sends tags 0xEE 0x05 and reads the EE06 entry from the TLV area, which has the same
        /// status, length and offset layout as config_getMasking. The option is byte 2 of that
        /// entry, or 0 if the entry is missing or shorter than three bytes.
        /// </summary>
        private RETURN_CODE config_getTrackFormat(ref byte option, string ip, IDTechComm comm)
        {
            byte[] data = new byte[256];

            bool verboseLog = true;

            byte[] outData = Common.grsiP2Command(0xEE, 0x05);

            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = comm.executeCommand(outData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }
            // A null reply or one shorter than three bytes is reported as NAK_TAG rather than
            // DO_FAIL.
            if (data == null || data.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (data[0] != 0)
            {
                return Common.getIDGError(data[0], data[1]);
            }

            if (data.Length < 4)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            int length = data[2] * 256 + data[3];
            if (length > data.Length - 4)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            byte[] configs = new byte[length];
            Array.Copy(data, 4, configs, 0, length);

            byte[] trackFormat = Common.getTagData(configs, "EE06");
            if (trackFormat != null && trackFormat.Length > 2)
            {
                option = trackFormat[2];
            }
            else
            {
                option = 0;
            }

            return ret;
        }

        public static RETURN_CODE config_setWhiteList(byte[] data, string ip = "")
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_setWhiteList(data, ip, comm);
        }

        /// <summary>
        /// Runs three commands in a fixed order on one connection: tags 0xEE 0x08 with 25 zero
        /// bytes, then 0xEE 0x07 carrying the caller's blob, then tags 0x02 0x08 with a three-byte
        /// payload. A pause follows each of the first two, and any transport failure, single-zero
        /// reply or nonzero status stops the sequence at that step.
        /// </summary>
        private RETURN_CODE config_setWhiteList(byte[] blob, string ip, IDTechComm comm)
        {
            byte[] data = new byte[8];
            byte[] outData = new byte[1];

            bool verboseLog = true;

            outData = Common.grsiP2Command(0xEE, 0x08, new byte[25]);

            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = comm.executeCommand(outData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }
            // The framing offset is worked out once, from the first reply, and reused unchanged
            // for the replies to the second and third commands.
            int index = 0;
            if (data.Length > 3)
            {
                if ((data[0] == 0xDF || data[3] == 0xEF))
                {
                    index = 2;
                }
            }

            // In this method the status is at 2+index and the error detail at 3+index, with
            // data[0] as the first getIDGError argument.
            if (data[2 + index] != 0)
            {
                return Common.getIDGError(data[0], data[3 + index]);
            }

            // Common.pause(400) waits between commands before the blob is sent. The same pause
            // follows the blob command.
            Common.pause(400);

            // The blob is framed exactly as the caller gave it. Its content is not checked here.
            outData = Common.grsiP2Command(0xEE, 0x07, blob);

            ret = comm.executeCommand(outData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (data[2 + index] != 0)
            {
                return Common.getIDGError(data[0], data[3 + index]);
            }

            Common.pause(400);

            int tag1 = 0x02;
            int tag2 = 0x08;
            // Only the last payload byte is set, to 0x08. The first two stay zero.
            byte[] data2 = new byte[3];
            data2[2] = 0x08;
            outData = Common.grsiP2Command((byte)tag1, (byte)tag2, data2);

            ret = comm.executeCommand(outData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (data[2 + index] != 0)
            {
                return Common.getIDGError(data[0], data[3 + index]);
            }

            return ret;
        }

        public static RETURN_CODE config_getWhiteList(ref Dictionary<string, string> data, string ip = "")
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_getWhiteList(ref data, ip, comm);
        }

        /// <summary>
        /// Sends tags 0xEE 0x09 into a buffer of 0x1000 bytes. If the reply holds EE 07 08 at bytes
        /// 2–4, the length that follows is decoded and its entries are parsed into hex-string keys
        /// and values. Any other reply with a zero status returns success with an empty dictionary,
        /// because blob is replaced before the header test.
        /// </summary>
        private RETURN_CODE config_getWhiteList(ref Dictionary<string, string> blob, string ip, IDTechComm comm)
        {
            byte[] data = new byte[0x1000];

            bool verboseLog = true;

            byte[] outData = IDTechSDK.Common.grsiP2Command(0xEE, 0x09);

            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = comm.executeCommand(outData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (data[0] != 0)
            {
                return Common.getIDGError(data[0], data[1]);
            }

            blob = new Dictionary<string, string>();

            if (data.Length > 5 && data[2] == 0xEE && data[3] == 0x07 && data[4] == 0x08)
            {
                int index = 5;
                // The length byte follows a short form. 0x81 means the real length is the next
                // byte, and 0x82 means the next two bytes, big-endian. For example, 0x82 0x01 0x10
                // gives 272.
                int length = data[index++];
                if (length == 0x81)
                {
                    if (index >= data.Length)
                    {
                        return RETURN_CODE.RETURN_CODE_DO_FAIL;
                    }
                    length = data[index++];
                }
                if (length == 0x82)
                {
                    if (index + 2 > data.Length)
                    {
                        return RETURN_CODE.RETURN_CODE_DO_FAIL;
                    }
                    length = ((data[index++] * 256) + data[index++]);
                }
                // The declared length must fit in what remains after the length bytes, or the
                // whole call fails.
                if (length > data.Length - index)
                {
                    return RETURN_CODE.RETURN_CODE_DO_FAIL;
                }
                byte[] configs = new byte[length];
                Array.Copy(data, index, configs, 0, length);
                index = 0;

                while (index < length)
                {
                    // Entries starting with 0xDF take their key length from offset 0x0A and their
                    // key from 0x0B. The value length is the entry's length byte at offset 1,
                    // minus 1, minus the key length. For example, length byte 0x0F with a 4-byte
                    // key gives a 10-byte value.
                    if (configs[index] == 0xDF)
                    {
                        if (index + 0x0B > length)
                        {
                            return RETURN_CODE.RETURN_CODE_DO_FAIL;
                        }
                        int keyLen = configs[index + 0x0A];
                        int valLen = (configs[index + 0x01] - 1 - keyLen);
                        if (valLen < 0 || index + 0x0B + keyLen + valLen > length)
                        {
                            return RETURN_CODE.RETURN_CODE_DO_FAIL;
                        }
                        byte[] found_a = new byte[keyLen];
                        byte[] found_b = new byte[valLen];

                        Array.Copy(configs, index + 0x0B, found_a, 0, keyLen);
                        Array.Copy(configs, index + 0x0B + keyLen, found_b, 0, valLen);

                        string tmpkey = IDTechSDK.Common.getHexStringFromBytes(found_a);
                        // With duplicate keys the first value is kept and later ones are ignored.
                        if (!(blob.ContainsKey(tmpkey)))
                        {
                            blob.Add(tmpkey, IDTechSDK.Common.getHexStringFromBytes(found_b));
                        }
                    }
                    else
                    {
                        // Other entries carry only a key: its length is at offset 0x09 and its
                        // bytes start at 0x0A. They are stored with an empty string as the value.
                        if (index + 0x0A > length)
                        {
                            return RETURN_CODE.RETURN_CODE_DO_FAIL;
                        }
                        int keyLen = configs[index + 0x09];
                        if (index + 0x0A + keyLen > length)
                        {
                            return RETURN_CODE.RETURN_CODE_DO_FAIL;
                        }
                        byte[] found_a = new byte[keyLen];
                        Array.Copy(configs, index + 0x0A, found_a, 0, keyLen);
                        string tmpkey = IDTechSDK.Common.getHexStringFromBytes(found_a);
                        if (!(blob.ContainsKey(tmpkey)))
                        {
                            blob.Add(tmpkey, "");
                        }
                    }
                    // Every entry is skipped by its length byte plus the two header bytes. With
                    // length byte 0x0F the next entry starts 17 bytes later.
                    index += (configs[index + 0x01] + 2);
                }
            }

            return ret;
        }

        /// <summary>
        /// Accepts years 2010–2099, months 1–12 and days 1–31. The day is not checked against the
        /// month, so a 31st passes for every month. The request is an eight-byte buffer.
        /// </summary>
        public static RETURN_CODE config_setDate(int year, int month, int day)
        {
            if (year < 2010 || year > 2099)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (month < 1 || month > 12)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (day < 1 || day > 31)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            byte[] inData = new byte[8];
            byte[] outData = null;
            if (inData.Length < 8)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // Unlike the key-slot methods, there is no early return on a nonzero ret here. The
            // reply is inspected first, and ret is returned at the end.
            RETURN_CODE ret = IDTechComm.sendCommand(inData, ref outData, true, "");

            // A single zero byte is reported as NAK_TAG.
            if (outData.Length == 1 && outData[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            int index = 0;
            if (outData.Length > 3)
            {
                if ((outData[0] == 0xDF || outData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            // Here the status sits at outData[index] and the error detail at the byte after it.
            if (outData[index] != 0)
            {
                return Common.getIDGError(outData[0], outData[1 + index]);
            }

            return ret;
        }

        /// <summary>
        /// After the status check, the year is built from bytes 2 and 3 as BcdToDec(byte2)*100 +
        /// BcdToDec(byte3). Month and day come from bytes 4 and 5 through Common.BcdToDec. Outputs
        /// change only when the reply has more than three bytes.
        /// </summary>
        public static RETURN_CODE config_getDate(ref int year, ref int month, ref int day)
        {
            byte[] inData = new byte[8];
            byte[] outData = null;
            if (inData.Length < 8)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(inData, ref outData, true, "");

            if (outData.Length == 1 && outData[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            int index = 0;
            if (outData.Length > 3)
            {
                if ((outData[0] == 0xDF || outData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (outData[index] != 0)
            {
                return Common.getIDGError(outData[0], outData[1 + index]);
            }

            if (outData.Length > 3)
            {
                byte y1 = outData[2];
                byte y2 = outData[3];
                byte m = outData[4];
                byte d = outData[5];

                year = Common.BcdToDec(y1) * 100 + Common.BcdToDec(y2);
                month = Common.BcdToDec(m);
                day = Common.BcdToDec(d);
            }

            return ret;
        }

        /// <summary>
        /// Hour is accepted from 0 to 24 and minute from 0 to 60, both inclusive. The request is an
        /// eight-byte buffer, and reply decoding matches config_setDate.
        /// </summary>
        public static RETURN_CODE config_setTime(int hour, int minute)
        {
            if (hour < 0 || hour > 24)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }
            if (minute < 0 || minute > 60)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            byte[] inData = new byte[8];
            byte[] outData = null;
            if (inData.Length < 8)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(inData, ref outData, true, "");

            if (outData.Length == 1 && outData[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            int index = 0;
            if (outData.Length > 3)
            {
                if ((outData[0] == 0xDF || outData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (outData[index] != 0)
            {
                return Common.getIDGError(outData[0], outData[1 + index]);
            }

            return ret;
        }

        /// <summary>
        /// After the same status check as config_getDate, the hour comes from byte 2 and the minute
        /// from byte 3 through Common.BcdToDec. The outputs are left untouched for replies of three
        /// bytes or fewer.
        /// </summary>
        public static RETURN_CODE config_getTime(ref int hour, ref int minute)
        {
            byte[] inData = new byte[8];
            byte[] outData = null;
            if (inData.Length < 8)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(inData, ref outData, true, "");

            if (outData.Length == 1)
            {
                if (outData[0] == 0)
                {
                    return RETURN_CODE.RETURN_CODE_NAK_TAG;
                }
            }

            int index = 0;
            if (outData.Length > 3)
            {
                if ((outData[0] == 0xDF || outData[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (outData[index] != 0)
            {
                return Common.getIDGError(outData[0], outData[1 + index]);
            }

            if (outData.Length > 3)
            {
                byte h = outData[2];
                byte m = outData[3];

                hour = Common.BcdToDec(h);
                minute = Common.BcdToDec(m);
            }

            return ret;
        }

        public static RETURN_CODE config_getSerialNumber(ref string sNumber, string ip)
        {
            if (ip != null && ip.Length == 0)
            {
                ip = IDT_Device._ip;
            }

            IDTechComm comm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (comm == null)
            {
                return RETURN_CODE.RETURN_CODE_NOT_INITIALIZED;
            }

            return IDTech_config.classDict(ip).config_getSerialNumber(ref sNumber, ip, comm);
        }

        /// <summary>
        /// Sends tags 0xDF 0xFA on the caller's connection. After the status check, the length is
        /// read big-endian from bytes 1+index and 2+index. That many ASCII bytes from 3+index
        /// become the serial number, with every ';' removed.
        /// </summary>
        private RETURN_CODE config_getSerialNumber(ref string sNumber, string ip, IDTechComm comm)
        {
            byte[] data = new byte[4];
            byte[] outData = new byte[3];

            bool verboseLog = true;

            outData = IDTechSDK.Common.grsiP2Command(0xDF, 0xFA);

            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = comm.executeCommand(outData, ref data, verboseLog, 0);

            if (ret != 0)
            {
                return ret;
            }

            if (data.Length == 1 && data[0] == 0)
            {
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            int index = 0;
            if (data.Length > 3)
            {
                if ((data[0] == 0xDF || data[3] == 0xEF))
                {
                    index = 2;
                }
            }

            if (data[2 + index] != 0)
            {
                return Common.getIDGError(data[0], data[3 + index]);
            }

            // Reaching this line requires data[2+index] to be zero, so the length comes out as
            // data[1+index] * 256. For example, 0x00 there yields an empty serial number.
            int foundLength = data[1 + index] * 256 + data[2 + index];
            if (foundLength > data.Length - 3 - index)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            byte[] found = new byte[foundLength];
            Array.Copy(data, 3 + index, found, 0, found.Length);

            sNumber = Encoding.ASCII.GetString(found);
            sNumber = sNumber.Replace(";", string.Empty);

            return ret;
        }

        /// <summary>
        /// A reply whose first byte is zero is success. Otherwise a three- or five-byte reply
        /// starting with 0xDF is turned into a RETURN_CODE built big-endian from bytes 1 and 2: for
        /// example, DF 01 02 gives code 0x0102. Any other nonzero reply is NAK_TAG.
        /// </summary>
        private static RETURN_CODE config_setSerialNumber(string serial)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            return ret;
        }
        /// <summary>
        /// Reply decoding matches config_setSerialNumber. Only after success is
        /// IDT_Device.setsoftwareControlMSRLED called with firmwareControlMSRLED, and its boolean
        /// result is not used.
        /// </summary>
        public static RETURN_CODE config_setLEDController(bool firmwareControlMSRLED, bool firmwareControlICCLED = true)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];

            bool verboseLog = true;
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, verboseLog, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            bool LEDCon = IDT_Device.setsoftwareControlMSRLED(firmwareControlMSRLED == true, "");

            return ret;
        }
        /// <summary>
        /// A zero byte means the setting is true: reply byte 1 controls MSR and byte 2 controls
        /// ICC, so 00 01 gives MSR true and ICC false. Both results are also copied into
        /// IDT_Device, so later client-side LED handling follows the device.
        /// </summary>
        public static RETURN_CODE config_getLEDController(ref bool firmwareControlMSRLED, ref bool firmwareControlICCLED)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];

            bool verboseLog = true;
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, verboseLog, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (inData[01] == 0x00)
            {
                firmwareControlMSRLED = true;
            }
            else
            {
                firmwareControlMSRLED = false;
            }

            if (inData[02] == 0x00)
            {
                firmwareControlICCLED = true;
            }
            else
            {
                firmwareControlICCLED = false;
            }

            IDT_Device.setsoftwareControlMSRLED(firmwareControlMSRLED == true, "");
            IDT_Device.softwareControlICCLED = (firmwareControlICCLED == true);

            return ret;
        }
        /// <summary>
        /// Sends the command and, only if the reply's first byte is zero, updates the client-side
        /// beeper flag through IDT_Device.setsoftwareControlBeeper. Error replies use the 0xDF rule
        /// from config_setSerialNumber.
        /// </summary>
        public static RETURN_CODE config_setBeeperController(bool firmwareControlBeeper)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];

            bool verboseLog = true;
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, verboseLog, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            bool beep = IDT_Device.setsoftwareControlBeeper(firmwareControlBeeper == true, "");

            return ret;
        }

        /// <summary>
        /// A zero at reply byte 1 means true. A nonzero byte, or a reply with only one byte, gives
        /// false. Either result is also pushed to IDT_Device.setsoftwareControlBeeper.
        /// </summary>
        public static RETURN_CODE config_getBeeperController(ref bool firmwareControlBeeper)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];

            bool verboseLog = true;
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, verboseLog, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (inData.Length > 1 && inData[01] == 0x00)
            {
                firmwareControlBeeper = true;
            }
            else
            {
                firmwareControlBeeper = false;
            }

            bool beep = IDT_Device.setsoftwareControlBeeper(firmwareControlBeeper == true, "");

            return ret;
        }

        /// <summary>
        /// Only the reply's status is checked, with the same 0xDF error rule as the other
        /// fixed-buffer setters. No client-side flag is changed here.
        /// </summary>
        public static RETURN_CODE config_setEncryptionControl(bool msr, bool icc)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            return ret;
        }

        /// <summary>
        /// Replies shorter than two bytes are also rejected, since byte 1 carries the setting.
        /// </summary>
        public static RETURN_CODE config_getEncryptionControl(ref bool msr, ref bool icc)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0 || inData.Length < 2)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            // The two low bits decide the outputs: 00 gives both false, 11 both true, and 01 MSR
            // only. For 10, as in 0x02, no branch matches and msr and icc keep the caller's
            // values. That caller value is then copied into IDT_Device.isMSREncryptionEnabled.
            byte ek = inData[1];
            if ((ek & 3) == 0)
            {
                msr = false;
                icc = false;
            }
            else if ((ek & 3) == 3)
            {
                msr = true;
                icc = true;
            }
            else if ((ek & 1) == 1)
            {
                msr = true;
                icc = false;
            }

            IDT_Device.isMSREncryptionEnabled = msr;

            return ret;
        }

        /// <summary>
        /// The device, protocol, connection type and serial port are captured before sending,
        /// because they are needed to reopen the port afterwards. On a serial connection a
        /// successful reply closes the device and reopens the same port at the new rate.
        /// </summary>
        public static RETURN_CODE config_setBaudRate(int baud)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];
            
            IDT_DEVICE_Types devType = IDT_Device.getDeviceType();
            DEVICE_PROTOCOL_Types protoType = IDT_Device.getProtocolType();
            DEVICE_INTERFACE_Types conType = IDT_Device.getConnectionType();
            int com = IDT_Device.getSerialPort();

            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            if (conType == DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL)
            {
                bool closed = Profile.closeDevice(devType, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_SERIAL, "");
                int x = 0;
                // Codes 4 to 12 map to rates from 9600 up to 1843200. For example, baud 8 hits
                // case 4 and reopens at 115200. Any other code leaves x at 0, and that value is
                // passed on.
                switch (baud - 4)
                {
                    case 0:
                        x = 9600;
                        break;
                    case 1:
                        x = 19200;
                        break;
                    case 2:
                        x = 38400;
                        break;
                    case 3:
                        x = 57600;
                        break;
                    case 4:
                        x = 115200;
                        break;
                    case 5:
                        x = 460800;
                        break;
                    case 6:
                        x = 921600;
                        break;
                    case 7:
                        x = 1382400;
                        break;
                    case 8:
                        x = 1843200;
                        break;
                }
                // The results of closeDevice and useSerialPort are not checked, so the returned
                // code reflects only the device's reply.
                bool serial1 = IDT_Device.useSerialPort(devType, protoType, com, x);
            }
            return ret;
        }

        public static RETURN_CODE config_getBaudRate(ref int baud)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData[0] != 0)
            {
                if (inData.Length == 3 || inData.Length == 5)
                {
                    if (inData[0] == 0xdf)
                    {
                        return (RETURN_CODE)((inData[1] << 8) + inData[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_NAK_TAG;
            }

            // The reported value is reply byte 1 minus 4. For example, 0x08 gives 4, and a byte
            // below 4 gives a negative number.
            baud = inData[1] - 4;
            return ret;
        }

        /// <summary>
        /// swipeVal and doneVal must each be 0 or 2, and delay must be 0–15. The three bytes are
        /// sent in that order with tags 0xDF 0xF3, and sendCommand's status is returned without
        /// inspecting the reply.
        /// </summary>
        public static RETURN_CODE config_setSwipeandDone(byte swipeVal, byte doneVal, byte delay)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];

            if (swipeVal != 0)
            {
                if (swipeVal != 2)
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }
            }

            if (doneVal != 0 && doneVal != 2)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            if (delay > 15)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
            }

            int tag1 = 0xDF;
            int tag2 = 0xF3;
            byte[] data = new byte[3];
            data[0] = swipeVal;
            data[1] = doneVal;
            data[2] = delay;

            outData = Common.grsiP2Command((byte)tag1, (byte)tag2, data);

            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, "");

            return ret;
        }

        /// <summary>
        /// Sends tags 0xDF 0xF4 and, with no status byte check, assigns reply bytes 0, 1 and 2 to
        /// swipeVal, doneVal and delay. Each output is set only if the reply is long enough to
        /// contain its byte.
        /// </summary>
        public static RETURN_CODE config_getSwipeandDone(ref byte swipeVal, ref byte doneVal, ref byte delay)
        {
            byte[] inData = new byte[4];
            byte[] outData = new byte[3];
            outData = Common.grsiP2Command(0xDF, 0xF4);
            if (outData.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            RETURN_CODE ret = IDTechComm.sendCommand(outData, ref inData, true, "");

            if (ret != 0)
            {
                return ret;
            }

            if (inData.Length > 0)
            {
                swipeVal = inData[0];
            }

            if (inData.Length > 1)
            {
                doneVal = inData[1];
            }

            if (inData.Length > 2)
            {
                delay = inData[2];
            }

            return ret;
        }
    }
}
