/*
 * Exercises IDT_NEO2 set and get pairs against a reader opened per test. The calls cover screens,
 * masking, self-check time, TransArmor ID, merchant records, files and directories, the device
 * log, MSR tracks, NFC, the pass-through flags, argument checks made before sending, and the
 * Wake-on-LAN packet. xUnit creates a new instance for each test, so the field initializer opens a
 * FacadeReader on a fresh loopback address per test, and Dispose closes it. Results come back
 * through ref arguments or callbacks and are compared with what was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using IDTechSDK;
using Xunit;

namespace Tests
{
    [Collection("reader")]
    public class Neo2FacadeTests : IDisposable
    {
        private readonly FacadeReader reader = new FacadeReader(ReaderFixture.RandomAddress());
        private readonly IDT_NEO2 neo2 = IDT_NEO2.SharedController;

        public void Dispose()
        {
            reader.Dispose();
        }

        [Fact]
        public void LcdScreenIsCreatedShownAndListed()
        {
            ushort id = 0;
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_createScreen("Main", ref id, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_showScreen("Main", ""));
            byte count = 0;
            Dictionary<ushort, string> screens = new Dictionary<ushort, string>();
            // The dictionary maps screen id to name; only the presence of Main is checked, since
            // the reader assigns the ids.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.lcd_getAllScreens(ref count, ref screens, ""));
            Assert.Contains("Main", screens.Values);
        }

        [Fact]
        public void MaskingSetIsReadBack()
        {
            // Four byte values and a flag are set; get returns them in the same order through ref
            // arguments.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.config_setMasking(6, 4, 0x2A, 0x0C, true, ""));
            byte pre = 0, post = 0, ascii = 0, hex = 0;
            bool exp = false;
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.config_getMasking(ref pre, ref post, ref ascii, ref hex, ref exp, ""));
            Assert.Equal(new byte[] { 6, 4, 0x2A, 0x0C }, new[] { pre, post, ascii, hex });
            Assert.True(exp);
        }

        [Fact]
        public void DeviceSettingsSetAreReadBack()
        {
            byte hour = 0, minute = 0;
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_setSelfCheckTime(23, 59, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_getSelfCheckTime(ref hour, ref minute, ""));
            Assert.Equal(new byte[] { 23, 59 }, new[] { hour, minute });

            string tid = null;
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_setTransArmorID("12345678"));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_getTransArmorID(ref tid));
            Assert.Equal("12345678", tid);

            byte[] record = null;
            // Slot 2 is empty at first, so get fails until a record is set.
            Assert.NotEqual(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_getMerchantRecord(2, ref record));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_setMerchantRecord(2, true, "pass.example", null));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_getMerchantRecord(2, ref record));
            // The stored record is a leading 1 matching the true flag, the ASCII text, and a
            // closing 0; for "pass.example" that is 1 + 12 + 1 = 14 bytes.
            Assert.Equal(new byte[] { 1 }.Concat(System.Text.Encoding.ASCII.GetBytes("pass.example")).Concat(new byte[] { 0 }), record);

            string version = null;
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_getBootloaderVersion(ref version, ""));
            Assert.NotEmpty(version);
        }

        [Fact]
        public void FilesAreTransferredListedAndDeleted()
        {
            // 5000 bytes, a size that is read back from the listing below.
            byte[] data = Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray();
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_transferFile("img/a.bin", data, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_transferFile("img/sub/b.bin", new byte[1], ""));
            string listing = null;
            // Listing img without recursion but with sizes gives only a.bin and its size,
            // separated by a tab; the file in sub is left out.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_listDirectory("img", false, true, ref listing, ""));
            Assert.Equal("a.bin\t5000", listing);
            // A null directory with recursion and no sizes lists full paths from the root, joined
            // by CRLF.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_listDirectory(null, true, false, ref listing, ""));
            Assert.Equal("img/a.bin\r\nimg/sub/b.bin", listing);

            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_deleteFile("img/a.bin", ""));
            // A second delete of the same file fails.
            Assert.NotEqual(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_deleteFile("img/a.bin", ""));
            // Deleting img succeeds even though sub/b.bin is still inside it; the later listing of
            // img then fails.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_deleteDirectory("img", ""));
            Assert.NotEqual(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_listDirectory("img", true, false, ref listing, ""));
        }

        [Fact]
        public void LogRecordsWhatTheReaderDidUntilCleared()
        {
            string log = null;
            // The log records only after it is enabled; the LED command is the action expected in
            // it.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_logEnable(true, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_onYellowLED());
            // device_logRead hands the text to the callback, and the lambda keeps the last text
            // given.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_logRead((text, ip) => log = text, ""));
            Assert.Contains("yellow LED on", log);
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_logClear(""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_logRead((text, ip) => log = text, ""));
            // After clearing, the log reads back as an empty string, not null.
            Assert.Equal("", log);
        }

        [Fact]
        public void MsrTracksSetAreReadBack()
        {
            int tracks = 0;
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.msr_setMSRTrack(3, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.msr_getMSRTrack(ref tracks, ""));
            Assert.Equal(3, tracks);
        }

        [Fact]
        public void NfcCommandReturnsTheCardsAnswer()
        {
            byte[] output = null;
            // The reply ends in the two status bytes 90 00, and only those last two bytes are
            // checked.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.ctls_nfcCommand(new byte[] { 0xFF, 0x30 }, ref output, ""));
            Assert.Equal(new byte[] { 0x90, 0x00 }, output.Skip(output.Length - 2));
        }

        [Fact]
        public void PassThroughStateFollowsTheReader()
        {
            // Enabling L100 pass-through on the reader also sets the static
            // IDT_NEO2.L100PassThrough flag, which decides whether the form's tree shows the L100
            // labels.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_enableL100PassThrough(true));
            Assert.True(IDT_NEO2.L100PassThrough);
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_enableL100PassThrough(false));
            Assert.False(IDT_NEO2.L100PassThrough);
            // General pass-through is kept on the current comm object instead of the static flag.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_enablePassThrough(true));
            Assert.True(IDTechComm.currentComm("").enablePassthrough);
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_enablePassThrough(false));
        }

        [Fact]
        public void InputOutsideWhatTheReaderTakesIsRefusedBeforeSending()
        {
            byte[] none = null;
            // Hour must be 0..23 and minute 0..59; 24:00 and 0:60 each lie just outside one of
            // those ranges.
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.device_setSelfCheckTime(24, 0, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.device_setSelfCheckTime(0, 60, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.msr_setMSRTrack(8, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.device_setMerchantRecord(7, true, "id", null));
            // Slot 7 is out of range, while slot 1 with empty text is in range but invalid. Length
            // errors are a separate code: a seven-character TransArmor ID, against the eight
            // accepted above, and a two-byte LED argument.
            Assert.Equal(RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS, neo2.device_setMerchantRecord(1, true, "", null));
            Assert.Equal(RETURN_CODE.RETURN_CODE_LENGTH_INVALID, neo2.device_setTransArmorID("1234567"));
            Assert.Equal(RETURN_CODE.RETURN_CODE_LENGTH_INVALID, neo2.device_enaBlueLED(new byte[2]));
            // An empty or null name gives the file-name error before any transfer.
            Assert.Equal(RETURN_CODE.IDG_INVALID_FILENAME, neo2.device_transferFile("", new byte[1], ""));
            Assert.Equal(RETURN_CODE.IDG_INVALID_FILENAME, neo2.device_deleteFile("", ""));
            Assert.Equal(RETURN_CODE.IDG_INVALID_FILENAME, neo2.device_deleteDirectory(null, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS, neo2.ctls_nfcCommand(new byte[0], ref none, ""));
            // A MAC written without separators and only ten hex digits long is refused on length;
            // an empty one is refused as an invalid parameter.
            Assert.Equal(RETURN_CODE.RETURN_CODE_LENGTH_INVALID, IDT_NEO2.device_wakeDevice("7820790010", ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS, IDT_NEO2.device_wakeDevice("", ""));
        }

        [Fact]
        public void WakeSendsTheMagicPacketToTheAddressGiven()
        {
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 9)))
            {
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_NEO2.device_wakeDevice("78:20:79:00:10:28", "127.0.0.1"));
                IPEndPoint from = null;
                byte[] packet = listener.Receive(ref from);
                byte[] mac = { 0x78, 0x20, 0x79, 0x00, 0x10, 0x28 };
                // Wake-on-LAN frame: six 0xFF bytes, then the six MAC bytes repeated 16 times, 102
                // bytes in all.
                Assert.Equal(Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(m => m)), packet);
            }
        }
    }
}
