/*
 * Public static PIN-pad entry points (PIN prompt, pass-through mode, PIN cancel, beep, PAN entry
 * and PIN capture) mostly share one pattern: an empty ip is replaced by IDT_Device._ip,
 * Profile.getComm finds the connection for the current device and connection type, a missing
 * connection returns RETURN_CODE_NO_COM_PORT, and the call is forwarded to the per-ip instance
 * from classDict together with that comm. The instance methods validate arguments, register
 * callbacks on the comm, build a byte command and send it, then read the reply for a status byte.
 * On success they set flags on the shared IDTechComm and start its timeout, which the cancel path
 * later clears; IDT_Device._timeout is also written as process-wide state.
 */
using System;
using IDTechSDK;
using System.Timers;
using System.Text;
using System.Media;

namespace L100_pin
{
    partial class IDTech_pin
    {
        /// <summary>
        /// Prompt user to enter in thier PIN.
        /// </summary>
        /// <param name="message">Optional message to display to user.</param>
        /// <param name="signature">The signature buffer.</param>
        /// <param name="ip">ip address</param>
        /// <param name="inputCallback">The callback when the PIN number is input by the user.</param>
        /// <param name="failureCallback">The callback when an error occurs.</param>
        /// <param name="timeoutCallback">The callback when the PIN input has timed out.</param>
        /// <param name="cancelPromptCallback">the callback when this transaction is canceled.</param>
        /// <returns>The error code if any.</returns>
        private RETURN_CODE pin_promptForAmount(int timeout, int minLen, int maxLen, string message, byte[] signature, string ip,
            SwipeCallback inputCallback, FailureCallback failureCallback, TimeoutCallback timeoutCallback,
            CancelPromptCallback cancelPromptCallback, IDTechComm currentComm)
        {
            // After executeCommand, the ref'd command array rather than this buffer is parsed
            // below as the reader's reply.
            byte[] responseData = new byte[1];

            // A nonzero timeout below the minimum is raised to it, while zero is kept and means no
            // PIN timer is started on success.
            if (timeout < (int)PIN_CONSTANTS.PIN_TIMEOUT_MIN && timeout != 0)
            {
                timeout = (int)PIN_CONSTANTS.PIN_TIMEOUT_MIN;
            }

            // Callbacks are cleared and re-registered before any validation, so the new ones stay
            // registered even when an error code is returned below.
            currentComm.clearAllCallbacks();
            currentComm.pinInputCallback = inputCallback;
            currentComm.pinFailureCallback = failureCallback;
            currentComm.pinTimeoutCallback = timeoutCallback;
            currentComm.pinCancelPromptCallback = cancelPromptCallback;

            if (message == null) message = "";


            
            // The signature must be present and exactly 128 bytes, because a fixed SIGNATUE_SIZE
            // block is copied from it into the command.
            if (signature == null)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL; // no signatrue
            }

            if (signature.Length != 128)
            {
                return RETURN_CODE.RETURN_CODE_FA_FAIL; // wrong signature length
            }

            // Because of the clamp above, only a timeout above the maximum can reach the error
            // return here; zero is let through.
            if (timeout < (int)PIN_CONSTANTS.PIN_TIMEOUT_MIN || timeout > (int)PIN_CONSTANTS.PIN_TIMEOUT_MAX)
            {
                if(timeout != 0)
                    return RETURN_CODE.RETURN_CODE_FG_FAIL; // time out of range
            }

            // set to caps
            if (timeout > (int)PIN_CONSTANTS.PIN_TIMEOUT_MAX)
            {
                timeout = (int)PIN_CONSTANTS.PIN_TIMEOUT_MAX;
            }

            if (message == null) message = "";

            // The message goes out as ASCII, so with .NET's default fallback any non-ASCII
            // character is sent as '?'.
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(message);

            // This is armed before the command is sent; the reader-error branch below calls
            // cancelWaitForAdditionalData to undo it.
            IDTechComm.waitForAdditionalData(IDT_Device.getDeviceType() == Common.device_type.DYNAMAX_USB, "");

            // needed for proper concurrent timeout behavior
            IDT_Device._timeout = timeout;

