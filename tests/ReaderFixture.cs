using System;
using System.Net;
using IDTechSDK;
using Xunit;

// The library keeps one current device and one set of callbacks for the process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The reader stand-in on a loopback address of its own; every connection is closed after.</summary>
    public sealed class ReaderFixture : IDisposable
    {
        public readonly string Address;
        private readonly Reader.Device reader;

        public ReaderFixture()
        {
            Address = RandomAddress();
            reader = new Reader.Device(IPAddress.Parse(Address));
            reader.Start();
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
