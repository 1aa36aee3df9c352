/*
 * This is the type of IDTTransactionData.emv_ESC, and it declares no named members.
 */
namespace IDTechSDK
{
    public enum EXTENDED_STATUS_CODES
    {
    }
}