            // Layout is sub-command, maxLen, minLen, the message bytes, then the signature block;
            // for example, a five-character message gives 3 + 5 + SIGNATUE_SIZE bytes.
            byte[] command = new byte[3 + buffer.Length + (int)PIN_CONSTANTS.SIGNATUE_SIZE];

            // Formatting the command string for execution
            int offset = 0;
            command[offset] = (byte)PIN_CONSTANTS.PIN_SUB_COMMAND;
            offset += sizeof(byte);     // 1
            // Lengths are cast to a byte, so values above 255 wrap (300 is sent as 44).
            command[offset] = (byte)maxLen;
            offset += sizeof(byte);     // 1
            command[offset] = (byte)minLen;
            offset += sizeof(byte);     // 1

            //copy message
            if (buffer.Length != 0)
            {
                Array.Copy(buffer, 0, command, offset, buffer.Length);
                offset += buffer.Length;
            }

            // The signature is written directly after the message, or after minLen when the
            // message is empty.
            Array.Copy(signature, 0, command, offset, (int)PIN_CONSTANTS.SIGNATUE_SIZE);

            if (responseData.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_FA_FAIL;
            }

            RETURN_CODE r = currentComm.executeCommand(responseData, ref command,
                IDT_Device.getDeviceType() == Common.device_type.DYNAMAX_USB || true, Common.PARSE_OPTIONS.RESPONSE_NO_WAIT);

            // A one-byte reply is skipped, and only longer replies are checked for a status byte.
            if (command != null && command.Length != 1)
            {
                int offs = 0;

                // If byte 2 is zero or byte 3 is 0x1f, the status sits two bytes further on; for
                // example, a 7-byte reply with byte 2 equal to zero is read at index 6 instead of
                // 4.
                if (command.Length > 3)
                {
                    if (command[2] == 0 || command[3] == 0x1f)
                    {
                        offs = 2;
                    }
                }

                // A nonzero status ends the wait for more data and is mapped with byte 2 as the
                // command context.
                if (command.Length > 4 + offs && command[4 + offs] != 0)
                {
                    IDTechComm.cancelWaitForAdditionalData("");

                    return Common.getIDGError(command[2], command[4 + offs]);
                }
            }

            // pinpadEvent marks an active PIN prompt that pin_cancelPINEntry later clears; the
            // timer runs only for a positive timeout.
            if (r == RETURN_CODE.RETURN_CODE_OK && currentComm != null)
            {
                currentComm.pinpadEvent = true;
                if (timeout > 0)
                {
                    currentComm.startPINTimeout(timeout);
                }
            }

            return r;
        }

        /// <summary>
        /// passThroughMode, when passThrough is enabled, the reader will pass back (without processing) 
        /// the commands it doesn't recognize to the host receipient. defautl is no passThrough
        /// </summary>
        /// <param name="enable">passthrough enable</param>
        public static RETURN_CODE pin_passThoughMode(bool enable)
        {
            byte[] response = new byte[1];
            byte[] start = new byte[2];

            if (start.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_FA_FAIL;
            }

            // The start bytes go through the static IDTechComm.sendCommand rather than a per-ip
            // comm object.
            RETURN_CODE r = IDTechComm.sendCommand(start, ref response, IDT_Device.getDeviceType() == Common.device_type.DYNAMAX_USB, "");

            // A transport failure is returned as is; otherwise the first response byte decides the
            // outcome.
            if (r != RETURN_CODE.RETURN_CODE_OK)
            {
                return r;
            }
            else if (response[0] != 0x00)
            {
                if ((response.Length == 2 || response.Length == 3) && response[0] == 0x00)
                {
                    return (RETURN_CODE)((response[1] << 8) + response[2]);
                }
                else
                {
                    return RETURN_CODE.RETURN_CODE_FA_FAIL;
                }
            }

            return r;
        }

