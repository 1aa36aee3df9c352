using System;
using IDTechSDK;

namespace L100_device
{
    internal partial class IDTech_device
    {
        static byte[] firmwareFile;
        static byte[][] send;
        static byte[] send12, send13, send15;
        static void updateFirmwareIDGResume() { }

        /// <summary>
        /// Starts the update with an IDG text firmware file; progress and result go to
        /// IDT_Device.sendFirmwareUpdateCallback.
        /// </summary>
        internal static RETURN_CODE device_updateFirmware(byte[] firmware)
        {
            firmwareFile = firmware;
            updateFirmwareIDG();
            return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
        }
    }
}
