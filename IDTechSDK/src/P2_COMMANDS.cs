/*
 * Two command names without initialisers, so LCD_OBJECT_ADD is 0 and LCD_OBJECT_UPDATE is 1.
 */
namespace IDTechSDK
{
    public enum P2_COMMANDS
    {
        LCD_OBJECT_ADD,
        LCD_OBJECT_UPDATE,
    }
}
