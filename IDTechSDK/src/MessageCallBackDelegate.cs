/*
 * One callback shape carrying state, raw bytes, card data, an untyped object, result code and
 * address.
 */
namespace IDTechSDK
{
    public delegate void MessageCallBackDelegate(DeviceState state, byte[] data, IDTTransactionData cardData, object emvCallback, RETURN_CODE transactionResultCode, string ip);
}
