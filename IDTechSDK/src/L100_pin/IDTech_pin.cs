/*
 * Sends PIN-pad prompt commands to an IDTech device and records their outcome on the device's comm
 * object. The public static methods resolve the comm for the given IP, using the device's stored
 * IP when the argument is empty. Most of them then forward to a private instance method on the
 * object returned by classDict(ip). The instance methods register the caller's callbacks, check
 * the parameters and pack a binary command (function, lengths, display text, 20-byte signature,
 * timeout). They send it through executeCommand, read the reply's status bytes and set pinpadEvent
 * on the comm when the prompt succeeds. pin_promptForKeyInputEnc instead builds a hex command
 * string and sends it through the static IDTechComm.sendCommand.
 */
using System;
using System.Text;
using IDTechSDK;

namespace L100_pin
{
    partial class IDTech_pin
    {
        #region IPIN PinVerificationProtocol_typ_PINpad_Supported

        #region Public


        /// <summary>
        /// Accepts only 4 &lt;= minLen &lt;= maxLen &lt;= 12 and a non-null message; anything else
        /// returns BAD_PARAMETER before anything is sent to the device.
        /// </summary>
        public static RETURN_CODE pin_promptForKeyInputEnc(
            byte[] message, bool maskInput, int minLen, int maxLen)
        {
            // The comm is fetched here but is used only at the end, to set pinpadEvent once the
            // device accepts the prompt.
            IDTechComm currentComm = IDTechComm.currentComm("");

            // The 60-second timeout is fixed: it sets the listen timeout in milliseconds and is
            // stored in IDT_Device._timeout.
            int timeoutSec = 60;
            byte[] result = new byte[12];
            byte[] com = new byte[16];

            if (message == null)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// message can't be null
            }
            if (minLen > maxLen)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// min can't exceed max
            }
            if (maxLen > 12)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// max can't exceed buffer
            }
            if (minLen < 4)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// min can't be less than pin
            }

            // Validate the timer - covert timeout to Sec
            IDTechComm.setListenTimeout(timeoutSec * 1000, "");
            // Additional-data waiting is switched off and then switched back on before the send,
            // so the state in force during sendCommand is waiting enabled.
            IDTechComm.waitForAdditionalData(false, ""); // no wait for altirisKeyBank purpose, else data will be dropped!!
            IDT_Device._timeout = timeoutSec;

            // we don't care about cancel callback - there shouldn't be one
            IDTechComm.waitForAdditionalData(true, "");

            // Decimal 65 and 66 format as hex "41" and "42", the same mask and no-mask function
            // bytes that pin_promptForNumericKey writes directly.
            int maskChars = maskInput ? 65 : 66;
            // Example: masked input, maxLen 12, minLen 4 gives the prefix "90410C04", followed by
            // the message bytes as hex.
            string sendDataString = "90" + maskChars.ToString("X2") + maxLen.ToString("X2") + minLen.ToString("X2") + Common.getHexStringFromBytes(message);

            com = Common.getByteArray(sendDataString);
            // The header is 4 bytes, so this rejects a message shorter than 12 bytes. An empty
            // message gives a 4-byte command and returns SEND_FAILED.
            if (com.Length < 16)
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAILED;
            }

            // send the command
            RETURN_CODE retVal;

            // sendCommand receives result by ref, so the response length tested below is the
            // device's reply, not the 12-byte array allocated above.
            retVal = IDTechComm.sendCommand(com, ref result, true, "");
            if (retVal != RETURN_CODE.RETURN_CODE_DO_SUCCESS)
            {
                return retVal;
            }

            // A reply counts as success only when it has at least two bytes and its second byte is
            // 0. Any other reply is decoded as an error below.
            if (result.Length == 1 || result[1] != 0)
            {
                if (result.Length == 2 || result.Length == 3)
                {
                    // A 3-byte reply ending in 0x4D returns its first two bytes as a code. For
                    // example, {0x01, 0x23, 0x4D} returns (RETURN_CODE)0x0123.
                    if (result.Length == 3 && result[2] == 0x4D)
                        return (RETURN_CODE)((result[0] << 8) + result[1]);
                }
                if (result.Length == 1 && result[0] == 0x4F)
                {
                    // A single 0x4F status is mapped into the 0x1000 range by adding result[0].
                    return (RETURN_CODE)((result[0] + 0x1000));
                }
                // Error replies that fit neither pattern above, such as a 2-byte reply, are
                // reported as a parsing failure.
                return RETURN_CODE.RETURN_CODE_RESPONSE_PARSING_FAILURE;
            }

            if (currentComm != null)
            {
                currentComm.pinpadEvent = true;
            }
            return retVal;
        }


        #endregion Public
        #endregion


        /*
         * class methods - static 
         */
        #region Public

        #region PIN

        public static RETURN_CODE pin_promptForInput(int messageID, Int16 timeout, string ip,
            SwipeCallback inputCallback, SwipeCallback swipeCallback, FailureCallback failureCallback,
            TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback)
        {
            // A null ip is left as null, while an empty string is replaced by the device's stored
            // IP. The same rule appears in each public wrapper below.
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm currentComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (currentComm == null)
            {
                return RETURN_CODE.RETURN_CODE_COMM_ERROR;
            }

            // The message ID is looked up as a stored secure message that supplies the function
            // byte, lengths, both display lines and the signature. An empty signature means the ID
            // did not resolve.
            SecureMessage secureMsg = pin_getSecureMessage(messageID, currentComm, ip);

            if (secureMsg.signature == null || secureMsg.signature.Length == 0)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_MESSAGE_ID;
            }

            return IDTech_pin.classDict(ip).pin_promptForNumericKeyWithSwipe(timeout, secureMsg.function,
                secureMsg.minLen, secureMsg.maxLen,
                secureMsg.line1, secureMsg.line2, secureMsg.signature, ip,
                inputCallback, swipeCallback, failureCallback, timeoutCallback, cancelPromptCallback, currentComm);
        }



        public static RETURN_CODE pin_promptForNumericKeyWithSwipe(Int16 timeout,
            byte function, int minLen, int maxLen,
            string line1, string line2, byte[] signature, string ip,
            SwipeCallback inputCallback, SwipeCallback swipeCallback, FailureCallback failureCallback,
            TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm currentComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (currentComm == null)
            {
                return RETURN_CODE.RETURN_CODE_COMM_ERROR;
            }

            // classDict(ip) selects the per-IP instance, and the resolved comm is passed along so
            // the instance method does not look it up again.
            return IDTech_pin.classDict(ip).pin_promptForNumericKeyWithSwipe(timeout, function, minLen, maxLen,
                line1, line2, signature, ip,
                inputCallback, swipeCallback, failureCallback, timeoutCallback, cancelPromptCallback, currentComm);
        }


        private RETURN_CODE pin_promptForNumericKeyWithSwipe(Int16 timeout,
            byte function, int minLen, int maxLen,
            string line1, string line2, byte[] signature, string ip,
            SwipeCallback inputCallback, SwipeCallback swipeCallback, FailureCallback failureCallback,
            TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback,
            IDTechComm currentComm
            )
        {
            byte[] result = new byte[128];

            // Any timeout below 5 except 0 becomes 5, negative values included. For example, 2
            // becomes 5 and -3 becomes 5, while 0 stays 0.
            if (timeout < 5)
            {
                if (timeout != 0)
                {
                    timeout = 5;		// if < 5 seconds, but not 0, set to 5;
                }
            }


            // Save off the callbacks
            currentComm.clearAllCallbacks();

            // clearAllCallbacks runs first, so only the handlers passed here stay registered on
            // this comm. They are set before the parameter checks that follow.
            currentComm.pinInputCallback = inputCallback;
            currentComm.pinSwipeCallback = swipeCallback;
            currentComm.pinFailureCallback = failureCallback;
            currentComm.pinTimeoutCallback = timeoutCallback;
            currentComm.pinCancelPromptCallback = cancelPromptCallback;
            currentComm._lastTransCancelled = false;

            // Validate the parameters
            if (line1 == null)
            {
                line1 = "";
            }
            if (line2 == null)
            {
                line2 = "";
            }
            if (line1.Length > 66)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// screen too big
            }
            if (line2.Length > 66)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// screen too big
            }
            if (signature == null)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// signature must be provided
            }
            // The signature is copied as exactly 20 bytes into the command below, so any other
            // length is refused here.
            if (signature.Length != 20)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// signature must be 20 chars exactly
            }
            if (timeout < 0)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// timeout out of range
            }

            // Convert strings to native characters
            byte[] screen1 = Encoding.ASCII.GetBytes(line1);
            // Encoding.ASCII turns each non-ASCII character into '?', so each screen keeps one
            // byte per character and the 66-character limits also bound the byte counts.
            byte[] screen2 = Encoding.ASCII.GetBytes(line2);

            // Validate the timer
            currentComm._setListenTimeout((timeout + 30) * 1000);
            // The listen window is the prompt timeout plus 30 seconds. For example, a timeout of 5
            // gives 35000 ms.
            currentComm.c_waitForAdditionalData(true);


            // Attempt to allocate command buffer big enough to hold string
            int bufferSize = 29 + screen1.Length;

            if (screen2.Length > 0)
            {
                bufferSize += screen2.Length + 2;
            }

            // The bytes written below total 26 + line1 bytes (plus 1 + line2 bytes when line2 is
            // present), so the last three bytes of the buffer remain zero.
            byte[] command = new byte[bufferSize];

            // build the command buffer
            int ptr = 0;
            command[ptr++] = function;
            command[ptr++] = (byte)maxLen;
            command[ptr++] = (byte)minLen;

            int length = 1;
            if (screen1 != null && screen1.Length > 0)
            {
                length += screen1.Length;
            }
            if (screen2 != null && screen2.Length > 0)
            {
                length += 1;
                length += screen2.Length;
            }
            // This byte counts one byte plus the line1 bytes, plus a separator byte and the line2
            // bytes when line2 is present. For "ENTER PIN" (9) and "AMOUNT" (6) it is 1 + 9 + 1 +
            // 6 = 17. The 66-character limits keep it at most 134, so the byte cast does not wrap.
            command[ptr++] = (byte)length;

            if (screen1.Length > 0)
            {
                Array.Copy(screen1, 0, command, ptr, screen1.Length);
                ptr += screen1.Length;
            }

            if (screen2.Length > 0)
            {
                // A zero byte separates the two screen lines, and it is written only when line2 is
                // present.
                command[ptr++] = 0;
                Array.Copy(screen2, 0, command, ptr, screen2.Length);
                ptr += screen2.Length;
            }

            Array.Copy(signature, 0, command, ptr, 20);
            ptr += 20;

            command[ptr++] = (byte)((timeout >> 8) & 0xFF);
            // The timeout is stored big-endian in two bytes. For example, 300 is written as 0x01
            // then 0x2C.
            command[ptr++] = (byte)(timeout & 0xFF);


            // Validate the length
            if (result.Length < 128)
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAILED;
            }

            // execute the command
            RETURN_CODE retVal;

            // executeCommand takes command by ref, and the code below reads the device reply from
            // that same variable.
            retVal = currentComm.executeCommand(result, ref command, true, 1);
            if (command != null && command.Length != 2)
            {
                int offset = 0;

                if (command.Length > 2)
                {
                    // A reply starting with 0x0C or 0x0B carries two leading bytes before its
                    // status pair, so the status is read two bytes later.
                    if (command[0] == 0x0C || command[0] == 0x0B)
                    {
                        offset = 2;
                    }
                }

                if (command.Length > (2 + offset))
                {
                    // A nonzero status byte stops the wait for further data and returns the two
                    // status bytes mapped through getIDGError. For example, {0x0C, x, 0x01, 0x05,
                    // ...} returns getIDGError(0x01, 0x05). Replies of exactly two bytes skip this
                    // check.
                    if (command[0 + offset] != 0x00)
                    {
                        // there was some sort of error
                        IDTechComm.cancelWaitForAdditionalData("");

                        // Convert from GAMMA error to IDG	
                        return (Common.getIDGError(command[0 + offset], command[1 + offset]));
                    }
                }
            }

            if (retVal == RETURN_CODE.RETURN_CODE_DO_SUCCESS && currentComm != null)
            {
                // pinpadEvent is set only when executeCommand succeeded and no error status was
                // found.
                currentComm.pinpadEvent = true;
            }

            return retVal;
        }

        public static RETURN_CODE pin_promptForNumericKey(int timeout,
            bool maskInput, int minLen, int maxLen, string message,
            byte[] signature, string ip,
            SwipeCallback inputCallback, FailureCallback failureCallback,
            TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm currentComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (currentComm == null)
            {
                return RETURN_CODE.RETURN_CODE_COMM_ERROR;
            }

            return IDTech_pin.classDict(ip).pin_promptForNumericKey(timeout, maskInput, minLen, maxLen,
                message, signature, ip,
                inputCallback, failureCallback, timeoutCallback, cancelPromptCallback, currentComm);
        }

        private RETURN_CODE pin_promptForNumericKey(int timeout,
            bool maskInput, int minLen, int maxLen, string message,
            byte[] signature, string ip,
            SwipeCallback inputCallback, FailureCallback failureCallback,
            TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback,
            IDTechComm currentComm
            )
        {
            byte[] result = new byte[128];

            if (timeout < 5)
            {
                if (timeout != 0)
                {
                    timeout = 5;		// if < 5 seconds, but not 0, set to 5;
                }
            }

            // Save off the callbacks
            currentComm.clearAllCallbacks();

            currentComm.pinInputCallback = inputCallback;
            currentComm.pinFailureCallback = failureCallback;
            currentComm.pinTimeoutCallback = timeoutCallback;
            currentComm.pinCancelPromptCallback = cancelPromptCallback;


            // Validate the parameters
            if (message == null)
            {
                message = "";
            }
            if (signature == null)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// signature must be provided
            }
            if (signature.Length != 20)
            {
                return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// IDTech_signature must be 20 chars
            }
            // After the rounding above, timeout is 0 or at least 5, so any value above 60 returns
            // BAD_PARAMETER and 0 passes through.
            if (timeout < 0 || timeout > 60)
            {
                if (timeout != 0)
                {
                    return RETURN_CODE.RETURN_CODE_BAD_PARAMETER;	// timeout out of range
                }
            }
            if (timeout > 60)
            {
                timeout = 60;
            }

            // Convert strings to native characters
            if (message == null)
            {
                message = "";
            }

            byte[] msg = Encoding.ASCII.GetBytes(message);

            // Validate the timer
            IDTechComm.setListenTimeout((timeout + 30) * 1000, "");
            // This path uses the static IDTechComm calls keyed by an empty string, not
            // currentComm, to set the listen window to timeout + 30 seconds and to enable waiting.
            // It also records the timeout in IDT_Device._timeout.
            IDTechComm.waitForAdditionalData(true, "");
            IDT_Device._timeout = timeout;

            // Attempt to allocate command buffer big enough to hold string
            byte[] command = new byte[23 + msg.Length];
            // The layout is function byte, maxLen, minLen, message bytes and the 20-byte
            // signature. That totals exactly 23 + message length, with no length byte and no
            // timeout field, unlike the swipe variant.
            int ptr = 0;

            if (maskInput)
            {
                // 0x41 requests masked input and 0x42 requests unmasked input.
                command[ptr++] = 0x41;
            }
            else
            {
                command[ptr++] = 0x42;
            }

            command[ptr++] = (byte)maxLen;
            command[ptr++] = (byte)minLen;

            if (msg.Length > 0)
            {
                Array.Copy(msg, 0, command, ptr, msg.Length);
                ptr += msg.Length;
            }

            Array.Copy(signature, 0, command, ptr, 20);

            // Validate the length
            if (result.Length < 128)
            {
                return RETURN_CODE.RETURN_CODE_SEND_FAILED;
            }

            // execute the command
            RETURN_CODE retVal;

            retVal = currentComm.executeCommand(result, ref command, true, 1);
            // The reply is read the same way as in pin_promptForNumericKeyWithSwipe: an optional
            // two-byte 0x0C/0x0B prefix, then a status pair whose nonzero first byte is mapped
            // through getIDGError.
            if (command != null && command.Length != 2)
            {
                int offset = 0;

                if (command.Length > 2)
                {
                    if (command[0] == 0x0C || command[0] == 0x0B)
                    {
                        offset = 2;
                    }
                }

                if (command.Length > (2 + offset))
                {
                    if (command[0 + offset] != 0x00)
                    {
                        // there was some sort of error
                        IDTechComm.cancelWaitForAdditionalData("");

                        // Convert from GAMMA error to IDG	
                        return (Common.getIDGError(command[0 + offset], command[1 + offset]));
                    }
                }
            }

            if (retVal == RETURN_CODE.RETURN_CODE_DO_SUCCESS && currentComm != null)
            {
                currentComm.pinpadEvent = true;
                if (timeout > 0)
                {
                    // Because the device command carries no timeout here, a positive timeout is
                    // started on the comm itself after a successful send. A timeout of 0 starts
                    // none.
                    currentComm.startPINTimeout(timeout);
                }
            }
            return retVal;
        }


        public static RETURN_CODE pin_promptForAmount(int timeout,
            int minLen, int maxLen, string message,
            byte[] signature, string ip,
            SwipeCallback inputCallback, FailureCallback failureCallback,
            TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback)
        {
            if (ip != null)
            {
                if (ip.Length == 0)
                {
                    ip = IDT_Device._ip;
                }
            }

            IDTechComm currentComm = Profile.getComm(IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (currentComm == null)
            {
                return RETURN_CODE.RETURN_CODE_COMM_ERROR;
            }

            // Resolves the comm the same way as the other wrappers, then forwards to the per-IP
            // instance's pin_promptForAmount with the resolved comm appended.
            return IDTech_pin.classDict(ip).pin_promptForAmount(timeout,
                minLen, maxLen, message, signature, ip,
                inputCallback, failureCallback, timeoutCallback,
                cancelPromptCallback, currentComm);
        }

        #endregion
        #endregion
    }
}
