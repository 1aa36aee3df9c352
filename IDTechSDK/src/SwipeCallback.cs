/*
 * Callback type taking an IP string and the transaction data object.
 */
namespace IDTechSDK
{
    public delegate void SwipeCallback(string ip, IDTTransactionData transactionData);
}
