/*
 * Callback signature for a long press: sender, screen ID, area byte and address.
 */
namespace IDTechSDK
{
    public delegate void LongPressCallbackDelegate(IDT_DEVICE_Types sender, ushort screenID, byte area, string ip);
}
