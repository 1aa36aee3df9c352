/*
 * One member, CONTACT_L2, which is 0 and so the default value.
 */
namespace IDTechSDK
{
    public enum CAPTURE_CARD_TYPE
    {
        CONTACT_L2,
    }
}
