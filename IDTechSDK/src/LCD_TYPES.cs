namespace IDTechSDK
{
    /// <summary>
    /// The object types lcd_addItem sends more than names for: a button is the generic button
    /// (object type 2); the other kinds have no object type of the lcd_add* methods and take codes
    /// after the listed ones (0 to 20).
    /// </summary>
    public enum LCD_TYPES
    {
        LCD_TYPE_BUTTON = 2,
        LCD_TYPE_LED_BUTTON = 21,
        LCD_TYPE_SELECT_FROM_LIST,
        LCD_TYPE_TENKEY,
    }
}
