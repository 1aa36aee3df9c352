/*
 * Connection kinds with aliases: serial equals COM port, IP equals Ethernet, and HID equals USB.
 */
namespace IDTechSDK
{
    public enum DEVICE_INTERFACE_Types
    {
        DEVICE_CONNTYPE_COMPORT = 3,
        DEVICE_INTERFACE_IP = 6,
        DEVICE_INTERFACE_SERIAL = 3,
        Ethernet = 6,
        HID = 2,
        INTERFACE_TYPE_USB = 2,
    }
}
