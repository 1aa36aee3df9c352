/*
 * Callback signature carrying only the address string, with no other detail for handlers.
 */
namespace IDTechSDK
{
    public delegate void MSRTimeoutCallBack(string ip);
}
