/*
 * Drives an LCD through one shared request pattern: each method builds a command buffer, sends it
 * with IDTechComm.sendCommand, then reads the reply's status byte and maps a nonzero status to a
 * return code through Common.getIDGError. Every byte, index and result code comes from
 * ConstantTable lookups rather than literals. lcd_clearDisplay is the only method that uses the
 * shared clearFlag, setting it around a chain of resends. lcd_setForeBackColor calls
 * lcd_clearDisplay after a successful send, so it runs that flag sequence too. lcd_savePrompt and
 * lcd_displayPrompt check replies differently, building a return code directly from two reply
 * bytes.
 */
using IDTechSDK;

namespace NEO2_lcd
{
    partial class IDTech_lcd
    {
        /// <summary>
        /// Shared by every caller of lcd_clearDisplay, which sets it before its resend chain and
        /// sets it again once the chain ends; the resends only run while it is true.
        /// </summary>
        private static bool clearFlag = false;

        /// <summary>
        /// The colour arrays are only normalised here, and identifier is only replaced when the
        /// reply carries the expected marker byte, so callers must not assume it changes.
        /// </summary>
        public static RETURN_CODE lcd_displayButton(int xCord, int yCord, int xWidth, int yWidth, int font, int style, int displayProp, string text, ref byte[] identifier, byte[] foreRGB, byte[] backRGB)
        {
            // After these four checks the colours are either both kept, each with its
            // table-required length, or both null; a wrong length or a null on either side ends
            // with both null.
            if(foreRGB != null && foreRGB.Length != ConstantTable.Get(4324))
            {
                foreRGB = null;
            }
            if(backRGB != null && backRGB.Length != ConstantTable.Get(4328))
            {
                foreRGB = null;
            }
            if(foreRGB != null && backRGB == null)
            {
                foreRGB = null;
            }
            if(foreRGB == null && backRGB != null)
            {
                backRGB = null;
            }
            // Input checks run in a fixed order with separate codes: null or too-short text, then
            // any value under its minimum, then any value over its maximum or text over the length
            // limit.
            if(text == null || text.Length < ConstantTable.Get(4332))
            {
                return (RETURN_CODE)ConstantTable.Get(4336);
            }
            if(xCord < ConstantTable.Get(4340) || yCord < ConstantTable.Get(4344) || xWidth < ConstantTable.Get(4348) || yWidth < ConstantTable.Get(4352) || font < ConstantTable.Get(4356) || style < ConstantTable.Get(4360) || displayProp < ConstantTable.Get(4364))
            {
                return (RETURN_CODE)ConstantTable.Get(4368);
            }
            if(xCord > ConstantTable.Get(4372) || yCord > ConstantTable.Get(4376) || xWidth > ConstantTable.Get(4380) || yWidth > ConstantTable.Get(4384) || font > ConstantTable.Get(4388) || style > ConstantTable.Get(4392) || displayProp > ConstantTable.Get(4396) || text.Length > ConstantTable.Get(4400))
            {
                return (RETURN_CODE)ConstantTable.Get(4404);
            }
            byte[] reply = new byte[ConstantTable.Get(4408)];
            byte[] command = new byte[ConstantTable.Get(4412)];
            if(command.Length < ConstantTable.Get(4416))
            {
                return (RETURN_CODE)ConstantTable.Get(4420);
            }
            // Any transport failure returns at once, before the reply is inspected.
            RETURN_CODE rc = IDTechComm.sendCommand(command, ref reply, ConstantTable.Get(4424) != 0, ConstantTable.Get(4428), "");
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            // The status byte's position depends on the reply's shape: when either of two header
            // bytes matches its marker, the status is read from the shifted offset instead of the
            // default one.
            int startIndex = ConstantTable.Get(4432);
            if(reply.Length > ConstantTable.Get(4436) && (reply[ConstantTable.Get(4440)] == ConstantTable.Get(4444) || reply[ConstantTable.Get(4448)] == ConstantTable.Get(4452)))
            {
                startIndex = ConstantTable.Get(4456);
            }
            // A nonzero status byte is mapped through Common.getIDGError, paired with a byte read
            // at a fixed offset that does not move with startIndex.
            if(reply != null && reply.Length > ConstantTable.Get(4460) && reply[ConstantTable.Get(4464) + startIndex] != 0)
            {
                return Common.getIDGError(reply[ConstantTable.Get(4468)], reply[ConstantTable.Get(4472) + startIndex]);
            }
            // On the success path the result is a table code, not the value returned by
            // sendCommand.
            rc = (RETURN_CODE)ConstantTable.Get(4476);
            // Four reply bytes go into a fresh array that is assigned only at the end, so the
            // caller's reference is either replaced whole or left as it was.
            if(reply.Length > ConstantTable.Get(4480) && reply[ConstantTable.Get(4484)] == ConstantTable.Get(4488))
            {
                byte[] newIdentifier = new byte[ConstantTable.Get(4492)];
                newIdentifier[ConstantTable.Get(4496)] = reply[ConstantTable.Get(4500)];
                newIdentifier[ConstantTable.Get(4504)] = reply[ConstantTable.Get(4508)];
                newIdentifier[ConstantTable.Get(4512)] = reply[ConstantTable.Get(4516)];
                newIdentifier[ConstantTable.Get(4520)] = reply[ConstantTable.Get(4524)];
                identifier = newIdentifier;
            }
            return rc;
        }

