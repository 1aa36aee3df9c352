namespace IDTechSDK
{
    public enum PIN_CONSTANTS
    {
        PIN_GETPININPUT,
        PIN_PINPAD_BEEP,
        PIN_PINPAD_BEEP_DUR_MAX,
        PIN_PINPAD_BEEP_DUR_MIN,
        PIN_PINPAD_BEEP_FREQ_MAX,
        PIN_PINPAD_BEEP_FREQ_MIN,
        PIN_SUB_COMMAND,
        PIN_TIMEOUT_MAX,
        PIN_TIMEOUT_MIN,
        SIGNATUE_SIZE,
    }
}
