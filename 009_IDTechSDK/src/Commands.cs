namespace IDTechSDK
{
    public static partial class Commands
    {
        public enum grsiP2 { request }
        public enum grsiP2CODE { _1A_Set_Backlight = 0x1A, _78_Query_Screen_Properties_by_ScreenID = 0x78, _79_Query_Objects_by_ObjectID = 0x79 }
        public enum grsiP2respCODE { _16_Send_Time_Base_Data_Response = 0x16 }
    }
}
