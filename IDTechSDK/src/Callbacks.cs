/*
 * LCD_CMD 0xD1 with sub-codes 0x01 to 0x05, plus a wait default of 3000; all are static readonly
 * rather than const, so switch labels cannot use them.
 */
namespace IDTechSDK
{
    public static partial class Callbacks
    {
        public static readonly byte LCD_CMD = 0xD1;
        public static readonly byte LCD_UPDATE_BUTTON_POSTION = 0x01;
        public static readonly byte LCD_REMOVE_ITEM = 0x02;
        public static readonly byte LCD_GET_BUTT_PRESS = 0x03;
        public static readonly byte LCD_STORE_INFO = 0x04;
        public static readonly byte LCD_LOAD_INFO = 0x05;
        public static readonly int DEFAULT_CMD_WAIT_TIME = 3000;
    }
}
