/*
 * Protocol kinds, with implicit values 0 to 4 in declaration order.
 */
namespace IDTechSDK
{
    public enum DEVICE_PROTOCOL_Types
    {
        DEVICE_PROTOCOL_SSI,
        DEVICE_PROTOCOL_Type_Encrypted,
        PROTOCOL_V1,
        PROTOCOL_V4,
        PROTOCOL_V5,
    }
}
