/*
 * Command codes mixed with MIN/MAX bound pairs; both MAX bounds equal 10000, so Enum.ToString of
 * 10000 cannot tell which name is meant.
 */
namespace IDTechSDK
{
    public enum PIN_CONSTANTS
    {
        PIN_GETPININPUT = 0x0303,
        PIN_PINPAD_BEEP = 0x38,
        PIN_PINPAD_BEEP_DUR_MAX = 10000,
        PIN_PINPAD_BEEP_DUR_MIN = 10,
        PIN_PINPAD_BEEP_FREQ_MAX = 10000,
        PIN_PINPAD_BEEP_FREQ_MIN = 100,
        PIN_SUB_COMMAND = 0x01,
        PIN_TIMEOUT_MAX = 255,
        PIN_TIMEOUT_MIN = 1,
        SIGNATUE_SIZE = 16,
    }
}
