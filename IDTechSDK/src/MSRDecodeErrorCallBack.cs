/*
 * Callback signature carrying only the connection's address string, nothing about the failure.
 */
namespace IDTechSDK
{
    public delegate void MSRDecodeErrorCallBack(string ip);
}