        /// <summary>
        /// Cancels the current PIN entry request.
        /// You can call this from another thread if this getPinEntry has blocked.
        /// </summary>
        /// <param name="ip"></param>
        public static RETURN_CODE pin_cancelPINEntry(string ip)
        {
            // Only an empty string is replaced by the default address; a null ip is passed on to
            // Profile.getComm unchanged.
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;

            IDTechComm currentComm = Profile.getComm(
                IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);

            if (currentComm == null)
                return RETURN_CODE.RETURN_CODE_NO_COM_PORT;

            // classDict(ip) selects the instance for this address, so cancel state is cleared on
            // that instance's comm.
            return classDict(ip).pin_cancelPINEntry(ip, currentComm);
        }

        /// <summary>
        /// Cancels the current PIN entry request.
        /// You can call this from another thread if this getPinEntry has blocked.
        /// </summary>
        /// <param name="ip"></param>
        private RETURN_CODE pin_cancelPINEntry(string ip, IDTechComm currentComm)
        {
            // The transaction is cancelled before any flags are touched or a byte is sent.
            IDTechComm.transactionCancel("");
            if (currentComm != null)
            {
                // The prompt flags are cleared only when a PIN prompt was marked active, but
                // timeoutValid is cleared in every case.
                if (currentComm.pinpadEvent)
                {
                    currentComm.pinpadEvent = false;
                    currentComm._waitForSecondResponse = false;
                }
                currentComm.timeoutValid = false;
            }
            // Listening on this comm is paused before the cancel command is written.
            Profile.pauseListen(currentComm);
            byte[] response = new byte[1];
            byte[] cancelPIN = new byte[2];
            // The constant's hex text is parsed into bytes; a result shorter than two bytes is
            // treated as a malformed command.
            cancelPIN = Common.getByteArray(PIN_CONSTANTS.PIN_GETPININPUT.ToString("x"));

            // check for an incorrectly formed command
            if (cancelPIN.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_FA_FAIL;
            }

            RETURN_CODE r = currentComm.executeCommand(cancelPIN, ref response,
                IDT_Device.getDeviceType() == Common.device_type.DYNAMAX_USB, Common.PARSE_OPTIONS.RESPONSE_NO_WAIT);

            // Only a send failure returns a different code.
            if (r != RETURN_CODE.RETURN_CODE_OK)
            {
                return r;
            }

            // After a successful send, the method waits the device's configured PIN-cancel purge
            // time and returns RETURN_CODE_CMD_CANCEL instead of OK, so callers see the cancel
            // code when the cancel worked.
            Common.pause(IDT_Device.getPinCanclelPurgeTime());


            return RETURN_CODE.RETURN_CODE_CMD_CANCEL;
        }

