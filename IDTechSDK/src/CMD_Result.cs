/*
 * ACK 0x06 and NAK 0x15 are static readonly rather than const, so switch case labels cannot use
 * them.
 */
namespace IDTechSDK
{
    public static partial class CMD_Result
    {
        public static readonly byte ACK = 0x06;
        public static readonly byte NAK = 0x15;
    }
}