        /// <summary>
        /// Uses the same send-and-status-check pattern as the other commands, then clears the
        /// display when the send succeeds.
        /// </summary>
        public static RETURN_CODE lcd_setForeBackColor(byte[] foreRGB, byte[] backRGB)
        {
            byte[] reply = new byte[ConstantTable.Get(4528)];
            byte[] command = new byte[ConstantTable.Get(4532)];
            if(command.Length < ConstantTable.Get(4536))
            {
                return (RETURN_CODE)ConstantTable.Get(4540);
            }
            RETURN_CODE rc = IDTechComm.sendCommand(command, ref reply, ConstantTable.Get(4544) != 0, ConstantTable.Get(4548), "");
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            int startIndex = ConstantTable.Get(4552);
            if(reply.Length > ConstantTable.Get(4556) && (reply[ConstantTable.Get(4560)] == ConstantTable.Get(4564) || reply[ConstantTable.Get(4568)] == ConstantTable.Get(4572)))
            {
                startIndex = ConstantTable.Get(4576);
            }
            if(reply != null && reply.Length > ConstantTable.Get(4580) && reply[ConstantTable.Get(4584) + startIndex] != 0)
            {
                return Common.getIDGError(reply[ConstantTable.Get(4588)], reply[ConstantTable.Get(4592) + startIndex]);
            }
            rc = (RETURN_CODE)ConstantTable.Get(4596);
            // The clear's result does not affect the returned code; only failures from the colour
            // command itself reach the caller.
            RETURN_CODE rc2 = lcd_clearDisplay(ConstantTable.Get(4600));
            return rc;
        }

        /// <summary>
        /// Sends one command and reports a table success code unless the transport fails or the
        /// reply's status byte is nonzero.
        /// </summary>
        public static RETURN_CODE lcd_resetInitialState()
        {
            byte[] reply = new byte[ConstantTable.Get(4604)];
            byte[] command = new byte[ConstantTable.Get(4608)];
            if(command.Length < ConstantTable.Get(4612))
            {
                return (RETURN_CODE)ConstantTable.Get(4616);
            }
            RETURN_CODE rc = IDTechComm.sendCommand(command, ref reply, ConstantTable.Get(4620) != 0, ConstantTable.Get(4624), "");
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            int startIndex = ConstantTable.Get(4628);
            if(reply.Length > ConstantTable.Get(4632) && (reply[ConstantTable.Get(4636)] == ConstantTable.Get(4640) || reply[ConstantTable.Get(4644)] == ConstantTable.Get(4648)))
            {
                startIndex = ConstantTable.Get(4652);
            }
            if(reply != null && reply.Length > ConstantTable.Get(4656) && reply[ConstantTable.Get(4660) + startIndex] != 0)
            {
                return Common.getIDGError(reply[ConstantTable.Get(4664)], reply[ConstantTable.Get(4668) + startIndex]);
            }
            rc = (RETURN_CODE)ConstantTable.Get(4672);
            return rc;
        }

