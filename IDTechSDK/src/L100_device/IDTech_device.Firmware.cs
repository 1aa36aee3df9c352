using System;
using IDTechSDK;

namespace L100_device
{
    internal partial class IDTech_device
    {
        static byte[] firmwareFile;
        static byte[][] send;
        static byte[] send12, send13, send15;

        /// <summary>
        /// Sends the records that updateFirmwareIDG read from the file: the start records, every
        /// data block, then the closing record. Each block is reported as "block x of y" and the
        /// end as success or the failing code, through sendFirmwareUpdateCallback.
        /// </summary>
        static void updateFirmwareIDGResume()
        {
            IDTechComm comm = IDTechComm.currentComm();
            string ip = IDT_Device._ip;
            if (comm == null)
            {
                IDT_Device.sendFirmwareUpdateCallback(IDT_Device._deviceType, null, RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR, ip);
                return;
            }
            byte[] reply = null;
            RETURN_CODE rt = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
            if (send13 != null)
                rt = comm.executeCommand(send13, ref reply, true);
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS && send12 != null)
                rt = comm.executeCommand(send12, ref reply, true);
            for (int i = 0; i < send.Length && rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS; i++)
            {
                rt = comm.executeCommand(send[i], ref reply, true);
                byte[] progress = { (byte)((i + 1) >> 8), (byte)(i + 1), (byte)(send.Length >> 8), (byte)send.Length };
                IDT_Device.sendFirmwareUpdateCallback(IDT_Device._deviceType, progress, RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS, ip);
            }
            if (rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS && send15 != null)
                rt = comm.executeCommand(send15, ref reply, true);
            comm.firmwareUpdate = false;
            IDT_Device.sendFirmwareUpdateCallback(IDT_Device._deviceType, null, rt == RETURN_CODE.RETURN_CODE_DO_SUCCESS ? RETURN_CODE.DEVICE_SUCCESS : rt, ip);
        }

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
