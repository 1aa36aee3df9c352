using System;
using System.Collections.Generic;
using System.Text;

namespace IDTechSDK
{
    /// <summary>
    /// The NEO 2 reader's EMV configuration, sent as the library's own commands: contact
    /// (Commands.NEO2_EMV_CONFIG) and contactless (Commands.NEO2_CTLS_CONFIG), which the reader
    /// keeps apart. It holds applications (AIDs), terminal data, CA public keys, the certificate
    /// revocation list, the major configuration and contactless configuration groups, and reports
    /// its kernel's version and check values.
    /// </summary>
    public partial class IDT_NEO2
    {
        /// <summary>The longest AID, in bytes.</summary>
        private const int AID_MAX = 16;

        /// <summary>How the reader names a CA public key: RID (5 bytes) and index (1).</summary>
        private const int CAPK_NAME = 6;

        /// <summary>
        /// The bytes of a CA public key before its modulus: RID (5), index (1), hash algorithm
        /// (1), key algorithm (1), hash (20), exponent (4) and modulus length (2, big-endian).
        /// </summary>
        private const int CAPK_HEADER = 34;

        /// <summary>A revocation list entry: RID (5), CA public key index (1), certificate serial number (3).</summary>
        private const int CRL_ENTRY = 9;

        public RETURN_CODE emv_getEMVKernelVersion(ref string response)
        {
            return kernelText(0x71, ref response);
        }

        public RETURN_CODE emv_getEMVKernelCheckValue(ref string response)
        {
            return kernelText(0x72, ref response);
        }

        public RETURN_CODE emv_getEMVConfigurationCheckValue(ref string response)
        {
            return kernelText(0x73, ref response);
        }

