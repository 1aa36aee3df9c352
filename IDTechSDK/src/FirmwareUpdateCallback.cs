/*
 * updateFirmware calls this at each stage with optional data, the stage's code and the ip.
 */
namespace IDTechSDK
{
    public delegate void FirmwareUpdateCallback(byte[] data, RETURN_CODE transactionResultCode, string ip);
}
