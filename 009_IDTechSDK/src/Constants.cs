namespace IDTechSDK
{
    public static partial class Constants
    {
        public static readonly int LEN_RECV_DATA = 0;
        public static readonly int LEN_WRITEDATA = 0;
        public static readonly byte iplcd_CLASS = 0;
        public static readonly byte iplcd_COMMAND = 0;
        public static readonly byte lcd_COMMAND_0X52 = 0;
        public static readonly byte lcd_COMMAND_0X53 = 0;
        public static readonly byte lcd_COMMAND_0X54 = 0;
        public static readonly byte lcd_COMMAND_0X55 = 0;
        public static readonly int LENGTH_OF_PACKET_HEADER = 0;
        public static readonly int LENGTH_OF_AES = 0;
        public static readonly int SYMBOL_ESC = 0;
        public static readonly int LCD_ESTABLISH = 0;
        public static readonly int LCD_HEADER_LENGTH = 0;
        public static readonly int NO_ERROR = 0;
        public static readonly int SIZE_BYTE_NULL = 0;
        public static readonly int TIMES_OF_0X100 = 0;
        public static readonly int START_WITH_INDEX_0 = 0;
        public static readonly int NUM_OF_SCREENS_1 = 0;
        public static readonly int LENGTH_OF_1_SCREEN = 0;
        public static readonly int BYTE_COPY_START_WITH_0 = 0;
        public static readonly int tagAIDList = 0;
        public static readonly string dataIndicatorTag = "";
        public static readonly int cmdSetApplicationData = 0;
        public static readonly int cmdRetrieveApplicationData = 0;
        public static readonly int cmdContinueTransaction = 0;
        public static readonly string cmdPrefixRetrieveApplicationData = "";
        public static readonly string cmdPostfixRetrieveApplicationData = "";
        public static readonly string tagAmount = "";
        public static readonly string tagOtherAmount = "";
        public static readonly string tagTransactionType = "";
        public static readonly string emvMessageSelectGo = "";
        public static readonly string emvStartCMS = "";
        public static readonly string packetStart = "";
        public static readonly string packetStartCPR = "";
        public static readonly string packetStartCPRAmountEnter = "";
        public static readonly char packetStartCPRPINNoEnter = ' ';
        public static readonly int packetHeaderCPRExtraPINLen = 0;
        public static readonly string cprParamDelimiter = "";
        public static readonly string mdmParamDelimiter = "";
        public static readonly string forceOnline = "";
        public static readonly string safoutParamHex00 = "";
        public static readonly string safoutParamHex01 = "";
        public static readonly string startPrefixSAFAuthenticateVP8800 = "";
    }
}
