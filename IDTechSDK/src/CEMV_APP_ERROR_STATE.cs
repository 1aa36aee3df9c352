/*
 * No named members, so a variable of this type defaults to 0, which has no name.
 */
namespace IDTechSDK
{
    public enum CEMV_APP_ERROR_STATE
    {
    }
}
