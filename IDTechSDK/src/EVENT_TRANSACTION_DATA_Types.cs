/*
 * Event kinds stored in IDTTransactionData.Event; promptAnswered routes MSR_DATA and PIN_ENTRY to
 * callbacks.
 */
namespace IDTechSDK
{
    public enum EVENT_TRANSACTION_DATA_Types
    {
        EMV_FALLBACK_INDICATOR,
        EMV_TRANSACTION_STARTED,
        MSR_DATA,
        PIN_ENTRY,
    }
}
