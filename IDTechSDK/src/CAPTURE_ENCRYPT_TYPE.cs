/*
 * Explicit values 0 to 2; the enhanced MSR parser picks ENHANCED when raw[6] is nonzero, else
 * PLAINTEXT.
 */
namespace IDTechSDK
{
    public enum CAPTURE_ENCRYPT_TYPE
    {
        PLAINTEXT = 0,
        NORMAL = 1,
        ENHANCED = 2,
    }
}
