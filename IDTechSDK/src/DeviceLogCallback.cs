/*
 * A delegate that receives a log text together with an ip string.
 */
namespace IDTechSDK
{
    public delegate void DeviceLogCallback(string log, string ip);
}
