namespace IDTechSDK
{
    /// <summary>
    /// The NEO 2 reader's EMV and contactless jobs that a device-command class carries out:
    /// each member hands its arguments to that class.
    /// </summary>
    public partial class IDT_NEO2
    {
        public RETURN_CODE emv_activateTransaction(int timeout, byte[] tags, bool forceOnline, bool isFastEMV = false)
        {
            return NEO2_emv.IDTech_emv.emv_activateTransaction(timeout, tags, forceOnline, isFastEMV);
        }

        public RETURN_CODE device_activateTransaction(int timeout, byte[] tags, byte[] options, bool isFastEMV = false)
        {
            return NEO2_device.IDTech_device.device_activateTransaction(timeout, tags, options, isFastEMV);
        }

        public RETURN_CODE ctls_startTransaction(double amount, double amtOther, int exponent, int type, int timeout, byte[] tags, bool forceOnline, bool isFastEMV = false)
        {
            return NEO2_ctls.IDTech_ctls.ctls_startTransaction(amount, amtOther, exponent, type, timeout, tags, forceOnline, isFastEMV);
        }

        public RETURN_CODE emv_getEMVKernelVersion(ref string response)
        {
            return L100_emv.IDTech_emv.emv_getEMVKernelVersion(ref response);
        }

        public RETURN_CODE emv_getEMVKernelCheckValue(ref string response)
        {
            return L100_emv.IDTech_emv.emv_getEMVKernelCheckValue(ref response);
        }

        public RETURN_CODE emv_getEMVConfigurationCheckValue(ref string response)
        {
            return L100_emv.IDTech_emv.emv_getEMVConfigurationCheckValue(ref response);
        }

        public RETURN_CODE emv_retrieveApplicationData(byte[] AID, ref byte[] tlv)
        {
            return L100_emv.IDTech_emv.emv_retrieveApplicationData(AID, ref tlv);
        }

        public RETURN_CODE ctls_retrieveApplicationData(byte[] AID, ref byte[] tlv)
        {
            return NEO2_ctls.IDTech_ctls.ctls_retrieveApplicationData(AID, ref tlv);
        }

        public RETURN_CODE emv_removeApplicationData(byte[] AID)
        {
            return L100_emv.IDTech_emv.emv_removeApplicationData(AID);
        }

        public RETURN_CODE ctls_removeApplicationData(byte[] AID)
        {
            return L100_emv.IDTech_emv.ctls_removeApplicationData(AID);
        }

        public RETURN_CODE emv_retrieveAIDList(ref byte[][] response)
        {
            return L100_emv.IDTech_emv.emv_retrieveAIDList(ref response);
        }

        public RETURN_CODE ctls_retrieveAIDList(ref byte[][] response)
        {
            return NEO2_ctls.IDTech_ctls.ctls_retrieveAIDList(ref response);
        }

        public RETURN_CODE emv_setApplicationData(byte[] name, byte[] tlv)
        {
            return L100_emv.IDTech_emv.emv_setApplicationData(name, tlv);
        }

        public RETURN_CODE ctls_setApplicationData(byte[] tlv)
        {
            return NEO2_ctls.IDTech_ctls.ctls_setApplicationData(tlv);
        }

        public RETURN_CODE emv_removeAllApplicationData()
        {
            return L100_emv.IDTech_emv.emv_removeAllApplicationData();
        }

        public RETURN_CODE emv_retrieveTerminalData(ref byte[] tlv)
        {
            return L100_emv.IDTech_emv.emv_retrieveTerminalData(ref tlv);
        }

        public RETURN_CODE emv_removeTerminalData()
        {
            return L100_emv.IDTech_emv.emv_removeTerminalData();
        }

        public RETURN_CODE emv_setTerminalData(byte[] tlv)
        {
            return L100_emv.IDTech_emv.emv_setTerminalData(tlv);
        }

        public RETURN_CODE emv_getTerminalMajorConfiguration(ref int configuration)
        {
            return L100_emv.IDTech_emv.emv_getTerminalMajorConfiguration(ref configuration);
        }

        public RETURN_CODE ctls_getAllConfigurationGroups(ref byte[][] response)
        {
            return NEO2_ctls.IDTech_ctls.ctls_getAllConfigurationGroups(ref response);
        }

        public RETURN_CODE ctls_setConfigurationGroup(byte[] tlv)
        {
            return NEO2_ctls.IDTech_ctls.ctls_setConfigurationGroup(tlv);
        }

        public RETURN_CODE ctls_setDefaultConfiguration()
        {
            return NEO2_ctls.IDTech_ctls.ctls_setDefaultConfiguration();
        }

        public RETURN_CODE emv_retrieveCAPK(byte[] capk, ref byte[] key)
        {
            return L100_emv.IDTech_emv.emv_retrieveCAPK(capk, ref key);
        }

        public RETURN_CODE emv_removeCAPK(byte[] capk)
        {
            return L100_emv.IDTech_emv.emv_removeCAPK(capk);
        }

        public RETURN_CODE emv_retrieveCAPKList(ref byte[] keys)
        {
            return L100_emv.IDTech_emv.emv_retrieveCAPKList(ref keys);
        }

        public RETURN_CODE ctls_retrieveCAPKRIDList(ref byte[] keys)
        {
            return L100_emv.IDTech_emv.ctls_retrieveCAPKRIDList(ref keys);
        }

        public RETURN_CODE emv_setCAPK(byte[] key)
        {
            return L100_emv.IDTech_emv.emv_setCAPK(key);
        }

        public RETURN_CODE emv_removeAllCAPK()
        {
            return L100_emv.IDTech_emv.emv_removeAllCAPK();
        }

        public RETURN_CODE emv_removeCRL(byte[] crlList)
        {
            return L100_emv.IDTech_emv.emv_removeCRL(crlList);
        }

        public RETURN_CODE emv_retrieveCRLList(ref byte[] list)
        {
            return L100_emv.IDTech_emv.emv_retrieveCRLList(ref list);
        }

        public RETURN_CODE emv_setCRL(byte[] list)
        {
            return L100_emv.IDTech_emv.emv_setCRL(list);
        }

        public RETURN_CODE emv_removeAllCRL()
        {
            return L100_emv.IDTech_emv.emv_removeAllCRL();
        }
    }
}