        /// <summary>
        /// The command is built by Common.grsiP2Command from two table bytes; lineNumber does not
        /// enter it.
        /// </summary>
        public static RETURN_CODE lcd_clearDisplay(int lineNumber)
        {
            byte[] reply = new byte[ConstantTable.Get(4676)];
            byte[] command = new byte[ConstantTable.Get(4680)];
            // The flag is set before sending because the resend steps below check it.
            IDTech_lcd.clearFlag = (ConstantTable.Get(4684) != 0);
            command = Common.grsiP2Command((byte)ConstantTable.Get(4688), (byte)ConstantTable.Get(4692));
            if(command.Length < ConstantTable.Get(4696))
            {
                return (RETURN_CODE)ConstantTable.Get(4700);
            }
            RETURN_CODE rc = IDTechComm.sendCommand(command, ref reply, ConstantTable.Get(4704) != 0, "");
            // While sends keep failing and the flag holds, up to three more sends go out with a
            // null command buffer, each reusing the same reply array.
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS && IDTech_lcd.clearFlag)
            {
                rc = IDTechComm.sendCommand((byte[])null, ref reply, ConstantTable.Get(4708) != 0, "");
            }
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS && IDTech_lcd.clearFlag)
            {
                rc = IDTechComm.sendCommand((byte[])null, ref reply, ConstantTable.Get(4712) != 0, "");
            }
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS && IDTech_lcd.clearFlag)
            {
                rc = IDTechComm.sendCommand((byte[])null, ref reply, ConstantTable.Get(4716) != 0, "");
            }
            // Even after success, a nonzero byte at this reply position triggers one more
            // null-command send.
            if(rc == RETURN_CODE.RETURN_CODE_DO_SUCCESS && reply[ConstantTable.Get(4720)] != 0 && IDTech_lcd.clearFlag)
            {
                rc = IDTechComm.sendCommand((byte[])null, ref reply, ConstantTable.Get(4724) != 0, "");
            }
            // The flag is set again from the table whether or not the resends succeeded, before
            // any early return.
            IDTech_lcd.clearFlag = (ConstantTable.Get(4728) != 0);
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            int startIndex = ConstantTable.Get(4732);
            if(reply.Length > ConstantTable.Get(4736) && (reply[ConstantTable.Get(4740)] == ConstantTable.Get(4744) || reply[ConstantTable.Get(4748)] == ConstantTable.Get(4752)))
            {
                startIndex = ConstantTable.Get(4756);
            }
            // Unlike the sibling methods, this status read has no length guard, so it depends on
            // sendCommand having filled reply.
            if(reply[ConstantTable.Get(4760) + startIndex] != 0)
            {
                return Common.getIDGError(reply[ConstantTable.Get(4764)], reply[ConstantTable.Get(4768) + startIndex]);
            }
            // SDK status is reset only when the clear succeeds with a zero status byte.
            IDT_Device.resetSDKStatus("");
            return rc;
        }

        /// <summary>
        /// Like lcd_clearDisplay it builds its command through Common.grsiP2Command, but it has no
        /// flag or resend chain.
        /// </summary>
        public static RETURN_CODE lcd_clearAllLines()
        {
            byte[] reply = new byte[ConstantTable.Get(4772)];
            byte[] command = new byte[ConstantTable.Get(4776)];
            // The preallocated buffer above is replaced by this result, so the length guard below
            // checks the built command.
            command = Common.grsiP2Command((byte)ConstantTable.Get(4780), (byte)ConstantTable.Get(4784));
            if(command.Length < ConstantTable.Get(4788))
            {
                return (RETURN_CODE)ConstantTable.Get(4792);
            }
            RETURN_CODE rc = IDTechComm.sendCommand(command, ref reply, ConstantTable.Get(4796) != 0, "");
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            int startIndex = ConstantTable.Get(4800);
            if(reply.Length > ConstantTable.Get(4804) && (reply[ConstantTable.Get(4808)] == ConstantTable.Get(4812) || reply[ConstantTable.Get(4816)] == ConstantTable.Get(4820)))
            {
                startIndex = ConstantTable.Get(4824);
            }
            if(reply != null && reply.Length > ConstantTable.Get(4828) && reply[ConstantTable.Get(4832) + startIndex] != 0)
            {
                return Common.getIDGError(reply[ConstantTable.Get(4836)], reply[ConstantTable.Get(4840) + startIndex]);
            }
            rc = (RETURN_CODE)ConstantTable.Get(4844);
            return rc;
        }

        /// <summary>
        /// The status check here differs from the other methods: it compares one reply byte to an
        /// expected value instead of computing startIndex.
        /// </summary>
        public static RETURN_CODE lcd_savePrompt(int promptNumber, string prompt)
        {
            byte[] reply = new byte[ConstantTable.Get(4848)];
            byte[] command = new byte[ConstantTable.Get(4852)];
            if(command.Length < ConstantTable.Get(4856))
            {
                return (RETURN_CODE)ConstantTable.Get(4860);
            }
            RETURN_CODE rc = IDTechComm.sendCommand(command, ref reply, ConstantTable.Get(4864) != 0, "");
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            // A mismatch first tries to read an embedded error code and otherwise returns a fixed
            // table code.
            if(reply[ConstantTable.Get(4868)] != ConstantTable.Get(4872))
            {
                // The embedded code is only read when the reply has one of two exact lengths and a
                // marker byte matches.
                if((reply.Length == ConstantTable.Get(4876) || reply.Length == ConstantTable.Get(4880)) && reply[ConstantTable.Get(4884)] == ConstantTable.Get(4888))
                {
                    // The returned code is the first byte shifted left by the table's shift count,
                    // plus the second byte.
                    return (RETURN_CODE)((reply[ConstantTable.Get(4892)] << ConstantTable.Get(4896)) + reply[ConstantTable.Get(4900)]);
                }
                return (RETURN_CODE)ConstantTable.Get(4904);
            }
            return rc;
        }

        /// <summary>
        /// Checks its reply the same way as lcd_savePrompt: an expected byte means success,
        /// otherwise an embedded or fixed error code.
        /// </summary>
        public static RETURN_CODE lcd_displayPrompt(int promptNumber, int lineNumber)
        {
            byte[] reply = new byte[ConstantTable.Get(4908)];
            byte[] command = new byte[ConstantTable.Get(4912)];
            if(command.Length < ConstantTable.Get(4916))
            {
                return (RETURN_CODE)ConstantTable.Get(4920);
            }
            RETURN_CODE rc = IDTechComm.sendCommand(command, ref reply, ConstantTable.Get(4924) != 0, "");
            if(rc != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return rc;
            }
            if(reply[ConstantTable.Get(4928)] != ConstantTable.Get(4932))
            {
                // The same two allowed lengths and marker test guard the two-byte error decode.
                if((reply.Length == ConstantTable.Get(4936) || reply.Length == ConstantTable.Get(4940)) && reply[ConstantTable.Get(4944)] == ConstantTable.Get(4948))
                {
                    // The two bytes are combined exactly as in lcd_savePrompt, the high byte
                    // shifted and the low byte added.
                    return (RETURN_CODE)((reply[ConstantTable.Get(4952)] << ConstantTable.Get(4956)) + reply[ConstantTable.Get(4960)]);
                }
                return (RETURN_CODE)ConstantTable.Get(4964);
            }
            return rc;
        }
    }
}
