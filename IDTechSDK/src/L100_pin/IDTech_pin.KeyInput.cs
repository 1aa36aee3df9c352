/*
 * Drives PIN-pad keypad prompts: PIN capture, reading a function key, keypress capture mode,
 * manual PAN entry and amount entry. Each method builds a command, sets the shared listen timeout
 * and IDT_Device._timeout, sends the command through IDTechComm and returns a RETURN_CODE. The
 * static pin_getFunctionKey resolves a connection for an ip and hands it to the per-instance
 * overload picked by classDict. PIN capture and function-key reads install four callbacks on the
 * connection before sending, then mark a pin-pad event and start a PIN timeout, so their results
 * arrive through those callbacks. The other three methods decode the short reply themselves.
 */
using System;
using System.Text;
using IDTechSDK;

namespace L100_pin
{
    partial class IDTech_pin
    {
        /// <summary>
        /// Builds a PIN-capture request from the card number and message, sends it on the given
        /// connection and, if it is accepted, arms the PIN timeout. The ip argument is not read
        /// here.
        /// </summary>
        private RETURN_CODE pin_capturePin(int timeout, int type, string PAN, int minPIN, int maxPIN, string message,
            string ip, SwipeCallback inputCallback, FailureCallback failureCallback, TimeoutCallback timeoutCallback,
            CancelPromptCallback cancelPromptCallback, IDTechComm currentComm)
        {
            // Validate input parameters
            if (timeout < 10) // Deal with 0.1 second timeout
            {
                // Any nonzero value below 10 becomes 9, negatives included (for example 5 or -3
                // both become 9). The range check below therefore rejects only values above 2550.
                if (timeout != 0)
                {
                    timeout = 9;
                }
            }
            if (timeout < 0 || timeout > 2550) // Return error (Auto or user input timeout) that it isn't between 0.1s and 255s
            {
                if (timeout != 0) // 0 timeout is auto input, return correct response
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
                }
            }
            // Values from 256 to 2550 are clamped, so 1000 becomes 255, while 3000 has already
            // returned an error above.
            if (timeout > 255) // Any other value is rounded down to 255
            {
                timeout = 255;
            }
            // The callbacks are replaced on the connection before the command goes out, so the
            // reply to this request is routed to the four passed in.
            currentComm.clearAllCallbacks();
            currentComm.pinInputCallback = inputCallback;
            currentComm.pinFailureCallback = failureCallback;
            currentComm.pinTimeoutCallback = timeoutCallback;
            currentComm.pinCancelPromptCallback = cancelPromptCallback;

