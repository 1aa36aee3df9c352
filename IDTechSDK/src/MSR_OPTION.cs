namespace IDTechSDK
{
    /// <summary>The options of a card entry, one bit each, combined with |.</summary>
    public enum MSR_OPTION
    {
        MSR_ENCRYPTED_OUTPUT_ENABLED = 0x01,
        MSR_PAN_MOD10_CHECK_ENABLED = 0x02,
        MSR_REQUEST_ADR_DATA = 0x04,
        MSR_REQUEST_CARD_SEC_CODE = 0x08,
        MSR_REQUEST_EXP_DATA = 0x10,
        MSR_REQUEST_ZIP_DATA = 0x20,
    }
}
