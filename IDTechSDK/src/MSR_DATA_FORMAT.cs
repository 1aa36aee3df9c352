/*
 * Two format values without initialisers, so they take 0 and 1 in order.
 */
namespace IDTechSDK
{
    public enum MSR_DATA_FORMAT
    {
        MSR_DATA_FORMAT_ENCRYPTED,
        MSR_DATA_FORMAT_ENCRYPTED_PAN_AND_END_SENT,
    }
}
