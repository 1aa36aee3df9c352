/*
 * One member, MAGSTRIPE, which is 0 and so the default value.
 */
namespace IDTechSDK
{
    public enum CTLS_APPLICATION
    {
        MAGSTRIPE,
    }
}
