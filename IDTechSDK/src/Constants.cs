/*
 * Holds the fixed values the library's commands are built from: buffer sizes, the command class
 * and command bytes for the LCD commands, packet framing lengths, EMV tag names, and hex-text
 * prefixes and delimiters. Every field is static readonly, so it is set once when the class is
 * first used and can be read from anywhere.
 */
namespace IDTechSDK
{
    public static partial class Constants
    {
        /// <summary>
        /// The receive and write buffer lengths share the same size, 1024.
        /// </summary>
        public static readonly int LEN_RECV_DATA = 1024;
        public static readonly int LEN_WRITEDATA = 1024;
        public static readonly byte iplcd_CLASS = 0xD2;
        public static readonly byte iplcd_COMMAND = 0x51;
        public static readonly byte lcd_COMMAND_0X52 = 0x52;
        public static readonly byte lcd_COMMAND_0X53 = 0x53;
        public static readonly byte lcd_COMMAND_0X54 = 0x54;
        public static readonly byte lcd_COMMAND_0X55 = 0x55;
        public static readonly int LENGTH_OF_PACKET_HEADER = 14;
        public static readonly int LENGTH_OF_AES = 16;
        public static readonly int SYMBOL_ESC = 0x1B;
        public static readonly int LCD_ESTABLISH = 0x16;
        public static readonly int LCD_HEADER_LENGTH = 2;
        /// <summary>
        /// NO_ERROR, SIZE_BYTE_NULL, START_WITH_INDEX_0 and BYTE_COPY_START_WITH_0 all hold zero
        /// under different names.
        /// </summary>
        public static readonly int NO_ERROR = 0;
        public static readonly int SIZE_BYTE_NULL = 0;
        public static readonly int TIMES_OF_0X100 = 0x100;
        public static readonly int START_WITH_INDEX_0 = 0;
        public static readonly int NUM_OF_SCREENS_1 = 1;
        public static readonly int BYTE_COPY_START_WITH_0 = 0;
        public static readonly int tagAIDList = 0xFFE4;
        public static readonly string dataIndicatorTag = "01";
        /// <summary>
        /// The set and retrieve application data values are both 5.
        /// </summary>
        public static readonly int cmdSetApplicationData = 5;
        public static readonly int cmdRetrieveApplicationData = 5;
        public static readonly int cmdContinueTransaction = 30;
        /// <summary>
        /// This is built once at type initialisation as 64 '0' characters followed by "00", which
        /// gives 66 characters in all.
        /// </summary>
        public static readonly string cmdPrefixRetrieveApplicationData = new string('0', 64) + "00";
        public static readonly string cmdPostfixRetrieveApplicationData = "00";
        /// <summary>
        /// EMV tag numbers are kept as hex text here, while tagAIDList is an integer.
        /// </summary>
        public static readonly string tagAmount = "9F02";
        public static readonly string tagOtherAmount = "9F03";
        public static readonly string tagTransactionType = "9C";
        public static readonly string emvMessageSelectGo = "020300454E02099503";
        public static readonly string emvStartCMS = "020300454E010A9403";
        public static readonly string packetStart = "02";
        public static readonly string packetStartCPR = "435052";
        public static readonly string packetStartCPRAmountEnter = "43505241";
        /// <summary>
        /// This one is a char, unlike the string prefixes around it.
        /// </summary>
        public static readonly char packetStartCPRPINNoEnter = '0';
        public static readonly int packetHeaderCPRExtraPINLen = 2;
        /// <summary>
        /// The CPR and MDM parameter delimiters are the same hex text.
        /// </summary>
        public static readonly string cprParamDelimiter = "1C";
        public static readonly string mdmParamDelimiter = "1C";
        public static readonly string forceOnline = "02";
        public static readonly string safoutParamHex00 = "00";
        public static readonly string safoutParamHex01 = "01";
        public static readonly string startPrefixSAFAuthenticateVP8800 = "024154";
    }
}
