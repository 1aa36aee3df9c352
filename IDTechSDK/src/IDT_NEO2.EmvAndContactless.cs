/*
 * Passes the NEO 2's transaction and contactless calls, arguments as given, to three static
 * command objects: EMV activation to IDTech_emv, device activation to IDTech_device, and
 * contactless transactions, application data and configuration groups to IDTech_ctls, returning
 * their codes.
 */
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

        /// <summary>
        /// Differs from emv_activateTransaction by taking an options array in place of forceOnline
        /// and going to the device class.
        /// </summary>
        public RETURN_CODE device_activateTransaction(int timeout, byte[] tags, byte[] options, bool isFastEMV = false)
        {
            return NEO2_device.IDTech_device.device_activateTransaction(timeout, tags, options, isFastEMV);
        }

        /// <summary>
        /// No range check happens here, so an unusable amount, exponent or type only shows in the
        /// returned code.
        /// </summary>
        public RETURN_CODE ctls_startTransaction(double amount, double amtOther, int exponent, int type, int timeout, byte[] tags, bool forceOnline, bool isFastEMV = false)
        {
            return NEO2_ctls.IDTech_ctls.ctls_startTransaction(amount, amtOther, exponent, type, timeout, tags, forceOnline, isFastEMV);
        }

        public RETURN_CODE ctls_retrieveApplicationData(byte[] AID, ref byte[] tlv)
        {
            return NEO2_ctls.IDTech_ctls.ctls_retrieveApplicationData(AID, ref tlv);
        }

        /// <summary>
        /// response holds only what IDTech_ctls leaves in it; this method neither clears nor checks
        /// it.
        /// </summary>
        public RETURN_CODE ctls_retrieveAIDList(ref byte[][] response)
        {
            return NEO2_ctls.IDTech_ctls.ctls_retrieveAIDList(ref response);
        }

        public RETURN_CODE ctls_setApplicationData(byte[] tlv)
        {
            return NEO2_ctls.IDTech_ctls.ctls_setApplicationData(tlv);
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
    }
}
