/*
 * Callback type for ten-key entry: device, screen ID and name, entered data, IP.
 */
namespace IDTechSDK
{
    public delegate void tenKeyCallback(IDT_DEVICE_Types sender, ushort screenID, string screenName, string data, string ip);
}
