using System;
using System.Linq;
using IDTechSDK;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The NEO II's contact and contactless EMV configuration through the IDT_NEO2 members the
    /// form's handlers call, against the reader stand-in.
    /// </summary>
    [Collection("reader")]
    public class EmvConfigurationTests : IDisposable
    {
        const RETURN_CODE OK = RETURN_CODE.RETURN_CODE_DO_SUCCESS;
        static readonly byte[] aid = Common.getByteArray("A0000000999901");
        static readonly byte[] key = Common.getByteArray("A000009999E10101" + new string('4', 40) + "00000003" + "0004" + "C0FFEE01");

        private readonly FacadeReader reader = new FacadeReader(ReaderFixture.RandomAddress());
        private readonly IDT_NEO2 neo2 = IDT_NEO2.SharedController;

        public void Dispose()
        {
            reader.Dispose();
        }

        [Fact]
        public void ApplicationsAreSavedListedRetrievedAndRemoved()
        {
            // The application TLV: 9F06 holds the same 7-byte AID, and 9F1B holds 0x1388 (5000).
            byte[] tlv = Common.getByteArray("9F0607A00000009999019F1B0400001388");
            byte[][] list = null;
            byte[] found = null;
            Assert.Equal(OK, neo2.emv_setApplicationData(aid, tlv));
            Assert.Equal(OK, neo2.emv_retrieveAIDList(ref list));
            Assert.Contains(list, a => a.SequenceEqual(aid));
            Assert.Equal(OK, neo2.emv_retrieveApplicationData(aid, ref found));
            Assert.Equal(tlv, found);
            Assert.Equal(OK, neo2.emv_removeApplicationData(aid));
            // Removing an AID that is already gone fails.
            Assert.NotEqual(OK, neo2.emv_removeApplicationData(aid));
            Assert.Equal(OK, neo2.emv_removeAllApplicationData());
            Assert.Equal(OK, neo2.emv_retrieveAIDList(ref list));
            Assert.Empty(list);
            // The defaults restore a non-empty AID list after removeAll has emptied it.
            Assert.Equal(OK, neo2.emv_setDefaultApplicationData());
            Assert.Equal(OK, neo2.emv_retrieveAIDList(ref list));
            Assert.NotEmpty(list);

            // Nothing was saved contactless yet, so this removal fails. The contactless save takes
            // only the TLV, and the later removal by AID succeeds, so the entry is stored under
            // the AID from 9F06.
            Assert.NotEqual(OK, neo2.ctls_removeApplicationData(aid));
            Assert.Equal(OK, neo2.ctls_setApplicationData(tlv));
            Assert.Equal(OK, neo2.ctls_removeApplicationData(aid));
        }

        [Fact]
        public void TerminalDataOfEachInterfaceIsKeptApart()
        {
            byte[] contact = Common.getByteArray("9F1A0201245F2A020124");
            byte[] contactless = Common.getByteArray("9F660436004000");
            byte[] found = null;
            Assert.Equal(OK, neo2.emv_setTerminalData(contact));
            Assert.Equal(OK, neo2.ctls_setTerminalData(contactless));
            Assert.Equal(OK, neo2.emv_retrieveTerminalData(ref found));
            Assert.Equal(contact, found);
            // Removing the contact terminal data makes its retrieve fail, while the contactless
            // data saved above is returned unchanged.
            Assert.Equal(OK, neo2.emv_removeTerminalData());
            Assert.NotEqual(OK, neo2.emv_retrieveTerminalData(ref found));
            Assert.Equal(OK, neo2.ctls_retrieveTerminalData(ref found));
            Assert.Equal(contactless, found);
        }

        [Fact]
        public void KeysAreNamedByRidAndIndexAndTheDefaultsComeBack()
        {
            byte[] keys = null, found = null;
            Assert.Equal(OK, neo2.emv_setCAPK(key));
            Assert.Equal(OK, neo2.emv_retrieveCAPK(key.Take(6).ToArray(), ref found));
            Assert.Equal(key, found);
            // A key saved through emv_ is not found through ctls_.
            Assert.NotEqual(OK, neo2.ctls_retrieveCAPK(key, ref found));
            Assert.Equal(OK, neo2.emv_removeCAPK(key));
            Assert.NotEqual(OK, neo2.emv_removeCAPK(key));

            Assert.Equal(OK, neo2.ctls_setCAPK(key));
            // The RID list holds the 5-byte RID followed by the index byte, A000009999 E1.
            Assert.Equal(OK, neo2.ctls_retrieveCAPKRIDList(ref keys));
            Assert.Contains("A000009999E1", Common.getHexStringFromBytes(keys));
            Assert.Equal(OK, neo2.ctls_removeAllCAPK());
            Assert.Equal(OK, neo2.ctls_retrieveCAPKRIDList(ref keys));
            Assert.Empty(keys);
            Assert.Equal(OK, neo2.ctls_setDefaultCAPK());
            Assert.Equal(OK, neo2.ctls_retrieveCAPKRIDList(ref keys));
            // After the defaults are restored, the list is 12 bytes.
            Assert.Equal(12, keys.Length);
        }

        [Fact]
        public void RevocationEntriesAreAddedAndRemoved()
        {
            byte[] list = null;
            // Two 9-byte entries, each a 5-byte RID, an index and 3 more bytes. Removing the first
            // one leaves only the second in the list.
            Assert.Equal(OK, neo2.emv_setCRL(Common.getByteArray("A00000000399123456A00000000499000001")));
            Assert.Equal(OK, neo2.emv_removeCRL(Common.getByteArray("A00000000399123456")));
            Assert.NotEqual(OK, neo2.emv_removeCRL(Common.getByteArray("A00000000399123456")));
            Assert.Equal(OK, neo2.emv_retrieveCRLList(ref list));
            Assert.Equal("A00000000499000001", Common.getHexStringFromBytes(list));
            Assert.Equal(OK, neo2.emv_removeAllCRL());
        }

        [Fact]
        public void ConfigurationGroupSavedIsReadByNumberThenRemoved()
        {
            // FFE4 01 05 gives the group number 5, which is used to read and remove it.
            byte[] group = Common.getByteArray("FFE401059F1B0400000FA0");
            byte[] found = null;
            Assert.Equal(OK, neo2.ctls_setConfigurationGroup(group));
            Assert.Equal(OK, neo2.ctls_getConfigurationGroup(5, ref found));
            Assert.Equal(group, found);
            Assert.Equal(OK, neo2.ctls_removeConfigurationGroup(5));
            Assert.NotEqual(OK, neo2.ctls_getConfigurationGroup(5, ref found));
        }

        [Fact]
        public void InputTheReaderCannotTakeIsRefusedBeforeSending()
        {
            byte[] none = null;
            // Each call below is refused with its own code: an empty AID, a TLV cut off after one
            // tag byte, a 5-byte key name, a key one byte short, 10 revocation bytes (not whole
            // 9-byte entries), major configuration 256, and group -1.
            Assert.Equal(RETURN_CODE.AID_IS_EMPTY, neo2.emv_retrieveApplicationData(new byte[0], ref none));
            Assert.Equal(RETURN_CODE.EMV_LOAD_PARAMS_ERROR, neo2.emv_setApplicationData(aid, new byte[] { 0x9F }));
            Assert.Equal(RETURN_CODE.CAPK_IS_INVALID, neo2.emv_retrieveCAPK(key.Take(5).ToArray(), ref none));
            Assert.Equal(RETURN_CODE.KEY_IS_INVALID, neo2.emv_setCAPK(key.Take(key.Length - 1).ToArray()));
            Assert.Equal(RETURN_CODE.CRL_IS_INVALID, neo2.emv_setCRL(new byte[10]));
            Assert.Equal(RETURN_CODE.TERMINAL_MAJOR_CONFIGURATION_IS_INVALID, neo2.emv_setTerminalMajorConfiguration(256));
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.ctls_getConfigurationGroup(-1, ref none));
        }
    }
}
