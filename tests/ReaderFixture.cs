using System;
using System.Net;
using IDTechSDK;

namespace Tests
{
    /// <summary>
    /// The reader stand-in on a loopback address of its own, connected over IP as a NEO II; every
    /// connection is closed after.
    /// </summary>
    public sealed class ReaderFixture : IDisposable
    {
        public readonly string Address;
        private readonly Reader.Device reader;

        public ReaderFixture()
        {
            Address = RandomAddress();
            reader = new Reader.Device(IPAddress.Parse(Address));
            reader.Start();
            IDT_Device.SharedController.ip_connectToSocket(Address, false, 1, IDT_DEVICE_Types.IDT_DEVICE_NEO_II, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI);
        }

        public static string RandomAddress()
        {
            Random random = new Random();
            return "127." + random.Next(1, 255) + "." + random.Next(1, 255) + "." + random.Next(2, 255);
        }

        public void Dispose()
        {
            Profile.closeAllDevices();
            reader.Stop();
        }
    }
}
