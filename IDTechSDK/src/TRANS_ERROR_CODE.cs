/*
 * Enum with one named member, which therefore has the value zero.
 */
namespace IDTechSDK
{
    public enum TRANS_ERROR_CODE
    {
        TRANS_ERROR_CODE_EXTENDED,
    }
}
