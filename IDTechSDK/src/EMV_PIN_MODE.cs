/*
 * PIN entry modes held in EmvCallbackInfo.pin_pinMode, valued 0 to 5.
 */
namespace IDTechSDK
{
    public enum EMV_PIN_MODE
    {
        EMV_PIN_MODE_OFFLINE_PIN,
        NOT_SUPPORTED,
        NO_PIN_ENTERED,
        PIN_ENTERED_MKSKPIN,
        PIN_ENTERED_OFFLINE,
        PIN_ENTERED_ONLINE_DUKPT,
    }
}
