/*
 * Callback type that receives only an IP string and returns nothing.
 */
namespace IDTechSDK
{
    public delegate void TimeoutCallback(string ip);
}
