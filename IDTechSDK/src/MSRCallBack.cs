/*
 * Callback signature that hands over card transaction data with the connection's address.
 */
namespace IDTechSDK
{
    public delegate void MSRCallBack(IDTTransactionData card, string ip);
}
