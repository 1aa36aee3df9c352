/*
 * Static LCD operations for the partial class IDTech_lcd: storing and showing numbered prompts,
 * writing text lines, switching and reading the backlight, and setting background and displayed
 * images. Each method checks its arguments first and returns a RETURN_CODE without sending
 * anything if they fail. It then builds a command string, turns it into bytes and sends it through
 * IDTechComm.sendCommand. Prompt, message and backlight replies count as success only when the
 * first byte is 0x06. The image methods instead read a status byte at index 6 or 7 and map a
 * nonzero value through Common.getIDGError.
 */
using System;
using IDTechSDK;

namespace L100_lcd
{
    partial class IDTech_lcd
    {
        /// <summary>
        /// Stores prompt text under a number from 1 to 9999. A bad number returns
        /// RESPONSE_OUT_OF_RANGE, and null, empty or over-100-character text returns SEND_FAIL.
        /// </summary>
        public static RETURN_CODE lcd_savePrompt(int promptNumber, string prompt)
        {
            byte[] response = new byte[6];
            byte[] cmd = new byte[1];

            if ((promptNumber < 1) || (promptNumber > 9999))
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_OUT_OF_RANGE;
            }

            if ((prompt == null) || (prompt.Length == 0) || (prompt.Length > 100))
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAIL;
            }


            // The number is padded by promptDigits and the text is converted by
            // Common.stringToHexString. For example, prompt 7 with "Hi" starts "012A4907",
            // followed by the converted text.
            cmd = Common.getByteArray("012A49" + promptDigits(promptNumber) + Common.stringToHexString(prompt));

            // An empty conversion result stops the call with RESPONSE_FAIL before anything is
            // sent.
            if (cmd.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }


            // A failed send passes its own code straight back, so the reply bytes are only read
            // after RETURN_CODE_DO_SUCCESS.
            RETURN_CODE ret = IDTechComm.sendCommand(cmd, ref response);

