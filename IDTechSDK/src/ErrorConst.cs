/*
 * Error byte constants, each set once as a static readonly field.
 */
namespace IDTechSDK
{
    public static partial class ErrorConst
    {
        public static readonly byte COMM_ERROR = 0x15;
    }
}
