namespace IDTechSDK
{
    public static partial class CMD_Result
    {
        public static readonly byte ACK = 0;
        public static readonly byte NAK = 0;
    }
}
