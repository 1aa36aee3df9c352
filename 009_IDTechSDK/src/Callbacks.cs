namespace IDTechSDK
{
    public static partial class Callbacks
    {
        public static readonly byte LCD_CMD = 0;
        public static readonly byte LCD_UPDATE_BUTTON_POSTION = 0;
        public static readonly byte LCD_REMOVE_ITEM = 0;
        public static readonly byte LCD_GET_BUTT_PRESS = 0;
        public static readonly byte LCD_STORE_INFO = 0;
        public static readonly byte LCD_LOAD_INFO = 0;
        public static readonly int DEFAULT_CMD_WAIT_TIME = 0;
    }
}
