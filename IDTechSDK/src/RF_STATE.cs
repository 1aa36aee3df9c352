/*
 * Declares an enum type that has no named members at all.
 */
namespace IDTechSDK
{
    public enum RF_STATE
    {
    }
}
