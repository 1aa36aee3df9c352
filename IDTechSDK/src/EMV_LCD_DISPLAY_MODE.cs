/*
 * Display modes for EMV LCD prompts, valued 0 to 3 in order.
 */
namespace IDTechSDK
{
    public enum EMV_LCD_DISPLAY_MODE
    {
        DISPLAY_ONLY,
        ENTER_AMOUNT,
        ERROR,
        MESSAGE_SELECTION,
    }
}
