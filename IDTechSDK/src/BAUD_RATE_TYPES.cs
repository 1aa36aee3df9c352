/*
 * Values run 0 to 5 in the listed order, so BR_115200 is 0 and BR_9600 is 5.
 */
namespace IDTechSDK
{
    public enum BAUD_RATE_TYPES
    {
        BR_115200,
        BR_19200,
        BR_2400,
        BR_38400,
        BR_4800,
        BR_9600,
    }
}
