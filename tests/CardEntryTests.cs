using System;
using System.Threading;
using IDTechSDK;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The NEO II's swipe, prompts, transaction results, contact card and modes as its own
    /// commands, against the reader stand-in.
    /// </summary>
    [Collection("reader")]
    public class CardEntryTests : IDisposable
    {
        /// <summary>
        /// Created once per test instance, so the connection is made before each test body runs and
        /// is released in Dispose.
        /// </summary>
        private readonly FacadeReader reader = new FacadeReader(ReaderFixture.RandomAddress());
        private readonly IDT_NEO2 neo2 = IDT_NEO2.SharedController;
        private readonly IDT_Device device = IDT_Device.SharedController;

        public void Dispose()
        {
            reader.Dispose();
        }

        [Fact]
        public void SwipeReachesTheMsrCallbackWithTheTracksSetUnlessCancelled()
        {
            // card is written by the swipe's own MSR callback and message by the device-wide IP
            // callback. Both set the same event, so either one can release the wait.
            IDTTransactionData card = null;
            IDTTransactionData message = null;
            ManualResetEvent swiped = new ManualResetEvent(false);
            IDT_Device.setCallbackIP((state, data, cardData, emv, rc, ip) => { message = cardData; swiped.Set(); }, reader.Address);
            MSRCallBack callback = (cardData, ip) => { card = cardData; swiped.Set(); };

            // Only track 2 is selected, so the swipe below is expected to leave track 1 null.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.msr_setMSRTrack(2, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.msr_startMSRSwipe(30, "", callback, null, null));
            // card is read right after the wait, so this part of the test expects the MSR callback
            // to have run and not only the device-wide one.
            Assert.True(swiped.WaitOne(5000));
            Assert.Null(card.msr_track1);
            Assert.Equal(";5412999800000030=29091010000000000000?", card.msr_track2);

            // Resets both the captured card and the event so that the cancelled swipe is judged on
            // its own.
            card = null;
            swiped.Reset();
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.msr_startMSRSwipe(30, "", callback, null, null));
            // After a cancel, the MSR callback must not fire and card stays null, but the
            // device-wide callback must still deliver data holding track 2.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, device.msr_cancelMSRSwipe(""));
            Assert.True(swiped.WaitOne(5000));
            Assert.Null(card);
            Assert.NotNull(message.msr_track2);
        }

        [Fact]
        public void PromptsAnswerThroughTheCallbacksTheyWereGiven()
        {
            string keys = null, amount = null, track2 = null;
            // The amount prompt's answer comes through the device-wide callback, while the input
            // prompt and the PAN entry each report through the delegate passed to them.
            IDT_Device.setCallbackIP((state, data, cardData, emv, rc, ip) => amount = cardData.pin_KeyEntry, reader.Address);

            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, device.pin_promptForInput(1, 30, "", (ip, input) => keys = input.pin_KeyEntry, null, null, null, null));
            // SpinUntil polls for up to 5000 ms, because the callbacks run on another thread and
            // set the captured strings only when the reply arrives.
            Assert.True(SpinWait.SpinUntil(() => keys != null, 5000));
            Assert.Equal("12", keys);
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.pin_promptForAmount(15, 6, 12, "Amount", new byte[16], ""));
            Assert.True(SpinWait.SpinUntil(() => amount != null, 5000));
            Assert.Equal("002500", amount);
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.pin_getPanEntry(false, true, false, false, false, 15, true, "", (ip, card) => track2 = card.msr_track2, null, null));
            Assert.True(SpinWait.SpinUntil(() => track2 != null, 5000));
            Assert.Equal(";5412999800000030=2909?", track2);
        }

        [Fact]
        public void TransactionResultsAreTheAskedTagsOfTheLastTransaction()
        {
            IDTTransactionData result = null;
            // Before any transaction has run there is no result, so the call must fail.
            Assert.NotEqual(RETURN_CODE.RETURN_CODE_DO_SUCCESS, device.emv_retrieveTransactionResult(null, ref result));
            // Starts a transaction with the amount tag 9F02 set to 000000001500.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.emv_activateTransaction(30, Common.getByteArray("9F0206000000001500"), false));

            // Asks for 9F02, 5A and 9F99. The reply holds only 9F02 (6 bytes) and 5A (8 bytes), so
            // a tag the reader lacks is left out instead of causing a failure.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, device.emv_retrieveTransactionResult(Common.getByteArray("9F025A9F99"), ref result));
            Assert.Equal("9F02060000000015005A084761739001010119", Common.getHexStringFromBytes(result.emv_unencryptedTags));
            // A null tag list returns every tag, beginning with DFEE25 (2 bytes, 000A) and then
            // 5A.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, device.emv_retrieveTransactionResult(null, ref result));
            Assert.StartsWith("DFEE2502000A5A08", Common.getHexStringFromBytes(result.emv_unencryptedTags));
            // An empty tag list, unlike null, is refused with its own return code.
            Assert.Equal(RETURN_CODE.EMV_RESULT_TAGS_IS_EMPTY, device.emv_retrieveTransactionResult(new byte[0], ref result));
        }

        [Fact]
        public void ContactCardAnswersOnlyWhilePowered()
        {
            byte[] answer = null;
            byte status = 0;
            // ISO 7816 SELECT by name of a 7-byte AID, with Le 00.
            byte[] select = Common.getByteArray("00A4040007A000000003101000");
            // Before power-on, both the APDU exchange and the status read return 0x0A03.
            Assert.Equal((RETURN_CODE)0x0A03, neo2.icc_exchangeAPDU(select, ref answer, ""));
            Assert.Equal((RETURN_CODE)0x0A03, neo2.icc_getICCReaderStatus(ref status, ""));

            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.icc_powerOnICC(ref answer, ""));
            Assert.Equal(0x3B, answer[0]);
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.icc_getICCReaderStatus(ref status, ""));
            Assert.Equal(0x03, status);
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.icc_exchangeAPDU(select, ref answer, ""));
            Assert.Equal("6F0E8407A0000000031010A5038701019000", Common.getHexStringFromBytes(answer));
            // A SELECT for an unknown name still returns success; the card's refusal 6A82 comes
            // back as the response data.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.icc_exchangeAPDU(Common.getByteArray("00A4040002A00000"), ref answer, ""));
            Assert.Equal("6A82", Common.getHexStringFromBytes(answer));
            // An empty APDU is refused as invalid parameters.
            Assert.Equal(RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS, neo2.icc_exchangeAPDU(new byte[0], ref answer, ""));

            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.icc_powerOffICC(""));
            // Once powered off, the card answers 0x0A03 again, the same as before power-on.
            Assert.Equal((RETURN_CODE)0x0A03, neo2.icc_exchangeAPDU(select, ref answer, ""));
        }

        [Fact]
        public void ModesAndInterfacesAreKept()
        {
            // The comm object for the default address, whose flags show what the mode calls
            // changed.
            IDTechComm comm = IDTechComm.currentComm("");
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_setBurstMode(1, ""));
            Assert.True(comm.burstMode);
            // Poll mode 1 leaves autoPoll false, so on this object value 1 does not mean
            // auto-poll.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_setPollMode(1, ""));
            Assert.False(comm.autoPoll);
            // Burst mode accepts only the values tested here; 2 is out of range.
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.device_setBurstMode(2, ""));

            byte[] settings = null;
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, neo2.device_controlInterface(Common.getByteArray("FF000201"), ref settings, ""));
            Assert.Equal("010002010300", Common.getHexStringFromBytes(settings));
            // A one-byte interface control command is refused for its length.
            Assert.Equal(RETURN_CODE.RETURN_CODE_LENGTH_INVALID, neo2.device_controlInterface(new byte[] { 0x02 }, ref settings, ""));
        }

        [Fact]
        public void PromptInputOutsideWhatTheReaderTakesIsRefusedBeforeSending()
        {
            // Each call below uses a value outside what the SDK accepts (swipe timeout 0, input
            // mode 0, amount lengths 4 and 13 where 6 and 12 passed above, PAN timeout 256). The
            // out-of-range code is returned, so the null callbacks are never used.
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.msr_startMSRSwipe(0, "", null, null, null));
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, device.pin_promptForInput(0, 30, "", null, null, null, null, null));
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.pin_promptForAmount(15, 4, 13, "", null, ""));
            Assert.Equal(RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, neo2.pin_getPanEntry(false, false, false, false, false, 256, false, "", null, null, null));
        }
    }
}
