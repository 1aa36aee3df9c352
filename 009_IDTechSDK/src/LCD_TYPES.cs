namespace IDTechSDK
{
    public enum LCD_TYPES
    {
        LCD_TYPE_BUTTON = 21,
        LCD_TYPE_LED_BUTTON,
        LCD_TYPE_SELECT_FROM_LIST,
        LCD_TYPE_TENKEY,
    }
}