        /// <summary>
        /// Send a beep command to the reader.
        /// </summary>
        /// <param name="frequency">The frequency to beep at in Hz.</param>
        /// <param name="duration">The duration to beep.</param>
        /// <param name="ip">ip address</param>
        public static RETURN_CODE pin_sendBeep(int frequency, int duration, string ip)
        {
            // Same address resolution and connection lookup as the other public wrappers.
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;
            IDTechComm currentComm = Profile.getComm(
                IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (currentComm == null)
                return RETURN_CODE.RETURN_CODE_NO_COM_PORT;
            return classDict(ip).pin_sendBeep(frequency, duration, ip, currentComm);
        }

        /// <summary>
        /// Frequency and duration are checked against separate ranges with distinct codes (AA for
        /// frequency, AB for duration), and two commands are sent in sequence.
        /// </summary>
        private RETURN_CODE pin_sendBeep(int frequency, int duration, string ip, IDTechComm currentComm)
        {
            byte[] response = new byte[1];
            byte[] command = new byte[2];

            if (frequency < (int)PIN_CONSTANTS.PIN_PINPAD_BEEP_FREQ_MIN || frequency > (int)PIN_CONSTANTS.PIN_PINPAD_BEEP_FREQ_MAX)
            {
                return RETURN_CODE.RETURN_CODE_AA_FAIL;
            }

            if (duration < (int)PIN_CONSTANTS.PIN_PINPAD_BEEP_DUR_MIN || duration > (int)PIN_CONSTANTS.PIN_PINPAD_BEEP_DUR_MAX)
            {
                return RETURN_CODE.RETURN_CODE_AB_FAIL;
            }

            // Indexes 0 to 3 are read from each of these arrays, so each value is written as four
            // hex digits. For example, 1000 is formatted as "03e8" before conversion.
            byte[] freqBytes = Common.getByteArray(Common.stringToHexString(frequency.ToString("x4")));
            byte[] durBytes = Common.getByteArray(Common.stringToHexString(duration.ToString("x4")));
            // Command bytes are the beep sub-command, three fixed bytes, four frequency bytes and
            // four duration bytes, 12 bytes in all.
            command = new byte[] { (byte)PIN_CONSTANTS.PIN_PINPAD_BEEP, 0x04, 0x56, 0x54, freqBytes[0],
                freqBytes[1], freqBytes[2], freqBytes[3], durBytes[0], durBytes[1], durBytes[2], durBytes[3] };

            // check for an incorrectly formed command
            if (command.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_FA_FAIL;
            }

            RETURN_CODE r = RETURN_CODE.RETURN_CODE_FA_FAIL;

            // This two-byte command is sent first through the static sender, and a failure there
            // returns before the beep command is sent.
            byte[] mustSendEncBeep = new byte[2] { 0x38, 0x28 };
            r = IDTechComm.sendCommand(mustSendEncBeep, ref response,
                IDT_Device.getDeviceType() == Common.device_type.DYNAMAX_USB, "");
            if (r != RETURN_CODE.RETURN_CODE_OK)
            {
                return r;
            }
            // The beep itself goes through this instance's comm without waiting for a parsed
            // response.
            r = currentComm.executeCommand(command, ref response,
                IDT_Device.getDeviceType() == Common.device_type.DYNAMAX_USB, Common.PARSE_OPTIONS.RESPONSE_NO_WAIT);

            // As in the pass-through method, a send failure is returned directly and the first
            // response byte is then checked.
            if (r != RETURN_CODE.RETURN_CODE_OK)
            {
                return r;
            }
            else if (response[0] != 0x00)
            {
                if ((response.Length == 2 || response.Length == 3) && response[0] == 0x00)
                {
                    return (RETURN_CODE)((response[1] << 8) + response[2]);
                }
                else
                {
                    return RETURN_CODE.RETURN_CODE_FA_FAIL;
                }
            }

            return r;
        }

        /// <summary>
        /// Starts a PAN entry request on the reader.
        /// </summary>
        public static RETURN_CODE pin_getPanEntry(bool csc, bool expDate, bool ADR, bool ZIP, bool mod10CK,
            ushort timeout, bool encPANOnly, string ip, SwipeCallback cb, TimeoutCallback tcb, CancelPromptCallback cbc)
        {
            // Same address resolution as above, with all PAN options forwarded unchanged.
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;
            IDTechComm currentComm = Profile.getComm(
                IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (currentComm == null)
                return RETURN_CODE.RETURN_CODE_NO_COM_PORT;
            return classDict(ip).pin_getPanEntry(csc, expDate, ADR, ZIP, mod10CK, timeout,
                encPANOnly, ip, cb, tcb, cbc, currentComm);
        }

        /// <summary>
        /// Builds a four-byte card-entry command and, on success, starts a swipe timeout on the
        /// comm.
        /// </summary>
        private RETURN_CODE pin_getPanEntry(bool csc, bool expDate, bool ADR, bool ZIP, bool mod10CK,
            ushort timeout, bool encPANOnly, string ip, SwipeCallback cb, TimeoutCallback tcb, CancelPromptCallback cbc, IDTechComm comm)
        {
            byte[] response = new byte[1];
            byte[] command = new byte[6];

            // needed for proper concurrent timeout behavior
            IDT_Device._timeout = timeout;

            if (comm != null)
            {
                // The MSR callback gets (card, ip) and calls the caller's SwipeCallback as (ip,
                // card); null callbacks stay null.
                comm.msrCallback = cb == null ? null : new MSRCallBack((card, msrIp) => cb(msrIp, card));
                comm.msrTimeoutCallback = tcb == null ? null : new MSRTimeoutCallBack(tcb);
                comm.msrCancelPromptCallback = cbc;
            }

            // Encrypted output is always set, and each true flag ORs in one more request bit.
            byte option = (byte)MSR_OPTION.MSR_ENCRYPTED_OUTPUT_ENABLED;

            if (csc)
            {
                option |= (byte)MSR_OPTION.MSR_REQUEST_CARD_SEC_CODE;
            }

            if (expDate)
            {
                option |= (byte)MSR_OPTION.MSR_REQUEST_EXP_DATA;
            }

            if (ADR)
            {
                option |= (byte)MSR_OPTION.MSR_REQUEST_ADR_DATA;
            }

            if (ZIP)
            {
                option |= (byte)MSR_OPTION.MSR_REQUEST_ZIP_DATA;
            }

            if (mod10CK)
            {
                option |= (byte)MSR_OPTION.MSR_PAN_MOD10_CHECK_ENABLED;
            }

            // The ushort timeout is sent big-endian, so 30 seconds becomes 0x00 0x1E on any host.
            byte[] timeoutB = System.BitConverter.GetBytes(timeout);

            if (System.BitConverter.IsLittleEndian)
                Array.Reverse(timeoutB);

            byte[] time = timeoutB;

            // Layout is timeout high byte, timeout low byte, the option bits and the data format.
            command = new byte[]
            {
                time[0], time[1],
                option,
                (byte)MSR_DATA_FORMAT.MSR_DATA_FORMAT_ENCRYPTED
            };

            // encPANOnly replaces the data-format byte with the encrypted-PAN variant.
            if (encPANOnly)
            {
                command[3] = (byte)MSR_DATA_FORMAT.MSR_DATA_FORMAT_ENCRYPTED_PAN_AND_END_SENT;
            }

            if (response.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_FA_FAIL;
            }

            RETURN_CODE r = comm.executeCommand(response, ref command,
                IDT_Device.getDeviceType() == Common.device_type.DYNAMAX_USB, Common.PARSE_OPTIONS.RESPONSE_NO_WAIT);

            // An ACK counts as success for the checks below.
            if (r == RETURN_CODE.RETURN_CODE_ACK)
            {
                r = RETURN_CODE.RETURN_CODE_OK;
            }

            // If the reply begins with 0x00 or 0x20, its status is one byte later, at index 3
            // instead of 2.
            int errorOffset = 0;

            if (command.Length > 1)
            {
                if (command[0] == 0x00 || command[0] == 0x20)
                {
                    errorOffset = 1;
                }
            }

            if (command.Length > 2 + errorOffset)
            {
                // A nonzero status is mapped with the reply's first byte as context and returned,
                // so the swipe timeout below is not started.
                if (command[2 + errorOffset] != 0)
                {
                    return Common.getIDGError(command[0], command[2 + errorOffset]);
                }
            }

            // On success manual entry is cleared, emvEvent is set and the swipe timeout is started
            // with the same timeout, including zero, unlike the PIN prompt, which skips a zero
            // timer.
            if (r == RETURN_CODE.RETURN_CODE_OK && comm != null)
            {
                comm.manual = false;
                comm.emvEvent = true;
                comm.startSwipeTimeout(timeout);
            }

            return r;
        }

        /// <summary>
        /// Resolves the address and connection like the other wrappers, then forwards every
        /// PIN-capture argument unchanged to this ip's instance together with the comm.
        /// </summary>
        public static RETURN_CODE pin_capturePin(int timeout, int type, string PAN, int minPIN, int maxPIN, string message, string ip,
            SwipeCallback inputCallback, FailureCallback failureCallback, TimeoutCallback timeoutCallback, CancelPromptCallback cancelPromptCallback)
        {
            if (ip != null && ip.Length == 0)
                ip = IDT_Device._ip;
            IDTechComm currentComm = Profile.getComm(
                IDT_Device.getDeviceType(), IDT_Device.getConnectionType(), ip);
            if (currentComm == null)
                return RETURN_CODE.RETURN_CODE_NO_COM_PORT;
            return classDict(ip).pin_capturePin(timeout, type, PAN, minPIN, maxPIN, message, ip,
                inputCallback, failureCallback, timeoutCallback, cancelPromptCallback, currentComm);
        }
    }
}
