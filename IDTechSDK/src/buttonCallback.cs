/*
 * Button-event callback: device type, screen and item IDs, names, long-press flag, IP.
 */
namespace IDTechSDK
{
    public delegate void buttonCallback(IDT_DEVICE_Types sender, ushort screenID, ushort itemID, string screenName, string objectName, bool isLongPress, string ip);
}
