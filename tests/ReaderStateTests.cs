/*
 * Checks that state left by earlier commands reads back through IDT_NEO2, IDT_L100 and IDT_Device,
 * each test using its own FacadeReader on a random loopback address. The cases are a shown screen
 * and its button press, a cloned screen, a directory made by a file transfer, L100 prompts that
 * must be saved before they are shown, and the reply to an unrecognised command.
 */
using System.Collections.Generic;
using System.Threading;
using IDTechSDK;
using Xunit;

namespace Tests
{
    /// <summary>
    /// What earlier commands left in the reader read back through the facade members the form's
    /// labels call, and the reader's answer to a command it does not know.
    /// </summary>
    [Collection("reader")]
    public class ReaderStateTests
    {
        const RETURN_CODE Success = RETURN_CODE.RETURN_CODE_DO_SUCCESS;

        [Fact]
        public void ScreenShownPressedAndClonedIsReadBack()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                IDT_NEO2 neo2 = IDT_NEO2.SharedController;
                ushort id = 0;
                lcdItem item = null;
                string pressed = null;
                // The press is reported through the button callback, so the test waits on this
                // event for up to 3 seconds before reading pressed.
                ManualResetEvent press = new ManualResetEvent(false);
                Assert.Equal(Success, neo2.lcd_createScreen("pay", ref id, ""));
                Assert.Equal(Success, neo2.lcd_addButton("pay", "ok", 2, 1, 10, 20, "OK", ref item,
                    (type, screenID, objectID, screen, button, isLongPress, ip) => { pressed = screen + "/" + button; press.Set(); }, ""));
                Assert.Equal(Success, neo2.lcd_showScreen("pay", ""));
                Assert.True(press.WaitOne(3000));
                Assert.Equal("pay/ok", pressed);
                string active = null;
                Assert.Equal(Success, neo2.lcd_getActiveScreen(ref active, ""));
                // The active screen name may come back padded with NUL characters, which are
                // trimmed before comparing.
                Assert.Equal("pay", active.TrimEnd('\0'));

                ushort cloneID = 0;
                byte count = 0;
                Dictionary<ushort, string> screens = null, objects = null;
                Assert.Equal(Success, neo2.lcd_cloneScreen("pay", "pay2", ref cloneID, ""));
                Assert.Equal(Success, neo2.lcd_getAllScreens(ref count, ref screens, ""));
                // There are two screens, the original and its clone; the clone's id indexes its
                // name, and the clone carries the original's single button.
                Assert.Equal(2, count);
                Assert.Equal("pay2", screens[cloneID]);
                Assert.Equal(Success, neo2.lcd_getAllObjects("pay2", ref count, ref objects, ""));
                Assert.Equal(new[] { "ok" }, objects.Values);
            }
        }

        [Fact]
        public void DirectoryOfATransferIsKeptUntilDeleted()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                IDT_NEO2 neo2 = IDT_NEO2.SharedController;
                Assert.Equal(Success, neo2.device_transferFile("docs/note.txt", new byte[] { 0x41 }, ""));
                // Removing the file leaves the docs directory the transfer created; it stays until
                // deleted, and a second delete of it fails.
                Assert.Equal(Success, neo2.device_deleteFile("docs/note.txt", ""));
                Assert.Equal(Success, neo2.device_deleteDirectory("docs", ""));
                Assert.NotEqual(Success, neo2.device_deleteDirectory("docs", ""));
            }
        }

        [Fact]
        public void PadShowsMessagesAndOnlyPromptsSavedBefore()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                IDT_L100 pad = IDT_L100.SharedController;
                Assert.Equal(Success, pad.lcd_displayMessage(1, "HI L100"));
                // Prompt 7 cannot be shown before it is saved, and can be once it is; prompt 123
                // is saved and shown the same way with a different second argument.
                Assert.NotEqual(Success, pad.lcd_displayPrompt(7, 1));
                Assert.Equal(Success, pad.lcd_savePrompt(7, "HELLO"));
                Assert.Equal(Success, pad.lcd_displayPrompt(7, 1));
                Assert.Equal(Success, pad.lcd_savePrompt(123, "A"));
                Assert.Equal(Success, pad.lcd_displayPrompt(123, 3));
            }
        }

        [Fact]
        public void UnknownCommandGetsTheReadersError()
        {
            using (new FacadeReader(ReaderFixture.RandomAddress()))
            {
                byte[] response = null;
                // Builds a raw frame from the two bytes given to grsiP2Command and sends it as
                // hex. The send itself succeeds, and the reader's refusal comes back in the
                // response bytes asserted below.
                string command = Common.getHexStringFromBytes(Common.grsiP2Command(0x29, 0x00, null));
                Assert.Equal(Success, IDT_Device.SharedController.device_sendDataCommand_ext(command, false, ref response, 3000, false, ""));
                Assert.Equal(new byte[] { 0x0A, 0x03 }, response);
            }
        }
    }
}