            if (ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            // Any first byte other than 0x06 is a failure. For a 3- or 4-byte reply starting 0x15,
            // bytes 1 and 2 form a big-endian code cast to RETURN_CODE: 0x15 0x01 0x02 gives
            // 0x0102 = 258. Every other failing reply returns RESPONSE_FAIL.
            if (response[0] != 0x06)
            {
                if ((response.Length == 3) || (response.Length == 4))
                {
                    if (response[0] == 0x15)
                    {
                        return (RETURN_CODE)((response[1] << 8) + response[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }
            return ret;
        }
        /// <summary>
        /// The prompt number as decimal digits padded with a zero to a whole number of bytes: 7
        /// gives "07", 15 gives "15" and 123 gives "0123".
        /// </summary>
        private static string promptDigits(int promptNumber)
        {
            // Both callers reject numbers outside 1 to 9999, so the result is always two or four
            // digits. For example, 9999 gives "9999".
            return promptNumber.ToString(promptNumber > 99 ? "D4" : "D2");
        }
        public static RETURN_CODE lcd_displayPrompt(int promptNumber, int lineNumber)
        {
            byte[] response = new byte[100];
            byte[] cmd = new byte[34];


            if ((lineNumber < 1) || (lineNumber > 3))
            { return RETURN_CODE.RETURN_CODE_RESPONSE_OUT_OF_RANGE; }
            // The line becomes zero-based (0 to 2) and is written as one digit followed by "0".
            lineNumber = lineNumber - 1;


            if ((promptNumber < 1) || (promptNumber > 9999))
            { return RETURN_CODE.RETURN_CODE_RESPONSE_OUT_OF_RANGE; }



            cmd = Common.getByteArray("012A69" + lineNumber.ToString() + "0" + promptDigits(promptNumber));


            if (cmd.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }



            RETURN_CODE ret = IDTechComm.sendCommand(cmd, ref response);

            if (ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            // The reply is decoded the same way as in lcd_savePrompt.
            if (response[0] != 0x06)
            {
                if ((response.Length == 3) || (response.Length == 4))
                {
                    if (response[0] == 0x15)
                    {
                        return (RETURN_CODE)((response[1] << 8) + response[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }
            return ret;

        }
        public static RETURN_CODE lcd_displayMessage(int lineNumber, string message)
        {
            byte[] response = new byte[6];
            byte[] cmd = new byte[1];


            if ((lineNumber < 1) || (lineNumber > 3))
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_OUT_OF_RANGE;
            }

            lineNumber -= 1;

            if ((message == null) || (message.Length == 0) || (message.Length > 15))
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAIL;
            }

            cmd = Common.getByteArray("012A7B" + lineNumber.ToString("D2") + Common.stringToHexString(message));

            if (cmd.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }



            RETURN_CODE ret = IDTechComm.sendCommand(cmd, ref response);

            if (ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            if (response[0] != 0x06)
            {
                if ((response.Length == 3) || (response.Length == 4))
                {
                    if (response[0] == 0x15)
                    {
                        return (RETURN_CODE)((response[1] << 8) + response[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }
            return ret;

        }
        public static RETURN_CODE lcd_enableBacklight(bool enable)
        {
            byte[] response = new byte[6];
            byte[] cmd = new byte[1];
            // The flag becomes the last two characters of the command: "012A6101" when enabled,
            // "012A6100" when disabled.
            string onOff = enable ? "01" : "00";
            cmd = Common.getByteArray("012A61" + onOff);


            if (cmd.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }


            RETURN_CODE ret = IDTechComm.sendCommand(cmd, ref response);

            if (ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            if (response[0] != 0x06)
            {
                if ((response.Length == 3) || (response.Length == 4))
                {
                    if (response[0] == 0x15)
                    {
                        return (RETURN_CODE)((response[1] << 8) + response[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }
            return ret;
        }
        /// <summary>
        /// Reads the backlight state into enabled.
        /// </summary>
        public static RETURN_CODE lcd_getBacklightStatus(ref bool enabled)
        {
            byte[] response = new byte[6];
            byte[] cmd = new byte[1];


            cmd = Common.getByteArray("012A60");

            if (cmd.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }


            RETURN_CODE ret = IDTechComm.sendCommand(cmd, ref response);


            if (ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            if (response[0] != 0x06)
            {
                if ((response.Length == 3) || (response.Length == 4))
                {
                    if (response[0] == 0x15)
                    {
                        return (RETURN_CODE)((response[1] << 8) + response[2]);
                    }
                }
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }

            // Byte 5 of an accepted reply holds the state, and any nonzero value means on. On
            // every failure path, enabled is left as the caller passed it.
            enabled = response[5] == 0 ? false : true;

            return ret;
        }
        /// <summary>
        /// When enable is true, the file name must be 1 to 30 characters: null returns SEND_FAIL
        /// and a bad length returns RESPONSE_OUT_OF_RANGE. When false, the file name is ignored.
        /// </summary>
        public static RETURN_CODE lcd_setBackgroundImage(string file, bool enable)
        {
            byte[] response = new byte[40];
            byte[] cmd = new byte[1];

            if (enable)
            {
                if (file == null)
                {
                    return RETURN_CODE.RETURN_CODE_SEND_FAIL;
                }

                if ((file.Length == 0) || (file.Length > 30))
                {
                    return RETURN_CODE.RETURN_CODE_RESPONSE_OUT_OF_RANGE;
                }


                // The file name is appended as plain text through Common.EncodeStringToBytes, not
                // through getByteArray, and is followed by "00".
                cmd = Common.EncodeStringToBytes("012A6D" + file + "00");
            }
            else
            {
                // Disabling sends the fixed string "012A6A00" with no file name.
                cmd = Common.EncodeStringToBytes("012A6A00");
            }


            if (cmd.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }


            RETURN_CODE ret = IDTechComm.sendCommand(cmd, ref response, true, 5000);

            if (ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            int offset = 0;

            // When the reply is longer than 7 bytes and byte 5 is 0x2A or 0x00, the status byte
            // moves from index 6 to index 7.
            if (response.Length > 7)
            {
                if ((response[5] == 0x2A) || (response[5] == 0x00))
                {
                    offset = 1;
                }
            }

            // A nonzero status is mapped with byte 5. For example, byte 5 = 0x2A with byte 7 =
            // 0x08 returns Common.getIDGError(0x2A, 0x08).
            if ((response != null) && (response.Length > 6) && (response[6 + offset] != 0))
            {
                return Common.getIDGError(response[5], response[6 + offset]);
            }


            // Success is reported as TRANS_SUCCESS, not the DO_SUCCESS that sendCommand returned.
            ret = RETURN_CODE.RETURN_CODE_TRANS_SUCCESS;
            return ret;

        }
        /// <summary>
        /// Shows an image file at a position. A null or empty file name returns SEND_FAIL, and the
        /// four settings are packed into one mode value.
        /// </summary>
        public static RETURN_CODE lcd_setDisplayImage(string file, int posX, int posY, int posMode, bool touchEnable, bool clearScreen)
        {
            byte[] response = new byte[40];
            byte[] cmd = new byte[1];


            if (file == null)
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAIL;
            }

            if (file.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAIL;
            };

            // mode is posMode × 17, plus 16 for clearScreen, plus 1 for touchEnable. For example,
            // posMode 0 with touch only gives 1.
            int mode = posMode * 17;

            if (clearScreen)
            {
                mode = mode + 16;
            }

            if (touchEnable)
            {

                mode = mode + 1;
            }

            string sMode = "";
            // Values below 10, including negative ones, are written in decimal, and 10 to 15
            // become "A" to "F". Values above 15 match no case and leave sMode empty: posMode 0
            // with clearScreen gives 16, so sMode is "".
            if (mode < 10)
            {
                sMode = Convert.ToString(mode);
            }
            else
            {


                switch (mode)
                {
                    case 10:
                        {
                            sMode = "A";
                        }
                        break;

                    case 11:
                        {
                            sMode = "B";
                        }
                        break;


                    case 12:
                        {
                            sMode = "C";
                        }
                        break;


                    case 13:
                        {
                            sMode = "D";
                        }
                        break;


                    case 14:
                        {
                            sMode = "E";
                        }
                        break;

                    case 15:
                        {
                            sMode = "F";
                        }
                        break;
                }

            }
            // Each field is followed by "00". For example, posX 10, posY 20, sMode "1" and file
            // "a.png" give "10002000100a.png00".
            cmd = Common.EncodeStringToBytes(Convert.ToString(posX) + "00" + Convert.ToString(posY) + "00" + sMode + "00" + file + "00");

            if (cmd.Length < 1)
            {
                return RETURN_CODE.RETURN_CODE_RESPONSE_FAIL;
            }


            RETURN_CODE ret = IDTechComm.sendCommand(cmd, ref response, true, 5000);

            if (ret != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return ret;
            }

            int offset = 0;

            // The reply is parsed the same way as in lcd_setBackgroundImage: the status is at
            // index 6, or at 7 when byte 5 is 0x2A or 0x00 in a reply longer than 7 bytes.
            if (response.Length > 7)
            {
                if ((response[5] == 0x2A) || (response[5] == 0x00))
                {
                    offset = 1;
                }
            }

            if ((response != null) && (response.Length > 6) && (response[6 + offset] != 0))
            {
                return Common.getIDGError(response[5], response[6 + offset]);
            }

            // Success is again reported as TRANS_SUCCESS.
            ret = RETURN_CODE.RETURN_CODE_TRANS_SUCCESS;

            return ret;
        }
    }
}