        /// <summary>The contact kernel's text for subCommand (version or a check value).</summary>
        private static RETURN_CODE kernelText(byte subCommand, ref string response)
        {
            byte[] text = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_EMV_CONFIG, subCommand, null, ref text, "");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                response = Encoding.ASCII.GetString(text);
            }
            return rc;
        }

        /// <summary>The tags stored for the contact application AID.</summary>
        public RETURN_CODE emv_retrieveApplicationData(byte[] AID, ref byte[] tlv)
        {
            return aidCommand(Commands.NEO2_EMV_CONFIG, 0x11, AID, ref tlv);
        }

        public RETURN_CODE emv_removeApplicationData(byte[] AID)
        {
            byte[] none = null;
            return aidCommand(Commands.NEO2_EMV_CONFIG, 0x12, AID, ref none);
        }

        public RETURN_CODE ctls_removeApplicationData(byte[] AID)
        {
            byte[] none = null;
            return aidCommand(Commands.NEO2_CTLS_CONFIG, 0x12, AID, ref none);
        }

        private static RETURN_CODE aidCommand(byte command, byte subCommand, byte[] AID, ref byte[] payload)
        {
            if (AID == null)
            {
                return RETURN_CODE.AID_IS_NULL;
            }
            if (AID.Length == 0)
            {
                return RETURN_CODE.AID_IS_EMPTY;
            }
            return neo2Command(command, subCommand, AID, ref payload, "");
        }

        /// <summary>
        /// The AIDs of the stored contact applications, one array each; the reader sends each as
        /// a length byte and the AID.
        /// </summary>
        public RETURN_CODE emv_retrieveAIDList(ref byte[][] response)
        {
            byte[] list = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_EMV_CONFIG, 0x13, null, ref list, "");
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                List<byte[]> aids = new List<byte[]>();
                for (int i = 0; i < list.Length && i + 1 + list[i] <= list.Length; i += 1 + list[i])
                {
                    aids.Add(Common.subBytes(list, i + 1, list[i]));
                }
                response = aids.ToArray();
            }
            return rc;
        }

        /// <summary>
        /// Stores the contact application name (its AID, up to 16 bytes) with the tags tlv. The
        /// reader files it under the AID of tag 9F06 in tlv, or under name when tlv has none.
        /// </summary>
        public RETURN_CODE emv_setApplicationData(byte[] name, byte[] tlv)
        {
            if (name == null || tlv == null)
            {
                return RETURN_CODE.AID_NAME_IS_NULL;
            }
            if (name.Length == 0 || tlv.Length == 0)
            {
                return RETURN_CODE.AID_PARAMETERS_ARE_EMPTY;
            }
            if (name.Length > AID_MAX)
            {
                return RETURN_CODE.AID_IS_INVALID;
            }
            if (Common.processTLVUnencrypted(tlv, true).Count == 0)
            {
                return RETURN_CODE.EMV_LOAD_PARAMS_ERROR;
            }
            byte[] data = new byte[1 + name.Length + tlv.Length];
            data[0] = (byte)name.Length;
            Array.Copy(name, 0, data, 1, name.Length);
            Array.Copy(tlv, 0, data, 1 + name.Length, tlv.Length);
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x14, data, "");
        }

        public RETURN_CODE emv_removeAllApplicationData()
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x15, null, "");
        }

        /// <summary>Puts back the contact applications the reader comes with.</summary>
        public RETURN_CODE emv_setDefaultApplicationData()
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x16, null, "");
        }

        public RETURN_CODE emv_retrieveTerminalData(ref byte[] tlv)
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x21, null, ref tlv, "");
        }

        public RETURN_CODE ctls_retrieveTerminalData(ref byte[] tlv)
        {
            return neo2Command(Commands.NEO2_CTLS_CONFIG, 0x21, null, ref tlv, "");
        }

        public RETURN_CODE emv_removeTerminalData()
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x22, null, "");
        }

        public RETURN_CODE emv_setTerminalData(byte[] tlv)
        {
            return setTerminalData(Commands.NEO2_EMV_CONFIG, tlv);
        }

        public RETURN_CODE ctls_setTerminalData(byte[] tlv)
        {
            return setTerminalData(Commands.NEO2_CTLS_CONFIG, tlv);
        }

        private static RETURN_CODE setTerminalData(byte command, byte[] tlv)
        {
            if (tlv == null)
            {
                return RETURN_CODE.TLV_IS_NULL;
            }
            if (tlv.Length == 0)
            {
                return RETURN_CODE.TLV_IS_EMPTY;
            }
            if (Common.processTLVUnencrypted(tlv, true).Count == 0)
            {
                return RETURN_CODE.EMV_LOAD_PARAMS_ERROR;
            }
            return neo2Command(command, 0x24, tlv, "");
        }

        /// <summary>
        /// The CA public key named by the RID and index that begin capk (a whole key, as the CAPK
        /// box holds it, names itself the same way).
        /// </summary>
        public RETURN_CODE emv_retrieveCAPK(byte[] capk, ref byte[] key)
        {
            return capkCommand(Commands.NEO2_EMV_CONFIG, 0x31, capk, ref key);
        }

        /// <summary>As emv_retrieveCAPK, from the contactless keys.</summary>
        public RETURN_CODE ctls_retrieveCAPK(byte[] capk, ref byte[] key)
        {
            return capkCommand(Commands.NEO2_CTLS_CONFIG, 0x31, capk, ref key);
        }

        public RETURN_CODE emv_removeCAPK(byte[] capk)
        {
            byte[] none = null;
            return capkCommand(Commands.NEO2_EMV_CONFIG, 0x32, capk, ref none);
        }

        public RETURN_CODE ctls_removeCAPK(byte[] capk)
        {
            byte[] none = null;
            return capkCommand(Commands.NEO2_CTLS_CONFIG, 0x32, capk, ref none);
        }

        private static RETURN_CODE capkCommand(byte command, byte subCommand, byte[] capk, ref byte[] payload)
        {
            if (capk == null)
            {
                return RETURN_CODE.CAPK_IS_NULL;
            }
            if (capk.Length == 0)
            {
                return RETURN_CODE.CAPK_IS_EMPTY;
            }
            if (capk.Length < CAPK_NAME)
            {
                return RETURN_CODE.CAPK_IS_INVALID;
            }
            return neo2Command(command, subCommand, Common.subBytes(capk, 0, CAPK_NAME), ref payload, "");
        }

        /// <summary>The RID and index of each stored contact key, six bytes a key.</summary>
        public RETURN_CODE emv_retrieveCAPKList(ref byte[] keys)
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x33, null, ref keys, "");
        }

        /// <summary>As emv_retrieveCAPKList, of the contactless keys.</summary>
        public RETURN_CODE ctls_retrieveCAPKRIDList(ref byte[] keys)
        {
            return neo2Command(Commands.NEO2_CTLS_CONFIG, 0x33, null, ref keys, "");
        }

        /// <summary>Stores a CA public key laid out as CAPK_HEADER tells, its modulus last.</summary>
        public RETURN_CODE emv_setCAPK(byte[] key)
        {
            return setCAPK(Commands.NEO2_EMV_CONFIG, key);
        }

        public RETURN_CODE ctls_setCAPK(byte[] key)
        {
            return setCAPK(Commands.NEO2_CTLS_CONFIG, key);
        }

        private static RETURN_CODE setCAPK(byte command, byte[] key)
        {
            if (key == null)
            {
                return RETURN_CODE.KEY_IS_NULL;
            }
            if (key.Length == 0)
            {
                return RETURN_CODE.KEY_IS_EMPTY;
            }
            if (key.Length < CAPK_HEADER || key.Length != CAPK_HEADER + ((key[CAPK_HEADER - 2] << 8) | key[CAPK_HEADER - 1]))
            {
                return RETURN_CODE.KEY_IS_INVALID;
            }
            return neo2Command(command, 0x34, key, "");
        }

        public RETURN_CODE emv_removeAllCAPK()
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x35, null, "");
        }

        public RETURN_CODE ctls_removeAllCAPK()
        {
            return neo2Command(Commands.NEO2_CTLS_CONFIG, 0x35, null, "");
        }

        /// <summary>Puts back the contact keys the reader comes with.</summary>
        public RETURN_CODE emv_setDefaultCAPK()
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x36, null, "");
        }

        /// <summary>Puts back the contactless keys the reader comes with.</summary>
        public RETURN_CODE ctls_setDefaultCAPK()
        {
            return neo2Command(Commands.NEO2_CTLS_CONFIG, 0x36, null, "");
        }

        /// <summary>Removes the revocation list entries crlList holds (CRL_ENTRY bytes each).</summary>
        public RETURN_CODE emv_removeCRL(byte[] crlList)
        {
            if (crlList == null)
            {
                return RETURN_CODE.CRL_IS_NULL;
            }
            if (crlList.Length == 0)
            {
                return RETURN_CODE.CRL_IS_EMPTY;
            }
            if (crlList.Length % CRL_ENTRY != 0)
            {
                return RETURN_CODE.CRL_IS_INVALID;
            }
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x42, crlList, "");
        }

        /// <summary>The revocation list, CRL_ENTRY bytes an entry.</summary>
        public RETURN_CODE emv_retrieveCRLList(ref byte[] list)
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x43, null, ref list, "");
        }

        /// <summary>Adds the entries list holds (CRL_ENTRY bytes each) to the revocation list.</summary>
        public RETURN_CODE emv_setCRL(byte[] list)
        {
            if (list == null)
            {
                return RETURN_CODE.LIST_IS_NULL;
            }
            if (list.Length == 0)
            {
                return RETURN_CODE.LIST_IS_EMPTY;
            }
            if (list.Length % CRL_ENTRY != 0)
            {
                return RETURN_CODE.CRL_IS_INVALID;
            }
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x44, list, "");
        }

        public RETURN_CODE emv_removeAllCRL()
        {
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x45, null, "");
        }

        public RETURN_CODE emv_getTerminalMajorConfiguration(ref int configuration)
        {
            byte[] value = new byte[0];
            RETURN_CODE rc = neo2Command(Commands.NEO2_EMV_CONFIG, 0x51, null, ref value, "", 1);
            if (rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                configuration = value[0];
            }
            return rc;
        }

        public RETURN_CODE emv_setTerminalMajorConfiguration(int configuration)
        {
            if (configuration < 0 || configuration > 0xFF)
            {
                return RETURN_CODE.TERMINAL_MAJOR_CONFIGURATION_IS_INVALID;
            }
            return neo2Command(Commands.NEO2_EMV_CONFIG, 0x54, new byte[] { (byte)configuration }, "");
        }

        /// <summary>
        /// The tags of contactless configuration group number group (0..65535), as
        /// ctls_setConfigurationGroup stored them.
        /// </summary>
        public RETURN_CODE ctls_getConfigurationGroup(int group, ref byte[] tlv)
        {
            return groupCommand(0x61, group, ref tlv);
        }

        public RETURN_CODE ctls_removeConfigurationGroup(int group)
        {
            byte[] none = null;
            return groupCommand(0x62, group, ref none);
        }

        private static RETURN_CODE groupCommand(byte subCommand, int group, ref byte[] payload)
        {
            if (group < 0 || group > 0xFFFF)
            {
                return RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE;
            }
            return neo2Command(Commands.NEO2_CTLS_CONFIG, subCommand, new byte[] { (byte)(group >> 8), (byte)group }, ref payload, "");
        }
    }
}
