namespace IDTechSDK
{
    public static partial class Commands
    {
        public enum grsiP2 { request }
        public enum grsiP2CODE { _1A_Set_Backlight = 0x1A, _78_Query_Screen_Properties_by_ScreenID = 0x78, _79_Query_Objects_by_ObjectID = 0x79 }
        public enum grsiP2respCODE { _16_Send_Time_Base_Data_Response = 0x16 }

        // The core's own command codes, for work that no device-command class covers.
        // The connection: a raw payload sent as given, and data the reader sends unasked.
        internal const byte RAW_DATA = 0xC5;
        internal const byte DEVICE_EVENT = 0xC6;

        // IDT_NEO2: commands 0xB0 to 0xBF.
        internal const byte NEO2_LED = 0xB0;
        internal const byte NEO2_SELF_CHECK = 0xB1;
        internal const byte NEO2_FILE = 0xB2;
        internal const byte NEO2_LOG = 0xB3;
        internal const byte NEO2_MSR_TRACK = 0xB4;
        internal const byte NEO2_TRANSARMOR = 0xB5;
        internal const byte NEO2_MERCHANT = 0xB6;
        internal const byte NEO2_PASS_THROUGH = 0xB7;
        internal const byte NEO2_POWER = 0xB8;
        internal const byte NEO2_NFC = 0xB9;
        internal const byte NEO2_VERSION = 0xBA;
        // EMV configuration, contact and contactless: the same sub-command does the same job in
        // both. Its high digit is the table (1 AIDs, 2 terminal data, 3 CAPKs, 4 CRL, 5 major
        // configuration, 6 configuration groups, 7 kernel), its low one the job (1 retrieve,
        // 2 remove, 3 list, 4 save, 5 remove all, 6 restore the reader's defaults; for the
        // kernel 1 version, 2 kernel check value, 3 configuration check value).
        internal const byte NEO2_EMV_CONFIG = 0xBB;
        internal const byte NEO2_CTLS_CONFIG = 0xBC;
        internal const byte NEO2_CARD_ENTRY = 0xBD;
        internal const byte NEO2_ICC = 0xBE;
        internal const byte NEO2_MODE = 0xBF;

        // IDT_Device and IDT_L100: commands 0xC0 to 0xC4 and 0xC7 to 0xCF.
        internal const byte DEVICE_INFO = 0xC0;
        internal const byte DEVICE_CONTROL = 0xC1;
        internal const byte DEVICE_CLOCK = 0xC2;
        internal const byte DEVICE_CARD_ENTRY = 0xC3;
        internal const byte DEVICE_TRANSACTION = 0xC4;
        internal const byte FIRMWARE_UPDATE = 0xC7;
    }
}