            // Execute command
            byte[] commandBuffer = new byte[1024];
            // A null PAN or message is treated as empty, which gives a zero length byte and no
            // copied data.
            if (PAN == null)
            {
                PAN = "";
            }
            byte[] PANBytes = ASCIIEncoding.ASCII.GetBytes(PAN);
            if (message == null)
            {
                message = "";
            }
            byte[] messageBytes = ASCIIEncoding.ASCII.GetBytes(message);
            // The listen timeout is ten times the normalized value, so 255 gives 2550 and 9 gives
            // 90.
            IDTechComm.setListenTimeout(timeout * 10, "");
            IDTechComm.waitForAdditionalData(false, "");
            IDT_Device._timeout = timeout;
            // Payload layout: type, PAN length, PAN, maxPIN, minPIN, message length, message. For
            // example, PAN "1234" with no message gives 5 + 4 + 0 = 9 bytes: type, 0x04, the four
            // ASCII digits, max, min, 0x00.
            byte[] commandData = new byte[5 + PANBytes.Length + messageBytes.Length];
            int index = 0;
            commandData[index++] = (byte)type;
            commandData[index++] = (byte)PANBytes.Length;
            if (PANBytes.Length > 0)
            {
                Array.Copy(PANBytes, 0, commandData, index, PANBytes.Length);
                index += PANBytes.Length;
            }
            // Maximum length goes before minimum, the same order pin_promptForAmountInput uses.
            commandData[index++] = (byte)maxPIN;
            commandData[index++] = (byte)minPIN;
            commandData[index++] = (byte)messageBytes.Length;
            if (messageBytes.Length > 0)
            {
                Array.Copy(messageBytes, 0, commandData, index, messageBytes.Length);
                index += messageBytes.Length;
            }
            if (commandBuffer.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            RETURN_CODE retCode = currentComm.executeCommand(commandData, ref commandBuffer, false, 0);

            // Set event & timeout after executing the command
            if (retCode == RETURN_CODE.RETURN_CODE_DO_SUCCESS && currentComm != null)
            {
                // Success here only means the command was accepted. With timeout 0 no PIN timeout
                // is started.
                currentComm.pinpadEvent = true;
                if (timeout > 0)
                {
                    currentComm.startPINTimeout(timeout);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Resolves the connection for the device's current type and connection type, then forwards
        /// to the instance overload. It returns a connection error when no connection is found.
        /// </summary>
        public static RETURN_CODE pin_getFunctionKey(int timeout, string ip, SwipeCallback inputCallback,
            FailureCallback failureCallback, TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback)
        {
            // An empty ip is replaced by the stored device ip; a null ip is passed on unchanged.
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }
            IDTechComm currentComm = Profile.getComm(IDT_Device.getDeviceType(),
                IDT_Device.getConnectionType(), ip);
            if (currentComm == null)
            {
                return RETURN_CODE.RETURN_CODE_CONNECTION_ERR;
            }
            // classDict(ip) picks the IDTech_pin instance that handles this ip.
            return classDict(ip).pin_getFunctionKey(timeout, ip, inputCallback, failureCallback, timeoutCallback,
                cancelPromptCallback, currentComm);
        }

        /// <summary>
        /// Requests a function-key press on the given connection, with the reply delivered through
        /// the four callbacks installed below.
        /// </summary>
        private RETURN_CODE pin_getFunctionKey(int timeout, string ip, SwipeCallback inputCallback,
            FailureCallback failureCallback, TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback,
            IDTechComm currentComm)
        {
            // Execute command
            byte[] commandBuffer = new byte[3];
            byte[] commandBytes = new byte[2];

            // Validate input parameters
            if (timeout < 10) // Deal with 0.1 second timeout
            {
                if (timeout != 0)
                {
                    timeout = 9;
                }
            }
            if (timeout < 0 || timeout > 2550) // Return error (Auto or user input timeout) that it isn't between 0.1s and 255s
            {
                if (timeout != 0) // 0 timeout is auto input, return correct response
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
                }
            }
            if (timeout > 255) // Any other value is rounded down to 255
            {
                timeout = 255;
            }

            // Whatever passed validation is overwritten, so every accepted timeout becomes 255 and
            // only values above 2550 change the result.
            timeout = 255; // Timeout set to maximum
            currentComm.clearAllCallbacks();
            currentComm.pinInputCallback = inputCallback;
            currentComm.pinFailureCallback = failureCallback;
            currentComm.pinTimeoutCallback = timeoutCallback;
            currentComm.pinCancelPromptCallback = cancelPromptCallback;

            IDTechComm.setListenTimeout(timeout * 10, "");
            IDTechComm.waitForAdditionalData(false, "");
            IDT_Device._timeout = timeout;
            // Of the methods here, only this one calls noResponse before sending.
            IDTechComm.noResponse("");
            // The command is given as hex text; the length check after it guards a short
            // conversion result.
            commandBytes = Common.getByteArray("0300");
            if (commandBytes.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            RETURN_CODE retCode = currentComm.executeCommand(commandBytes, ref commandBuffer, false, 0);

            // Set event & timeout after executing the command
            if (retCode == RETURN_CODE.RETURN_CODE_DO_SUCCESS && currentComm != null)
            {
                currentComm.pinpadEvent = true;
                if (timeout > 0)
                {
                    currentComm.startPINTimeout(timeout);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Sends "0301", or "030102" when showKeyValue is set, and decodes the reply directly
        /// instead of through callbacks.
        /// </summary>
        public static RETURN_CODE pin_setKeypressCapture(bool showKeyValue)
        {
            // Execute command
            byte[] commandBuffer = new byte[3];
            byte[] commandBytes = new byte[2];
            commandBytes = Common.getByteArray("0301");
            if (showKeyValue)
            {
                commandBytes = Common.getByteArray("030102"); // Show key value
            }
            if (commandBytes.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            // This uses the static sendCommand rather than a resolved connection, and no callbacks
            // are installed.
            RETURN_CODE retCode = IDTechComm.sendCommand(commandBytes, ref commandBuffer, false, "");
            if (retCode != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return retCode;
            }
            // Response rules: a first byte of 0x7F returns the send result unchanged. A 3- or
            // 4-byte reply with 0x00 second returns its last two bytes as a big-endian code, e.g.
            // 0x01, 0x02 gives 0x0102 = 258. A 2-byte reply ending 0x13 gives an extended error.
            // Anything else is an invalid response.
            if (commandBuffer[0] != 0x7F) // No timeout
            {
                if (commandBuffer.Length == 3 || commandBuffer.Length == 4) // Check that extra two bytes are data
                {
                    if (commandBuffer[1] == 0x00) // Success
                    {
                        return (RETURN_CODE)((commandBuffer[commandBuffer.Length - 2] << 8) + commandBuffer[commandBuffer.Length - 1]);
                    }
                }
                if (commandBuffer.Length == 2 && commandBuffer[1] == 0x13) // Extended error code
                {
                    // For example, a reply of 0x05, 0x13 returns RETURN_CODE_INVALID_EXTENDED_ERR
                    // + 5.
                    return (RETURN_CODE)((int)RETURN_CODE.RETURN_CODE_INVALID_EXTENDED_ERR + commandBuffer[0]);
                }
                return RETURN_CODE.RETURN_CODE_INVALID_RESPONSE_ERR;
            }
            return retCode;
        }

        /// <summary>
        /// Requests manual card-number entry and decodes the reply like pin_setKeypressCapture, but
        /// also sets connection flags on some outcomes.
        /// </summary>
        public static RETURN_CODE pin_getManualPanEntry(bool csc, bool ADR, bool ZIP)
        {
            // Execute command
            byte[] commandBuffer = new byte[100];
            byte[] commandBytes = new byte[3];
            IDTechComm currentComm = IDTechComm.currentComm("");
            IDTechComm.waitForAdditionalData(false, "");
            // The third byte counts the selected options instead of encoding which ones are
            // selected. Any two flags give 0x02 (csc with ZIP sends the same as ADR with ZIP), all
            // three give 0x03, and none gives 0x00.
            commandBytes = Common.getByteArray("030200");
            if (csc)
            {
                commandBytes[2]++;
            }
            if (ADR)
            {
                commandBytes[2]++;
            }
            if (ZIP)
            {
                commandBytes[2]++;
            }
            if (commandBytes.Length < 3)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            RETURN_CODE retCode = IDTechComm.sendCommand(commandBytes, ref commandBuffer, false, "");
            if (retCode != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return retCode;
            }
            // A decoded status or extended error returns without touching the connection flags.
            if (commandBuffer[0] != 0x7F) // No timeout
            {
                if (commandBuffer.Length == 3 || commandBuffer.Length == 4) // Check that extra two bytes are data
                {
                    if (commandBuffer[1] == 0x00) // Success
                    {
                        return (RETURN_CODE)((commandBuffer[commandBuffer.Length - 2] << 8) + commandBuffer[commandBuffer.Length - 1]);
                    }
                }
                if (commandBuffer.Length == 2 && commandBuffer[1] == 0x13) // Extended error code
                {
                    return (RETURN_CODE)((int)RETURN_CODE.RETURN_CODE_INVALID_EXTENDED_ERR + commandBuffer[0]);
                }
                // An unrecognized reply still marks a pin-pad event.
                if (currentComm != null)
                {
                    currentComm.pinpadEvent = true;
                }
                return RETURN_CODE.RETURN_CODE_INVALID_RESPONSE_ERR;
            }
            else
            {
                // On the 0x7F path both pinpadEvent and cardSwiped are set, and the send result is
                // returned.
                if (currentComm != null)
                {
                    currentComm.pinpadEvent = true;
                    currentComm.cardSwiped = true;
                }
            }
            return retCode;
        }

        /// <summary>
        /// Prompts for an amount using a secure message chosen by messageID (1 or 2) and languageID
        /// (2 or 3), with an entry length between minLen and maxLen.
        /// </summary>
        public static RETURN_CODE pin_promptForAmountInput(int messageID, int languageID, int minLen, int maxLen)
        {
            // Execute command
            byte[] commandBuffer = new byte[100];
            byte[] commandBytes = new byte[2];
            IDTechComm currentComm = IDTechComm.currentComm("");
            // The timeout takes no argument and is fixed at 255, so the listen timeout is always
            // 2550.
            int timeout = 255; // Timeout set to maximum

            // Validate input parameters
            if (messageID < 1 || messageID > 2)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            if (languageID < 2 || languageID > 3)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            // Together with the two checks below this requires 1 <= minLen <= maxLen <= 9. For
            // example, minLen 4 with maxLen 3 is rejected, and so is maxLen 10.
            if (minLen > maxLen)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            if (maxLen > 9)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            if (minLen < 1)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }

            IDTechComm.setListenTimeout(timeout * 10, "");
            IDTechComm.waitForAdditionalData(false, "");
            IDT_Device._timeout = timeout;
            IDTechComm.waitForAdditionalData(false, "");
            // Lengths are written as two hex digits each, maximum first. For example, maxLen 6 and
            // minLen 1 give "03090601" followed by the text from pin_getSecureMessage.
            commandBytes = Common.getByteArray("0309" + maxLen.ToString("X2") + minLen.ToString("X2") +
                pin_getSecureMessage(messageID, languageID));
            if (commandBytes.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR;
            }
            RETURN_CODE retCode = IDTechComm.sendCommand(commandBytes, ref commandBuffer, false, "");
            if (retCode != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return retCode;
            }
            if (commandBuffer[0] != 0x7F) // No timeout
            {
                if (commandBuffer.Length == 3 || commandBuffer.Length == 4) // Check that extra two bytes are data
                {
                    if (commandBuffer[1] == 0x00) // Success
                    {
                        return (RETURN_CODE)((commandBuffer[commandBuffer.Length - 2] << 8) + commandBuffer[commandBuffer.Length - 1]);
                    }
                }
                if (commandBuffer.Length == 2 && commandBuffer[1] == 0x13) // Extended error code
                {
                    return (RETURN_CODE)((int)RETURN_CODE.RETURN_CODE_INVALID_EXTENDED_ERR + commandBuffer[0]);
                }
                // An unrecognized reply marks a pin-pad event before returning the
                // invalid-response code.
                if (currentComm != null)
                {
                    currentComm.pinpadEvent = true;
                }
                return RETURN_CODE.RETURN_CODE_INVALID_RESPONSE_ERR;
            }
            // Reached only when the reply starts with 0x7F. The event flag is set and the send
            // result is returned.
            if (currentComm != null)
            {
                currentComm.pinpadEvent = true;
            }
            return retCode;
        }
    }
}
