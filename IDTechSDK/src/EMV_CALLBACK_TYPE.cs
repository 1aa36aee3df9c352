/*
 * Kinds of EMV callback; only one, the PIN pad, is defined.
 */
namespace IDTechSDK
{
    public enum EMV_CALLBACK_TYPE
    {
        EMV_CALLBACK_TYPE_PINPAD,
    }
}
