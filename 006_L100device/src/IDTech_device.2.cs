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
    }
}
