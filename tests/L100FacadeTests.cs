/*
 * Tests drive the L100 pad calls of the SDK's shared controller against a FacadeReader on a fresh
 * address. They check that the clock and sleep time are accepted and read back, key status and
 * backlight state are read, and PIN prompts succeed. Some PIN calls are also checked for the
 * console lines they print.
 */
using System;
using System.IO;
using IDTechSDK;
using Xunit;

namespace Tests
{
    [Collection("reader")]
    public class L100FacadeTests
    {
        [Fact]
        public void ClockAndSleepTimeAreKeptAndKeyStatusRead()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                IDT_L100 pad = IDT_L100.SharedController;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.device_setSleepModeTime(5));
                // A negative sleep time is rejected as invalid input, not sent on.
                Assert.Equal(RETURN_CODE.RETURN_CODE_INVALID_INPUT, pad.device_setSleepModeTime(-1));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.device_setDateTime());
                byte[] clock = null;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.device_getDateTime(ref clock));
                Assert.Equal(6, clock.Length);
                // The first clock byte's high nibble must be the tens digit of the current
                // two-digit year, so the clock is read as packed decimal digits.
                Assert.Equal((System.DateTime.Now.Year % 100) / 10, clock[0] >> 4);
                byte[] keys = null;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, pad.device_getKeyStatus(ref keys));
                Assert.Equal(6, keys.Length);
            }
        }

        [Fact]
        public void BacklightSetThroughThePadIsReadBack()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                bool enabled = true;
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_L100.SharedController.lcd_enableBacklight(false));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_L100.SharedController.lcd_getBacklightStatus(ref enabled));
                Assert.False(enabled);
            }
        }

        [Fact]
        public void PinPromptsReachThePad()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_L100.SharedController.pin_promptForAmountInput(1, 2, 1, 9));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_L100.SharedController.pin_promptForKeyInput(3, 0, true, 4, 12));
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_L100.SharedController.pin_cancelPINEntry());
                Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, L100_pin.IDTech_pin.pin_getManualPanEntry(true, false, true));

                StringWriter log = new StringWriter();
                TextWriter console = Console.Out;
                // Console output is captured to check what the PIN calls log. The original writer
                // is restored in finally, so a failing assertion can't leave Console.Out
                // redirected for later tests. The log is checked only after the restore.
                Console.SetOut(log);
                try
                {
                    Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, IDT_L100.SharedController.pin_getEncryptedPIN(1, "4111111111111111", "ENTER PIN", 30));
                    Assert.Equal(RETURN_CODE.RETURN_CODE_DO_SUCCESS, L100_pin.IDTech_pin.pin_setKeypressCapture(true));
                }
                finally
                {
                    Console.SetOut(console);
                }
                Assert.Contains("L100 PIN entry started: ENTER PIN", log.ToString());
                Assert.Contains("L100 keypress capture, key values shown", log.ToString());
            }
        }
    }
}
