/*
 * Event kinds passed with each sendCallback; TransactionData card data can go to a pending swipe
 * or prompt callback instead.
 */
namespace IDTechSDK
{
    public enum DeviceState
    {
        BAD_KSN,
        CREDIT_DEBIT,
        CancelMsr,
        Card,
        DUKPT_ERROR,
        DUKPT_TIMEOUT,
        EMV_ATLEASE_ONE_CARD_NOT_ELIGIBLE,
        EMV_ERROR,
        EMV_RESPONSE,
        EMV_TIMEOUT_WARNING,
        MSR_MESSAGE,
        Message,
        PIN_TIMEOUT,
        SIGNATURE,
        TransactionData,
        TransactionFailed,
    }
}
