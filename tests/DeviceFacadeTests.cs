using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using IDTechSDK;
using Xunit;

namespace Tests
{
    /// <summary>The reader stand-in on its own loopback address, the NEO II connected to it over IP.</summary>
    public sealed class FacadeReader : IDisposable
    {
        public readonly string Address;
        private readonly Reader.Device reader;

        public FacadeReader(string address)
        {
            Address = address;
            reader = new Reader.Device(IPAddress.Parse(address));
            reader.Start();
            Assert.True(IDT_Device.SharedController.ip_connectToSocket(address, false, 1, IDT_DEVICE_Types.NEO2, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI));
            IDT_Device.setDeviceType(IDT_DEVICE_Types.NEO2, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI, address);
        }

        public void Dispose()
        {
            IDT_Device.ip_closeSocket(Address, IDT_DEVICE_Types.NEO2, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI);
            reader.Stop();
        }
    }

    [Collection("reader")]
    public class DeviceFacadeTests
    {
        [Fact]
        public void DeviceInformationComesFromTheReaderAndARefusalIsAnError()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                IDT_Device device = IDT_Device.SharedController;
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, device.device_pingDevice());
                string version = "";
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, device.device_getFirmwareVersion(ref version, ""));
                Assert.StartsWith("NEO", version);
                string voltage = "";
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, device.device_getBatteryVoltage(ref voltage));
                Assert.Equal("412", voltage);
                byte[] risk = null;
                // Risk parameter group 2 is answered with 2 as the first byte; group 9, below, is
                // refused and the refusal reaches the caller as an error.
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, device.device_getDrlReaderRiskPara(2, ref risk));
                Assert.Equal(2, risk[0]);
                Assert.NotEqual(RETURN_CODE.DEVICE_SUCCESS, device.device_getDrlReaderRiskPara(9, ref risk));
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, device.checkSDKStatus(""));
            }
        }

        [Fact]
        public void RawDataCommandIsWrappedAsTheFlagsSay()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                byte[] response = new byte[0];
                // These flags are static and apply to the next command sent. calcNextNGA is
                // cleared again before the second call, so later tests do not inherit it.
                IDTechComm.calcNextITP = false;
                IDTechComm.calcNextNGA = true;
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, IDT_Device.SharedController.device_sendDataCommand_ext("78 46 02", true, ref response, 3000, false, ""));
                Assert.Equal("02010006060603", Common.getHexStringFromBytes(response).ToUpper().Replace(" ", ""));
                IDTechComm.calcNextNGA = false;
                response = new byte[0];
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, IDT_Device.SharedController.device_sendDataCommand("784602", true, ref response));
                Assert.Equal("02060307", Common.getHexStringFromBytes(response).ToUpper().Replace(" ", ""));
            }
        }

        [Fact]
        public void FirmwareUpdateReportsEachStageThroughTheCallback()
        {
            using (FacadeReader r = new FacadeReader(ReaderFixture.RandomAddress()))
            {
                string file = Path.GetTempFileName();
                File.WriteAllBytes(file, new byte[2500]);
                List<RETURN_CODE> codes = new List<RETURN_CODE>();
                byte[] last = null;
                ManualResetEvent done = new ManualResetEvent(false);
                // Messages with DEVICE_ERROR_DEVICE_MSG_STATUS keep their data. Timeout,
                // payload-size and busy reports are treated as progress. Any other code is taken
                // as the end of the update and releases the wait.
                FirmwareUpdateCallback callback = (data, rc, ip) =>
                {
                    codes.Add(rc);
                    if (rc == RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS)
                        last = data;
                    else if (rc != RETURN_CODE.DEVICE_TIMEOUT && rc != RETURN_CODE.DEVICE_SET_MAX_PAYLOAD_FAIL && rc != RETURN_CODE.DEVICE_BUSY)
                        done.Set();
                };
                // Mode 2 is refused at once as invalid input, and only mode 0 starts an update.
                Assert.Equal(RETURN_CODE.RETURN_CODE_INVALID_INPUT, IDT_Device.SharedController.device_updateFirmwareIP(file, 2, callback, r.Address));
                // The call returns success and the stages then arrive through the callback, which
                // is why the test waits up to 20 s on done.
                Assert.Equal(RETURN_CODE.DEVICE_SUCCESS, IDT_Device.SharedController.device_updateFirmwareIP(file, 0, callback, r.Address));
                Assert.True(done.WaitOne(20000));
                File.Delete(file);
                // All seven reports, in order. The three status messages come between the
                // payload-size report and busy, and success is last.
                Assert.Equal(new[] { RETURN_CODE.DEVICE_TIMEOUT, RETURN_CODE.DEVICE_SET_MAX_PAYLOAD_FAIL, RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS,
                    RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS, RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS, RETURN_CODE.DEVICE_BUSY, RETURN_CODE.DEVICE_SUCCESS }, codes.ToArray());
                // The data of the last status message, the third one.
                Assert.Equal(new byte[] { 0, 3, 0, 3 }, last);
            }
        }
    }
}
