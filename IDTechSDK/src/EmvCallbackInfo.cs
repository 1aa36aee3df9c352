/*
 * Holds an EMV callback type and a PIN mode as public fields.
 */
namespace IDTechSDK
{
    public class EmvCallbackInfo
    {
        public EMV_CALLBACK_TYPE callbackType;
        public EMV_PIN_MODE pin_pinMode;
    }
}
