namespace IDTechSDK
{
    public static partial class IDTECH
    {
        public static readonly int STATUS = 0;
        public static readonly int CODE = 0;
    }
}
