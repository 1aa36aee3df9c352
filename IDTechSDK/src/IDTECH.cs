/*
 * Named integers, STATUS as 1 and CODE as 2, set once as static readonly fields.
 */
namespace IDTechSDK
{
    public static partial class IDTECH
    {
        public static readonly int STATUS = 1;
        public static readonly int CODE = 2;
    }
}
