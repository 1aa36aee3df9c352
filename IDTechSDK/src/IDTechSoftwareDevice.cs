/*
 * Holds one shared EmvCallbackInfo, created when the class first initialises.
 */
namespace IDTechSDK
{
    public static partial class IDTechSoftwareDevice
    {
        public static EmvCallbackInfo emvCallbackInfo = new EmvCallbackInfo();
    }
}
