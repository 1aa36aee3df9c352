/*
 * Reads and writes reader settings such as model and serial number, key slots, MAC addresses,
 * network, Wi-Fi and Bluetooth parameters, PAN masking, track format, whitelist, date and time,
 * LED, beeper, encryption and baud rate. Each call builds a command, sends it through the static
 * IDTechComm.sendCommand or through the connection that Profile.getComm returns, and then decodes
 * the reply. Routed calls first resolve an ip, fetch that connection and pass it to an instance
 * method on the per-key object from classDict, which _classDict shares across threads under
 * dictLock. Some getters copy what they decode into static IDT_Device flags. config_setBaudRate
 * must run last on a COM port link, because after success it closes the port and reopens it at the
 * new speed.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Linq;
using IDTechSDK;
using System.Text;
using System;

namespace L100_config
{
    partial class IDTech_config
    {
        /// <summary>
        /// Maps a connection key to the single IDTech_config instance used for that key. It stays
        /// null until the first classDict call creates it, and every read or write happens inside
        /// the dictLock section.
        /// </summary>
        static Dictionary<string, IDTech_config> _classDict;
        public IDTech_config() { }
        /// <summary>
        /// Serialises key normalisation, lazy creation of _classDict and the check-then-add step,
        /// so two threads asking for the same key get the same instance.
        /// </summary>
        private static object dictLock = new Object();
        /// <summary>
        /// Returns the shared instance for a key and creates it on first use. The routed public
        /// methods call this with their resolved ip so that each connection's calls share one
        /// object.
        /// </summary>
        public static IDTech_config classDict(string ip)
        {
            lock (dictLock)
            {
                // When IDT_Device.singleClassInstance is set, every ip collapses onto one fixed
                // key, so all callers share one instance no matter which address they pass.
                if (IDT_Device.singleClassInstance)
                    ip = "L100-config";

                // A null or empty key becomes "SINGLE". This is how the routed wrappers end up
                // when their ip stays null, since they only replace an empty string with
                // IDT_Device._ip.
                if (ip == null || ip.Length == 0)
                    ip = "SINGLE";

                if (_classDict == null)
                    _classDict = new Dictionary<string, IDTech_config>();

                // Check-then-add under the lock, so a key is added once and later calls return
                // that same stored object.
                if (!_classDict.ContainsKey(ip))
                {
                    IDTech_config cfg = new IDTech_config();
                    _classDict.Add(ip, cfg);
                    return cfg;
                }
                else
                    return _classDict[ip];
            }
        }

        /// <summary>
        /// Builds "&lt;ProductName&gt;.dll &lt;FileVersion&gt;" from the version resource of the
        /// file the executing assembly was loaded from. FileVersionInfo is read twice, once for
        /// each field.
        /// </summary>
        public static string DLL_Version()
        {
            string title = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductName;
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            return string.Format("{0}.dll {1}", title, version);
        }

        /// <summary>
        /// Querys the model number.
        /// </summary>
        /// <param name="mNumber">UnitInfoResponse.ModelNumber.</param>
        public static RETURN_CODE config_getModelNumber(ref string mNumber)
        {
            byte[] RspBuf = new byte[8];
            byte[] Cmd = new byte[0];
            bool bDisplayData = false;
            IDTechComm.calcNextNGA = false;
            Cmd = Common.getByteArray("CRQMODL");
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, bDisplayData, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The reply counts as a model-number answer only if byte 2 is the 0x43 marker. Any
            // other byte sends it down the error path, and a marker reply shorter than 8 bytes
            // does too.
            if ((RspBuf[2] != (Byte)0x43) || (RspBuf.Length < 8))
            {
                if (RspBuf.Length == 6 || RspBuf.Length == 7)
                {
                    if (RspBuf[0] == ErrorConst.COMM_ERROR)
                    {
                        // Error frames are 6 or 7 bytes long and start with ErrorConst.COMM_ERROR.
                        // Bytes 4 and 5 form a big-endian RETURN_CODE: 0x01 and 0x02 give (0x01 <<
                        // 8) + 0x02 = 258.
                        return (RETURN_CODE)((RspBuf[4] << 8) + RspBuf[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            else
            {
                // The ASCII text sits in every second byte starting at index 7. For a 21-byte
                // reply the buffer holds (21 - 9) / 2 = 6 bytes, i runs 4, 6, 8, 10, 12 and 14 (it
                // stays below 15), and it copies bytes 7, 9, 11, 13, 15 and 17.
                byte[] Response = new byte[(RspBuf.Length - 9) / 2];
                for (int i = 4; i < RspBuf.Length - 6; i += 2)
                    Response[(i - 4) / 2] = RspBuf[i + 3];
                mNumber = System.Text.Encoding.ASCII.GetString(Response);
            }
            return rt;
        }

        /// <summary>
        /// set Pin key slot
        /// </summary>
        public static RETURN_CODE config_setPINKeySlot(int slot)
        {
            byte[] RspBuf = new byte[4];
            // Slot numbers outside 0..19 are rejected before anything is sent, so the single-byte
            // payload below always holds a value in that range.
            if (slot < 0 || slot > 19)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            byte[] key = { (byte)slot };
            if (RspBuf.Length < 4)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref key, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The status position moves one byte right when byte 3 or byte 4 of the reply equals
            // 0x90. Replies of 5 bytes or fewer keep offset 0 and skip the status check below.
            int offset = 0;
            if (key.Length > 5)
            {
                if (key[3] == 0x90 || key[4] == 0x90)
                {
                    offset = 1;
                }
            }
            // A nonzero status byte at 5 + offset becomes a RETURN_CODE through
            // Common.getIDGError, with byte 4 as the first argument. For example, with 0x90 at
            // index 3 the status is read from index 6.
            if (key != null && key.Length > 5 && key[5 + offset] != 0)
            {
                return Common.getIDGError(key[4], key[5 + offset]);
            }
            // Success is reported only once the status check passes. The reply carries no payload
            // for this setter.
            rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            return rt;
        }

        /// <summary>
        /// get Pin key slot
        /// </summary>
        public static RETURN_CODE config_getPINKeySlot(ref int slot)
        {
            byte[] RspBuf = new byte[0];
            byte[] Cmd = new byte[7];
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            int offset = 0;
            // Uses the same 0x90 offset and status-byte check as config_setPINKeySlot.
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            // The slot is read from the fixed index 6 whatever the offset is. It can only run on a
            // reply that is longer than 5 bytes and passed the status check.
            slot = RspBuf[6];
            return rt;
        }

        /// <summary>
        /// set Data key slot
        /// </summary>
        public static RETURN_CODE config_setDataKeySlot(int slot)
        {
            byte[] RspBuf = new byte[4];
            // Same 0..19 range as the PIN key slot setter. Values outside it never reach the
            // reader.
            if (slot < 0 || slot > 19)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            byte[] key = { (byte)slot };
            if (RspBuf.Length < 4)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref key, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Same status decoding as the other key-slot calls: 0x90 at index 3 or 4 shifts the
            // status byte from index 5 to index 6.
            int offset = 0;
            if (key.Length > 5)
            {
                if (key[3] == 0x90 || key[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (key != null && key.Length > 5 && key[5 + offset] != 0)
            {
                return Common.getIDGError(key[4], key[5 + offset]);
            }
            rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            return rt;
        }

        /// <summary>
        /// get Data key slot
        /// </summary>
        public static RETURN_CODE config_getDataKeySlot(ref int slot)
        {
            byte[] RspBuf = new byte[0];
            byte[] Cmd = new byte[7];
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            // As in the PIN getter, the slot value comes from the fixed index 6 after the status
            // check.
            slot = RspBuf[6];
            return rt;
        }

        /// <summary>
        /// get status key slots
        /// </summary>
        public static RETURN_CODE config_getStatusKeySlots(ref byte[] keyslots)
        {
            byte[] RspBuf = new byte[0];
            byte[] Cmd = new byte[7];
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Shares the 0x90 offset rule with the other key-slot calls before the payload is
            // read.
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            // Bytes 6 and 7 hold a big-endian payload length, and the bytes are copied from index
            // 8 + offset. With 0x00 and 0x14 the caller gets 20 bytes, so a reply must have at
            // least 28 + offset bytes or Array.Copy throws.
            keyslots = new byte[RspBuf[6] * 256 + RspBuf[7]];
            Array.Copy(RspBuf, 8 + offset, keyslots, 0, keyslots.Length);
            return rt;
        }

        /// <summary>
        /// get key slot info
        /// </summary>
        public static RETURN_CODE config_getKeySlotInfo(int index, int slot, ref byte[] keyslot)
        {
            // Only indexes 1, 2, 3 and 9 are accepted, and anything else fails at once with
            // DO_FAIL rather than INVALID_INPUT.
            if (index != 1 && index != 2 && index != 3 && index != 9)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            // For indexes 2 and 3 the 0..19 range check and the nonzero check together leave slot
            // 0 as the only value that passes. Indexes 1 and 9 pass any slot through unchecked.
            if (index == 2 || index == 3)
            {
                if (slot < 0 || slot > 19)
                    return RETURN_CODE.RETURN_CODE_DO_FAIL;
                if (slot != 0)
                    return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            // Both values are cast to a byte, so an unchecked slot for index 1 or 9 wraps modulo
            // 256: a slot of 300 is sent as 44.
            byte[] key = { (byte)index, (byte)slot };
            byte[] RspBuf = new byte[0];
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref key, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            int offset = 0;
            if (key.Length > 5)
            {
                if (key[3] == 0x90 || key[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (key != null && key.Length > 5 && key[5 + offset] != 0)
            {
                return Common.getIDGError(key[4], key[5 + offset]);
            }
            // Like config_getStatusKeySlots: bytes 6 and 7 give a big-endian length, and that many
            // bytes are copied from index 8 + offset into keyslot.
            keyslot = new byte[key[6] * 256 + key[7]];
            Array.Copy(key, 8 + offset, keyslot, 0, keyslot.Length);
            return rt;
        }

        /// <summary>
        /// QuickChip: Set the Mac Address of Ethernet Module. 
        /// The address should be 6 bytes length.
        /// </summary>
        /// <param name="address"> 6-byte address (ascii hexadecimal characters). </param>
        public static RETURN_CODE config_setEthernetMACAddress(byte[] address)
        {
            byte[] RspBuf = new byte[0];
            byte[] Cmd = new byte[0];
            // The address must be exactly six bytes. Null or any other length returns
            // INVALID_INPUT without touching the link.
            if (address == null || address.Length != 6)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            else
            {
                if (Cmd.Length < 7)
                    return RETURN_CODE.RETURN_CODE_DO_FAIL;
                RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
                if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
                {
                    return rt;
                }
                int offset = 0;
                // Same 0x90 offset and status-byte handling as the key-slot setters.
                if (RspBuf.Length > 5)
                {
                    if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                    {
                        offset = 1;
                    }
                }
                if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
                {
                    return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
                }
                rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                return rt;
            }
        }

        /// <summary>
        /// get address
        /// </summary>
        /// <param name="adress">0000776634544</param>
        /// <returns></returns>
        public static RETURN_CODE config_getEthernetMACAddress(ref byte[] address, string ip)
        {
            // Only an empty ip is replaced by the current device address. A null ip stays null,
            // which classDict later maps to "SINGLE".
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            // The connection is looked up from the current device type, the connection type and
            // the ip. With no connection the call fails before any instance is created.
            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            // Option 0x00 selects the Ethernet address in the shared config_getMACAddress. The
            // Wi-Fi and Bluetooth getters differ only in this byte.
            return classDict(ip).config_getMACAddress(ref address, (byte)0x00, ip, pComm);
        }
        /// <summary>
        /// get Wi-Fi address
        /// </summary>
        /// <param name="adress">0000776634544</param>
        /// <returns></returns>
        public static RETURN_CODE config_getWiFiMACAddress(ref byte[] address, string ip)
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            // Option 0x01 for the Wi-Fi module. The ip handling and routing match
            // config_getEthernetMACAddress.
            return classDict(ip).config_getMACAddress(ref address, (byte)0x01, ip, pComm);
        }
        /// <summary>
        /// get Bluetooth address
        /// </summary>
        /// <param name="adress">0000776634544</param>
        /// <returns></returns>
        public static RETURN_CODE config_getBLEMACAddress(ref byte[] address, string ip)
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            // Option 0x02 for the Bluetooth module. The reply is decoded by the same instance
            // method.
            return classDict(ip).config_getMACAddress(ref address, (byte)0x02, ip, pComm);
        }
        /// <summary>
        /// Shared decoder for the three MAC getters. It runs the command on the connection it is
        /// given and writes a new six-byte array into address only when the reply reports that an
        /// address is present.
        /// </summary>
        private RETURN_CODE config_getMACAddress(ref byte[] address, byte option, string ip, IDTechComm comm)
        {
            byte[] Cmd = { option };
            byte[] RspBuf = new byte[0];
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(RspBuf, ref Cmd, false, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The status byte shifts by one when 0x90 appears at index 3 or 4, as in the static
            // setters.
            int offset = 0;
            if (Cmd.Length > 5)
            {
                if (Cmd[3] == 0x90 || Cmd[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (Cmd != null && Cmd.Length > 5 && Cmd[5 + offset] != 0)
            {
                return Common.getIDGError(Cmd[4], Cmd[5 + offset]);
            }
            // A zero at index 6 leaves the caller's address array as it was. Otherwise six bytes
            // from 7 + offset are copied into a freshly allocated array.
            if (Cmd[6] != 0)
            {
                address = new byte[6];
                Array.Copy(Cmd, 7 + offset, address, 0, 6);
            }

            return rt;
        }

        /// <summary>
        /// Returns true only if every character lies in '0'..'9'. An empty string returns true, so
        /// callers must check the length themselves, as config_setBluetoothParameters does with its
        /// exact length of 6.
        /// </summary>
        static bool IsDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// set bluetooth name
        /// </summary>
        public static RETURN_CODE config_setBluetoothParameters(string name, string oldPW, string newPW)
        {
            // Passing null for name and both passwords selects reset mode, which skips all
            // validation and payload building. Any other mix of nulls goes through validation and
            // fails there.
            bool resetPar = false;
            if (name == null)
            {
                if (oldPW == null && newPW == null)
                    resetPar = true;
            }

            byte[] RspBuf = new byte[0];
            byte[] cmd = new byte[0];
            byte[] response = null;

            if (!resetPar)
            {
                // Outside reset mode the name must be 1..15 characters, and each password must be
                // exactly six decimal digits.
                if (name == null || name.Length == 0 || name.Length > 15)
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
                }
                if (oldPW == null || oldPW.Length != 6)
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
                }
                if (newPW == null || newPW.Length != 6)
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
                }
                if (!IsDigitsOnly(oldPW))
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
                }
                if (!IsDigitsOnly(newPW))
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
                }

                // The buffer is sized 15 + name length, but the name, one 0x1D separator and the
                // two six-byte passwords fill name length + 13 bytes. With a 6-character name the
                // buffer is 21 bytes, 19 are written and the last 2 stay zero.
                response = new byte[15 + name.Length];

                int position = 0;
                byte[] temp;

                temp = System.Text.Encoding.ASCII.GetBytes(name);
                Array.Copy(temp, 0, response, position, temp.Length);
                position += temp.Length;
                // A single 0x1D byte separates the name from the passwords, whose lengths are
                // fixed, so the old and new passwords are written back to back with no separator.
                response[position++] = (byte)0x1D;
                temp = System.Text.Encoding.ASCII.GetBytes(oldPW);
                Array.Copy(temp, 0, response, position, temp.Length);
                position += temp.Length;
                temp = System.Text.Encoding.ASCII.GetBytes(newPW);
                Array.Copy(temp, 0, response, position, temp.Length);
                position += temp.Length;
            }

            if (cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            int offset = 0;
            // Same 0x90 offset and status-byte decoding as the other setters.
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }

            rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            return rt;
        }
        /// <summary>
        /// setNetworkConfiguration
        /// </summary>
        public static RETURN_CODE config_setNetworkConfiguration(bool isStatic,
                                                                 string address, string subnet, string gateway, string dns)
        {
            byte[] RspBuf = new byte[0];
            byte[] cmd = new byte[0];

            // In static mode any null address field becomes an empty string, so the comma-joined
            // text below never contains the word null.
            if (isStatic)
            {
                if (address == null) address = "";
                if (subnet == null) subnet = "";
                if (gateway == null) gateway = "";
                if (dns == null) dns = "";

                string data = "01" + "," + address + "," + subnet + "," + gateway + "," + dns + ",";
            }

            if (cmd.Length < 12)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Reply handling matches the other network setters: an offset of 1 when 0x90 appears
            // at index 3 or 4, then a nonzero status byte is mapped through Common.getIDGError.
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            return rt;
        }
        /// <summary>
        /// set wifi configuration
        /// </summary>
        public static RETURN_CODE config_setWifiConfig(string mode, string ssid, string password,
                                                       string address, string subnet, string gateway)
        {
            // The ssid and password are limited to 1..24 characters and the address, subnet and
            // gateway to 1..20. A null in any of these five throws NullReferenceException here,
            // and mode is not checked at all.
            if (ssid.Length == 0 || ssid.Length > 24
                || password.Length == 0 || password.Length > 24
                || address.Length == 0 || address.Length > 20
                || subnet.Length == 0 || subnet.Length > 20
                || gateway.Length == 0 || gateway.Length > 20)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            byte[] RspBuf = new byte[0];
            byte[] cmd = new byte[0];
            string data = mode + "," + ssid + "," + password + "," + address + "," + subnet + "," + gateway + ",";

            if (cmd.Length < 20)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Same status decoding as config_setNetworkConfiguration.
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            return rt;
        }
        /// <summary>
        /// get wifi configuration
        /// </summary>
        public static RETURN_CODE config_getWifiConfig(ref byte mode, ref string ssid, ref string password,
                                                       ref string address, ref string subnet, ref string gateway)
        {
            byte[] RspBuf = new byte[0];
            byte[] cmd = new byte[7];
            if (cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Same 0x90 offset and status-byte rule. A nonzero status returns before any field is
            // parsed.
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            // A zero big-endian length in bytes 6 and 7 means there is no stored Wi-Fi
            // configuration, so the call succeeds and leaves every ref argument unchanged.
            if ((RspBuf[6] * 256 + RspBuf[7]) == 0)
            {
                return rt;
            }

            // The mode byte sits at index 8, and the five text fields follow it from index 9, each
            // ending in a zero byte.
            mode = RspBuf[8];

            // For the first field the terminator scan starts at index 10, one past its start. Each
            // later scan starts at that field's own first byte.
            int start = 9;
            int end = 10;
            string[] out_data = new string[5];

            // The loop stops after five fields or when the scan runs past the end of the buffer. A
            // field whose terminator is missing ends at the last byte.
            for (int i = 0; end < RspBuf.Length && i < out_data.Length; ++i)
            {
                while (end < RspBuf.Length && RspBuf[end] != 0)
                {
                    end = end + 1;
                }
                byte[] tempData = new byte[end - start];
                Array.Copy(RspBuf, start, tempData, 0, tempData.Length);
                end = end + 1;
                start = end;

                // Each byte becomes two hex digits and then returns as one char of the same code.
                // The bytes 0x41 and 0x42 become "4142" and then the two chars with codes 0x41 and
                // 0x42, so every byte maps one-to-one to a char.
                StringBuilder sb = new StringBuilder(tempData.Length * 3);
                foreach (byte b in tempData)
                    sb.AppendFormat("{0:X2}", b);

                string sh1 = sb.ToString();
                string converted = string.Empty;

                for (int j = 0; j < sh1.Length; j = j + 2)
                {
                    char c = Convert.ToChar(Convert.ToUInt32(sh1.Substring(j, 2), 16));
                    converted += c.ToString();
                }

                out_data[i] = converted;
            }
            // If the reply holds fewer than five fields, the missing entries of out_data are null,
            // and those ref strings are set to null.
            ssid = out_data[0];
            password = out_data[1];
            address = out_data[2];
            subnet = out_data[3];
            gateway = out_data[4];

            return rt;
        }

        /// <summary>
        /// setWirelessWorkMode
        /// </summary>
        public static RETURN_CODE config_setWirelessWorkMode(string mode)
        {
            byte[] RspBuf = new byte[0];
            byte[] cmd = new byte[0];

            if (cmd.Length < 8)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            return rt;
        }

        /// <summary>
        /// getWirelessWorkMode
        /// </summary>
        public static RETURN_CODE config_getWirelessWorkMode(ref byte mode)
        {
            byte[] RspBuf = new byte[0];
            byte[] cmd = new byte[7];
            if (cmd.Length < 8)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Status decoding matches the other Wi-Fi and network calls.
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            // The mode is read from the fixed index 8 without checking the length first.
            mode = RspBuf[8];

            return rt;
        }


        /// <summary>
        /// getNetworkConfiguration
        /// </summary>
        public static RETURN_CODE config_getNetworkConfiguration(ref bool isStatic, ref string address, ref string subnet, ref string gateway, ref string dns)
        {
            byte[] RspBuf = new byte[0];
            byte[] cmd = new byte[7];
            if (cmd.Length < 8)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(cmd, ref RspBuf, false, DEFAULT_TIMEOUT, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            int offset = 0;
            // A missing reply, or one shorter than 11 bytes, fails before any field is read.
            if (RspBuf == null)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            if (RspBuf.Length < 11)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf != null && RspBuf.Length > 5 && RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[4], RspBuf[5 + offset]);
            }
            rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

            // Static addressing is reported only when byte 8 equals 0x01. Any other value means
            // not static.
            isStatic = (RspBuf[8] == 0x01);

            // The payload length is the big-endian value at 6 + offset and 7 + offset, minus 9.
            // The text is copied from 9 + offset, so a value of 0x00 0x30 yields 48 - 9 = 39
            // bytes.
            byte[] MyByteResp = new byte[RspBuf[6 + offset] * 256 + RspBuf[7 + offset] - 9];
            Array.Copy(RspBuf, 9 + offset, MyByteResp, 0, MyByteResp.Length);
            // A zero byte at any even index becomes 0x3F before decoding, so the text carries no
            // NUL characters there. Odd positions are left as they are.
            for (int i = 0; i < MyByteResp.Length; i += 2)
            {
                if (MyByteResp[i] == 0) MyByteResp[i] = (byte)0x3F;
            }
            string data = Encoding.UTF8.GetString(MyByteResp);
            char[] mydelimiter = { (char)0x2C };

            // The fields are split on the 0x2C character and assigned in order: address, subnet,
            // gateway and dns. Ref values for fields that are absent keep what the caller passed
            // in.
            string[] parse = data.Split(mydelimiter);
            if (parse.Length == 0) return rt;
            address = parse[0];
            if (parse.Length > 1)
                subnet = parse[1];
            if (parse.Length > 2)
                gateway = parse[2];
            if (parse.Length > 3)
                dns = parse[3];
            return rt;
        }

        /// <param name="prePAN"></param>
        /// <param name="postPAN"></param>
        /// <param name="asciiMask"></param>
        /// <param name="hexMask"></param>
        public static RETURN_CODE config_setMasking(byte prePAN, byte postPAN, byte asciiMask, byte hexMask, bool maskExp, string ip = "")
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            // Resolves the ip and connection the same way as the MAC getters, then runs the
            // masking write on that key's shared instance.
            return classDict(ip).config_setMasking(prePAN, postPAN, asciiMask, hexMask, maskExp, ip, pComm);
        }
        /// <summary>
        /// Builds a six-byte masking payload and sends it over the given connection. The reply
        /// comes back in the same MaskAll array because it is passed by ref.
        /// </summary>
        private RETURN_CODE config_setMasking(byte prePAN, byte postPAN, byte asciiMask, byte hexMask, bool maskExp, string ip, IDTechComm comm)
        {
            // prePAN and postPAN must each be 0..16. The asciiMask and hexMask checks cannot fail
            // for a byte.
            if (prePAN < 0 || prePAN > 16)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (postPAN < 0 || postPAN > 16)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (asciiMask < 0 || asciiMask > 255)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (hexMask < 0 || hexMask > 255)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }

            // The layout is two header bytes, then prePAN, postPAN, asciiMask and hexMask. For
            // example, prePAN 6 and postPAN 4 with maskExp false give 4D 53 06 04 followed by the
            // two mask bytes.
            byte[] MaskAll = new byte[6] { 0x4D, 0x53, prePAN, postPAN, asciiMask, hexMask };
            if (maskExp)
            {
                // With maskExp set, the second header byte switches from 0x53 to 0x45. The getter
                // reads this same flag back from data[4].
                MaskAll[1] = 0x45;
            }
            byte[] RspBuf = new byte[0];
            bool bDisplayData = false;
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(RspBuf, ref MaskAll, bDisplayData, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // A six-byte reply with a zero byte at index 4 is success. Otherwise a nonzero byte 4
            // maps bytes 3 and 5 through Common.getIDGError.
            if ((MaskAll.Length == 6) && MaskAll[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            if (MaskAll[4] != 0)
            {
                return Common.getIDGError(MaskAll[3], MaskAll[5]);
            }
            return rt;
        }

        /// <param name="prePAN"></param>
        /// <param name="postPAN"></param>
        /// <param name="asciiMask"></param>
        /// <param name="hexMask"></param>
        public static RETURN_CODE config_getMasking(ref byte prePAN, ref byte postPAN, ref byte asciiMask, ref byte hexMask, ref bool maskExp, string ip = "")
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            return classDict(ip).config_getMasking(ref prePAN, ref postPAN, ref asciiMask, ref hexMask, ref maskExp, ip, pComm);
        }
        /// <summary>
        /// Sends the masking query and pulls the "M" tag out of the reply to fill the five ref
        /// outputs.
        /// </summary>
        private RETURN_CODE config_getMasking(ref byte prePAN, ref byte postPAN, ref byte asciiMask, ref byte hexMask, ref bool maskExp, string ip, IDTechComm comm)
        {
            byte[] MaskAllResp = new byte[0];
            byte[] Query = { 0x51, 0x4D, 0x53 };
            bool bDisplayData = false;
            if (Query.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(Query, ref MaskAllResp, bDisplayData, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // A seven-byte reply with status 0 counts as success but carries no tag data, so the
            // ref values are left as the caller passed them.
            if (MaskAllResp.Length == 7 && MaskAllResp[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            if (MaskAllResp[4] != 0)
            {
                return Common.getIDGError(MaskAllResp[3], MaskAllResp[5]);
            }
            // Bytes 2 and 3 give a big-endian payload length, and the payload is copied from index
            // 6. A length of 0x00 0x0A copies bytes 6 to 15.
            int length = MaskAllResp[2] * 256 + MaskAllResp[3];
            byte[] tempMaskResp = new byte[length];
            Array.Copy(MaskAllResp, 6, tempMaskResp, 0, length);

            // Common.getTagData extracts the "M" tag. Its first five bytes, in order, are prePAN,
            // postPAN, asciiMask, hexMask and the expiry flag.
            byte[] data = Common.getTagData(tempMaskResp, "M");

            if (data != null && data.Length > 0)
            {
                prePAN = data[0];
                postPAN = data[1];
                asciiMask = data[2];
                hexMask = data[3];
                maskExp = (data[4] == (byte)0x45);
            }
            else
            {
                // With no "M" tag, or an empty one, every output is reset to zero or false instead
                // of being left untouched.
                prePAN = (byte)0x00;
                postPAN = (byte)0x00;
                asciiMask = (byte)0x00;
                hexMask = (byte)0x00;
                maskExp = false;
            }

            return rt;
        }

        /// <param name="option"></param>
        public static RETURN_CODE config_setTrackFormat(byte option, string ip = "")
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            // Same routing as the masking calls: ip resolution, then a connection lookup, then the
            // instance method on that key's object.
            return classDict(ip).config_setTrackFormat(option, ip, pComm);
        }
        private RETURN_CODE config_setTrackFormat(byte option, string ip, IDTechComm comm)
        {
            // Only options 0x00, 0x01 and 0x02 are accepted. Since option is a byte, just the
            // upper bound can reject a value.
            if (option < 0x00 || option > 0x02)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            // The payload is the two header bytes 0x4D 0x44 followed by the chosen option. The
            // setter checks the reply the same way config_setMasking does.
            byte[] tracks = { 0x4D, 0x44, option };
            byte[] RspBuf = new byte[0];
            bool bDisplayData = false;
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(RspBuf, ref tracks, bDisplayData, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }

            if ((tracks.Length == 6) && tracks[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            if (tracks[4] != 0)
            {
                return Common.getIDGError(tracks[3], tracks[5]);
            }
            return rt;
        }
        /// <param name="option"></param>
        public static RETURN_CODE config_getTrackFormat(ref byte option, string ip = "")
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            return classDict(ip).config_getTrackFormat(ref option, ip, pComm);
        }
        private RETURN_CODE config_getTrackFormat(ref byte option, string ip, IDTechComm comm)
        {
            byte[] trackResp = new byte[0];
            byte[] query = { 0x51, 0x4D, 0x44 };
            bool bDisplayData = false;
            if (query.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(query, ref trackResp, bDisplayData, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Replies shorter than seven bytes fail before any index is read, unlike the masking
            // getter, which does not check the length.
            if (trackResp == null || trackResp.Length < 7)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            if (trackResp.Length == 7 && trackResp[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            if (trackResp[4] != 0)
            {
                return Common.getIDGError(trackResp[3], trackResp[5]);
            }
            // The big-endian length at bytes 2 and 3 and the copy from index 6 follow the masking
            // getter. The option is the first byte of the "M" tag.
            int length = trackResp[2] * 256 + trackResp[3];
            byte[] tempQuerResp = new byte[length];
            Array.Copy(trackResp, 6, tempQuerResp, 0, length);
            byte[] data = Common.getTagData(tempQuerResp, "M");

            if (data != null && data.Length > 0)
            {
                option = data[0];
            }
            else
            {
                // A missing or empty "M" tag reports option 0x00.
                option = (byte)0x00;
            }

            return rt;
        }
        /// <param name="data"></param>
        public static RETURN_CODE config_setWhiteList(byte[] data, string ip = "")
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            // Same routing pattern. The byte array passed in here becomes the payload of the
            // second step in the instance method.
            return classDict(ip).config_setWhiteList(data, ip, pComm);
        }
        /// <summary>
        /// Writes the whitelist in three steps over one connection, pausing 500 ms between them: a
        /// first command, then the blob wrapped by Common.grsiP2Command(0x50, 0x57), then a final
        /// grsiP2Command(0x4D, 0x55) with a seven-byte parameter block.
        /// </summary>
        private RETURN_CODE config_setWhiteList(byte[] blob, string ip, IDTechComm comm)
        {
            byte[] RspBuf = new byte[0];
            byte[] whitelist = new byte[0];

            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(RspBuf, ref whitelist, false, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // At every step, a seven-byte reply with a zero byte at index 4 returns success at
            // once, so the following steps run only when a reply is longer.
            if (whitelist.Length == 7 && whitelist[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }

            // The 0x90 offset is taken from the first reply only and reused for the status checks
            // of the second and third replies.
            int offset = 0;
            if (whitelist.Length > 5)
            {
                if (whitelist[3] == 0x90 || whitelist[4] == 0x90)
                {
                    offset = 1;
                }
            }
            // Unlike most calls here, the error code uses byte 3 as the first argument to
            // Common.getIDGError, together with the shifted status byte.
            if (whitelist[5 + offset] != 0)
            {
                return Common.getIDGError(whitelist[3], whitelist[5 + offset]);
            }

            // A 500 ms pause comes before each follow-up command.
            Common.pause(500);
            RspBuf = Common.grsiP2Command(0x50, 0x57, blob);
            rt = comm.executeCommand(RspBuf, ref whitelist, false, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            if (whitelist.Length == 7 && whitelist[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            if (whitelist[5 + offset] != 0)
            {
                return Common.getIDGError(whitelist[3], whitelist[5 + offset]);
            }

            Common.pause(500);
            int p1 = 0x4D;
            int p2 = 0x55;
            // The final step's parameter block is seven zero bytes except index 4, which is set to
            // 0x20.
            byte[] reserved = new byte[7];
            reserved[4] = 0x20;

            RspBuf = Common.grsiP2Command((byte)p1, (byte)p2, reserved);
            rt = comm.executeCommand(RspBuf, ref whitelist, false, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            if (whitelist.Length == 7 && whitelist[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            if (whitelist[5 + offset] != 0)
            {
                return Common.getIDGError(whitelist[3], whitelist[5 + offset]);
            }
            return rt;
        }
        /// <param name="data"></param>
        public static RETURN_CODE config_getWhiteList(ref System.Collections.Generic.Dictionary<string, string> data, string ip = "")
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            return classDict(ip).config_getWhiteList(ref data, ip, pComm);
        }
        /// <summary>
        /// Queries the whitelist and parses the reply into a dictionary keyed by hex strings. The
        /// caller's dictionary is replaced with a new one, not added to.
        /// </summary>
        private RETURN_CODE config_getWhiteList(ref System.Collections.Generic.Dictionary<string, string> blob, string ip, IDTechComm comm)
        {
            byte[] whitelist = new byte[0];
            byte[] RspBuf = new byte[7];
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(RspBuf, ref whitelist, false, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // A seven-byte reply with status 0 returns success before the dictionary is replaced,
            // so the caller's reference stays as it was.
            if (whitelist.Length == 7 && whitelist[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            // Here the status byte is always read at index 5, with no 0x90 offset, and byte 3 is
            // the first argument to Common.getIDGError.
            if (whitelist[5] != 0)
            {
                return Common.getIDGError(whitelist[3], whitelist[5]);
            }

            blob = new System.Collections.Generic.Dictionary<string, string>();
            // Entries are parsed only when bytes 6, 3 and 4 match 0x51, 0x4D and 0x4C. Any other
            // reply returns success with an empty dictionary.
            if (whitelist[6] == 0x51 && whitelist[3] == 0x4d && whitelist[4] == 0x4c)
            {
                int offset = 7;
                // The length at index 7 uses the usual TLV length form: 0x81 means the next byte
                // holds the length, and 0x82 means the next two bytes hold it big-endian. For
                // example, 81 90 gives 144 and 82 01 2C gives 300.
                int n = whitelist[offset++];
                if (n == 0x81)
                    n = whitelist[offset++];
                if (n == 0x82)
                    n = whitelist[offset++] * 256 + whitelist[offset++];

                byte[] tempQuerResp = new byte[n];
                Array.Copy(whitelist, offset, tempQuerResp, 0, n);
                offset = 0;

                // Walks the copied list entry by entry. Each entry's own length byte at offset + 2
                // decides where the next entry starts.
                while (offset < n)
                {
                    // An entry that starts with 0xFF carries both a key and a value: byte +1 is
                    // the key length, byte +2 minus 2 minus the key length is the value length,
                    // and the key starts at +3 with the value right after it.
                    if (tempQuerResp[offset] == 0xff)
                    {
                        int keyLength = tempQuerResp[offset + 1];
                        int valueLength = tempQuerResp[offset + 2] - 2 - keyLength;

                        byte[] keyBytes = new byte[keyLength];
                        byte[] valueBytes = new byte[valueLength];

                        Array.Copy(tempQuerResp, offset + 3, keyBytes, 0, keyLength);
                        Array.Copy(tempQuerResp, offset + 3 + keyLength, valueBytes, 0, valueLength);

                        string key = Common.getHexStringFromBytes(keyBytes);
                        // When a key repeats, the first value is kept and later ones are dropped
                        // without error.
                        if (!blob.ContainsKey(key))
                            blob.Add(key, Common.getHexStringFromBytes(valueBytes));
                    }
                    else
                    {
                        int keyLength = tempQuerResp[offset + 1];
                        byte[] keyBytes = new byte[keyLength];
                        Array.Copy(tempQuerResp, offset + 2, keyBytes, 0, keyLength);
                        string key = Common.getHexStringFromBytes(keyBytes);
                        if (!blob.ContainsKey(key))
                            blob.Add(key, "");
                    }

                    // Both kinds of entry advance by the byte at offset + 2 plus 2.
                    offset += tempQuerResp[offset + 2] + 2;
                }
            }


            return rt;
        }

        public static RETURN_CODE config_setDate(int year, int month, int day)
        {
            // The year is two digits, 0..99. The month must be 1..12 and the day 1..31, with no
            // check against the real length of the month.
            if (year < 0 || year > 99)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (month < 1 || month > 12)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (day < 1 || day > 31)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            byte[] Cmd = new byte[0];
            byte[] RspBuf = null;
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, "");
            // A six-byte reply with a zero byte at index 4 counts as success. Otherwise the 0x90
            // offset rule picks the status byte, and errors use byte 3 as the first argument.
            if (RspBuf.Length == 6 && RspBuf[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }

            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[3], RspBuf[5 + offset]);
            }
            return rt;
        }

        public static RETURN_CODE config_getDate(ref int year, ref int month, ref int day)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = null;
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            // Reply handling matches config_setDate: a six-byte reply with zero at index 4 returns
            // success without filling any output.
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, "");
            if (RspBuf.Length == 6 && RspBuf[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[3], RspBuf[5 + offset]);
            }

            // If the reply is longer than six bytes, the date fields are read from indexes 6 to 9.
            if (RspBuf.Length > 6)
            {
                byte yy = RspBuf[6];
                byte yy1 = RspBuf[7];
                byte mm = RspBuf[8];
                byte dd = RspBuf[9];
                // The year is converted from two bytes, the first scaled by 100. If 0x12 and 0x34
                // convert to 12 and 34, the year is 12 * 100 + 34 = 1234.
                year = Common.BcdToDec(yy) * 100 + Common.BcdToDec(yy1);
                month = Common.BcdToDec(mm);
                day = Common.BcdToDec(dd);
            }
            return rt;
        }

        public static RETURN_CODE config_setTime(int hour, int minute)
        {
            // The hour must be 0..23 and the minute 0..59. Seconds are not part of the interface.
            if (hour < 0 || hour > 23)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            if (minute < 0 || minute > 59)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            byte[] Cmd = new byte[0];
            byte[] RspBuf = null;
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, "");
            // Same short-reply and status handling as the date calls.
            if (RspBuf.Length == 6 && RspBuf[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[3], RspBuf[5 + offset]);
            }
            return rt;
        }

        public static RETURN_CODE config_getTime(ref int hour, ref int minute)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = null;
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, "");
            // A six-byte zero-status reply returns success and leaves hour and minute as they
            // were.
            if (RspBuf.Length == 6 && RspBuf[4] == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            }
            int offset = 0;
            if (RspBuf.Length > 5)
            {
                if (RspBuf[3] == 0x90 || RspBuf[4] == 0x90)
                {
                    offset = 1;
                }
            }
            if (RspBuf[5 + offset] != 0)
            {
                return Common.getIDGError(RspBuf[3], RspBuf[5 + offset]);
            }

            if (RspBuf.Length > 6)
            {
                byte hh = RspBuf[6];
                byte mm = RspBuf[7];
                // The hour and minute come from bytes 6 and 7 through Common.BcdToDec. They are
                // written only when the reply is longer than six bytes.
                hour = Common.BcdToDec(hh);
                minute = Common.BcdToDec(mm);
            }
            return rt;
        }
        public static RETURN_CODE config_getSerialNumber(ref string sNumber, string ip)
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm pComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (pComm == null)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;

            // Routes through the shared per-key instance, like the MAC and masking calls.
            return classDict(ip).config_getSerialNumber(ref sNumber, ip, pComm);
        }
        /// <summary>
        /// Sends the serial-number request on the given connection and pulls the ASCII characters
        /// out of a spaced reply layout.
        /// </summary>
        private RETURN_CODE config_getSerialNumber(ref string sNumber, string ip, IDTechComm comm)
        {
            byte[] RspBuf = new byte[0];
            byte[] Cmd = new byte[0];
            bool bDisplayData = false;
            Cmd = Common.getByteArray("CRQSN");
            if (Cmd.Length < 5)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = comm.executeCommand(Cmd, ref RspBuf, bDisplayData, DEFAULT_TIMEOUT);
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The reply must have 0x52 at index 3 to be parsed. Byte 3 is indexed before the
            // length is checked, so a reply shorter than four bytes throws.
            if ((RspBuf[3] != (Byte)0x52) || (RspBuf.Length < 7))
            {
                if (RspBuf.Length == 6 || RspBuf.Length == 7)
                {
                    if (RspBuf[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((RspBuf[4] << 8) + RspBuf[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            else
            {
                // The characters sit in every fourth byte starting at index 8. A 33-byte reply
                // gives (33 - 13) / 4 = 5 bytes, i runs 6, 10, 14, 18 and 22, and it copies bytes
                // 8, 12, 16, 20 and 24.
                byte[] Response = new byte[(RspBuf.Length - 13) / 4];
                for (int i = 6; i < RspBuf.Length - 10; i += 4)
                    Response[(i - 6) / 4] = RspBuf[i + 2];
                // A serial made of exactly two 0x20 bytes is reported as "DEFAULT" rather than as
                // that text.
                byte[] DefaultSN = { 0x20, 0x20 };
                if (Response.SequenceEqual(DefaultSN))
                {
                    sNumber = "DEFAULT";
                }
                else
                {
                    sNumber = System.Text.Encoding.ASCII.GetString(Response);
                }
                // All spaces are then stripped, so a decoded "AB 12" is returned as "AB12", and
                // "DEFAULT" comes through unchanged.
                sNumber = sNumber.Replace(" ", string.Empty);
            }
            return rt;
        }

        private static RETURN_CODE config_setSerialNumber(string serial)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, false, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // A reply without 0x43 at index 3 is an error. A 6- or 7-byte COMM_ERROR frame gives
            // its code from bytes 4 and 5, and any other reply gives DO_FAIL.
            if (Cmd[3] != 0x43)
            {
                if (Cmd.Length == 6 || Cmd.Length == 7)
                {
                    if (Cmd[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((Cmd[4] << 8) + Cmd[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            return rt;
        }
        /// <summary>
        /// set firmware controlled LED.
        /// </summary>
        /// <param name="firmwareControlMSRLED"> true: firmware controlled, false: hardware controlled MSR LED only</param>
        public static RETURN_CODE config_setLEDController(bool firmwareControlMSRLED, bool firmwareControlICCLED = true)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];
            bool bDisplayData = false;
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, bDisplayData, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The same marker test and COMM_ERROR fallback as config_setSerialNumber decide
            // whether the command was accepted.
            if (Cmd[3] != 0x43)
            {
                if (Cmd.Length == 6 || Cmd.Length == 7)
                {
                    if (Cmd[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((Cmd[4] << 8) + Cmd[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            else
            {
                // Only after the reader accepts the command is the MSR LED flag mirrored into
                // IDT_Device, so the SDK's view changes only when the device's setting did.
                bool result = IDT_Device.setsoftwareControlMSRLED(firmwareControlMSRLED == true ? true : false, "");
            }
            return rt;
        }
        /// <summary>
        /// get the LED Controller configuration.
        /// </summary>
        /// <param name="firmwareControlMSRLED">if LED is controlled by firmware or hardware on MSR.</param>
        public static RETURN_CODE config_getLEDController(ref bool firmwareControlMSRLED, ref bool firmwareControlICCLED)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];
            bool bDisplayData = false;
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, bDisplayData, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The getter expects 0x45 at index 3, not the 0x43 that the matching setters expect.
            if (Cmd[3] != 0x45)
            {
                if (Cmd.Length == 6 || Cmd.Length == 7)
                {
                    if (Cmd[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((Cmd[4] << 8) + Cmd[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            else
            {
                // Byte 6 is the MSR LED flag and byte 7 the ICC LED flag. Any nonzero value means
                // firmware control.
                if (Cmd[6] == 0x00)
                {
                    firmwareControlMSRLED = false;
                }
                else
                {
                    firmwareControlMSRLED = true;
                }

                if (Cmd[7] == 0x00)
                {
                    firmwareControlICCLED = false;
                }
                else
                {
                    firmwareControlICCLED = true;
                }
                // Both decoded flags are copied into IDT_Device, so the SDK-side state follows
                // what the reader reported.
                IDT_Device.setsoftwareControlMSRLED(firmwareControlMSRLED == true ? true : false, "");
                IDT_Device.softwareControlICCLED = (firmwareControlICCLED == true ? true : false);
            }

            return rt;
        }

        /// <summary>
        /// set firmware controlled Beeper.
        /// </summary>
        /// <param name="firmwareControlBeeper"> true: firmware controlled, false: hardware controlled Beeper</param>
        public static RETURN_CODE config_setBeeperController(bool firmwareControlBeeper)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];
            bool bDisplayData = false;
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, bDisplayData, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            if (Cmd[3] != 0x43)
            {
                if (Cmd.Length == 6 || Cmd.Length == 7)
                {
                    if (Cmd[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((Cmd[4] << 8) + Cmd[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            else
            {
                // As in the LED setter, the beeper flag is pushed to IDT_Device only after the
                // 0x43 marker confirms the command was accepted.
                bool result = IDT_Device.setsoftwareControlBeeper(firmwareControlBeeper == true ? true : false, "");
            }
            return rt;
        }

        /// <summary>
        /// get the Beeper Controller configuration.
        /// </summary>
        /// <param name="firmwareControlBeeper">if the Beeper is controlled by firmware or hardware.</param>
        public static RETURN_CODE config_getBeeperController(ref bool firmwareControlBeeper)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];
            bool bDisplayData = false;
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, bDisplayData, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            if (Cmd[3] != 0x45)
            {
                if (Cmd.Length == 6 || Cmd.Length == 7)
                {
                    if (Cmd[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((Cmd[4] << 8) + Cmd[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            else
            {
                // A zero byte at index 6 maps to true. A nonzero byte, or a reply with no byte 6,
                // maps to false.
                if (Cmd.Length > 6 && Cmd[6] == 0x00)
                {
                    firmwareControlBeeper = true;
                }
                else
                {
                    firmwareControlBeeper = false;
                }
                // The decoded beeper flag is mirrored into IDT_Device, just as the LED getter
                // does.
                IDT_Device.setsoftwareControlBeeper(firmwareControlBeeper == true ? true : false, "");
            }

            return rt;
        }
        /// <summary>
        /// config encryption mask 
        /// </summary>
        /// <param name="msr"> true: encrypted, false: masked or clear</param>
        /// <param name="icc"> true: encrypted, false: masked or clear</param>
        public static RETURN_CODE config_setEncryptionControl(bool msr, bool icc)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, false, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Success needs 0x43 at index 3. Any other value goes through the COMM_ERROR fallback.
            if (Cmd[3] != 0x43)
            {
                if (Cmd.Length == 6 || Cmd.Length == 7)
                {
                    if (Cmd[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((Cmd[4] << 8) + Cmd[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            return rt;
        }
        /// <summary>
        /// get encryption mask 
        /// </summary>
        public static RETURN_CODE config_getEncryptionControl(ref bool msr, ref bool icc)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];
            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, false, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The 0x45 marker must be present and the reply must be at least seven bytes long
            // before byte 6 is read.
            if ((Cmd[3] != 0x45) || (Cmd.Length < 7))
            {
                if (Cmd.Length == 6 || Cmd.Length == 7)
                {
                    if (Cmd[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((Cmd[4] << 8) + Cmd[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }

            byte option = Cmd[6];
            // Only the low two bits of byte 6 are used: 0 clears both flags, 1 sets msr only and 2
            // sets both. A value of 3 leaves both ref values as the caller passed them.
            if ((option & 0x03) == 0x00)
            {
                msr = false;
                icc = false;
            }
            else if ((option & 0x03) == 0x01)
            {
                msr = true;
                icc = false;
            }
            else if ((option & 0x03) == 0x02)
            {
                msr = true;
                icc = true;
            }
            // The SDK's MSR encryption flag takes whatever msr holds at this point, including a
            // caller value left over from the bit value 3.
            IDT_Device.isMSREncryptionEnabled = msr;
            return rt;
        }
        /// <summary>
        /// Set the baud rate of serial port for QuickChip. 
        /// </summary>
        /// <param name="baud"> one of : 9600, 19200, 28800, 38400, 4800,57600, 115200, 14400, 230400. </param>
        public static RETURN_CODE config_setBaudRate(int baud)
        {
            byte[] RspBuf = new byte[0];
            byte[] Cmd = new byte[0];
            // The device type, protocol, connection type and port number are captured before the
            // command is sent, so the port can be reopened with them after the rate changes.
            IDT_DEVICE_Types devType = IDT_Device.getDeviceType();
            DEVICE_PROTOCOL_Types devProtocol = IDT_Device.getProtocolType();
            DEVICE_INTERFACE_Types devConnType = IDT_Device.getConnectionType();
            int portNumber = IDT_Device.getSerialPort();
            // Rates from 4800 to 230400 pass except 33600 and 65400. Values in range but not in
            // the switch below, such as 7200, are still sent to the reader.
            if (baud < 4800 || baud > 230400 || baud == 33600 || baud == 65400)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }
            // The rate travels as decimal text after "CSBR=", so 115200 becomes the command string
            // "CSBR=115200".
            Cmd = Common.getByteArray("CSBR=" + baud.ToString()); //command CSBR,
            if (Cmd.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // The reply needs 0x43 at index 3. If it is missing, nothing changes locally and the
            // COMM_ERROR fallback applies.
            if (RspBuf[3] != 0x43)
            {
                if (RspBuf.Length == 6 || RspBuf.Length == 7)
                {
                    if (RspBuf[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((RspBuf[4] << 8) + RspBuf[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            // Only a COM port link is re-synchronised. Other connection types keep their settings
            // after the reader accepts the new rate.
            if (devConnType == DEVICE_INTERFACE_Types.DEVICE_CONNTYPE_COMPORT)
            {
                // The port is closed before it is reopened at the new speed. Otherwise the host
                // would still be at the old rate while the reader uses the new one.
                bool ret = Profile.closeDevice(devType, DEVICE_INTERFACE_Types.DEVICE_CONNTYPE_COMPORT, "");
                // then tell SDK what the Port speed is to use
                int nbaud = 9600;
                // Maps each listed rate to its IDT_Device constant. An accepted rate not listed
                // here, such as 7200, leaves nbaud at 9600.
                switch (baud)
                {
                    case 4800:
                        nbaud = IDT_Device.BAUD_RATE_4800;
                        break;
                    case 9600:
                        nbaud = IDT_Device.BAUD_RATE_9600;
                        break;
                    case 19200:
                        nbaud = IDT_Device.BAUD_RATE_19200;
                        break;
                    case 28800:
                        nbaud = IDT_Device.BAUD_RATE_28800;
                        break;
                    case 38400:
                        nbaud = IDT_Device.BAUD_RATE_38400;
                        break;
                    case 57600:
                        nbaud = IDT_Device.BAUD_RATE_57600;
                        break;
                    case 115200:
                        nbaud = IDT_Device.BAUD_RATE_115200;
                        break;
                    case 14400:
                        nbaud = IDT_Device.BAUD_RATE_14400;
                        break;
                    case 230400:
                        nbaud = IDT_Device.BAUD_RATE_230400;
                        break;
                }
                // Reopens the same port with the saved device type and protocol at the mapped
                // rate. The result is not checked, and rt still reports the command's outcome.
                bool res = IDT_Device.useSerialPort(devType, devProtocol, portNumber, nbaud);
            }
            return rt;
        }
        /// <summary>
        /// Get the baud rate of serial port for QuickChip.                        
        /// </summary>
        public static RETURN_CODE config_getBaudRate(ref int baud)
        {
            byte[] RspBuf = new byte[0];
            byte[] Cmd = new byte[0];
            Cmd = Common.getByteArray("CRQBR");
            if (Cmd.Length < 5)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(Cmd, ref RspBuf, false, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Uses the same 0x43 marker check and COMM_ERROR fallback as config_setBaudRate.
            if (RspBuf[3] != 0x43)
            {
                if (RspBuf.Length == 6 || RspBuf.Length == 7)
                {
                    if (RspBuf[0] == ErrorConst.COMM_ERROR)
                    {
                        return (RETURN_CODE)((RspBuf[4] << 8) + RspBuf[5]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            baud = RspBuf[6] - 9600;
            return rt;
        }

        /// <summary>
        /// Set the SWDN and DWSP
        /// </summary>
        /// <param name="swipeVal"> 0x00 Delay after done / 0x01 Delay after swipe </param>
        /// <param name="doneVal">  0x00 Decode Done      / 0x01 Delay after done </param>
        public static RETURN_CODE config_setSwipeandDone(byte swipeVal, byte doneVal, byte delay)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];

            // swipeVal and doneVal must each be 0x00 or 0x01, and delay must be at most 0x08.
            // Anything else returns INVALID_INPUT before the link is used.
            if ((swipeVal != 0x00) && (swipeVal != 0x01))
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }

            if ((doneVal != 0x00) && (doneVal != 0x01))
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }

            if (delay > 0x08)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_INPUT;
            }



            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, false, "");
            return rt;
        }

        /// <summary>
        /// Get the SWDN and DWSP
        /// </summary>
        /// <param name="swipeVal"> 0x00 Delay after done / 0x01 Delay after swipe </param>
        /// <param name="doneVal">  0x00 Decode Done      / 0x01 Delay after done </param>
        public static RETURN_CODE config_getSwipeandDone(ref byte swipeVal, ref byte doneVal, ref byte delay)
        {
            byte[] Cmd = new byte[0];
            byte[] RspBuf = new byte[0];

            if (RspBuf.Length < 7)
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            RETURN_CODE rt = IDTechComm.sendCommand(RspBuf, ref Cmd, false, "");
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rt;
            }
            // Each output is read only if the reply reaches its index: swipeVal from byte 9,
            // doneVal from byte 10 and delay from byte 11. A shorter reply leaves the remaining
            // ref values unchanged.
            if (Cmd.Length > 9)
            {
                swipeVal = Cmd[9];
            }

            if (Cmd.Length > 10)
            {
                doneVal = Cmd[10];
            }

            if (Cmd.Length > 11)
            {
                delay = Cmd[11];
            }
            return rt;
        }
    }

}
