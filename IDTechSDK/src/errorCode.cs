/*
 * Maps a RETURN_CODE to readable text in three stages. A static dictionary is tried first; it
 * holds the named codes and a few negative codes that have no enum name. Codes missing from it are
 * decoded by numeric range. Each range prints the low device byte, or its offset from a base, in
 * hex or decimal, and the first range that matches wins. Anything left gets a generic unknown-code
 * text, so getErrorString never returns null.
 */
using System;
using System.Collections.Generic;

namespace IDTechSDK
{
    public static partial class errorCode
    {
        /// <summary>
        /// Built once, when the class is first used. The collection initializer calls Add for each
        /// pair, so a repeated key throws during type initialization, and every later use of
        /// errorCode then fails with a TypeInitializationException. Two enum names that share one
        /// value count as a repeated key. Several codes map to the same text, such as "Failed";
        /// that is allowed, because only the keys must differ.
        /// </summary>
        private static readonly Dictionary<RETURN_CODE, string> texts = new Dictionary<RETURN_CODE, string>
        {
            { RETURN_CODE.RETURN_CODE_DO_SUCCESS, "Success" },
            { RETURN_CODE.AID_IS_EMPTY, "AID is empty" },
            { RETURN_CODE.AID_IS_INVALID, "AID is invalid" },
            { RETURN_CODE.AID_IS_NULL, "AID is missing" },
            { RETURN_CODE.AID_NAME_IS_NULL, "AID name is missing" },
            { RETURN_CODE.AID_PARAMETERS_ARE_EMPTY, "AID parameters are empty" },
            { RETURN_CODE.AMOUNT_IS_INVALID, "Amount is invalid" },
            { RETURN_CODE.AMOUNT_OTHER_IS_INVALID, "Other amount is invalid" },
            { RETURN_CODE.CAPK_IS_EMPTY, "CA public key is empty" },
            { RETURN_CODE.CAPK_IS_INVALID, "CA public key is invalid" },
            { RETURN_CODE.CAPK_IS_NULL, "CA public key is missing" },
            { RETURN_CODE.CRL_IS_EMPTY, "Certificate revocation list is empty" },
            { RETURN_CODE.CRL_IS_INVALID, "Certificate revocation list is invalid" },
            { RETURN_CODE.CRL_IS_NULL, "Certificate revocation list is missing" },
            { RETURN_CODE.DATA_VALUE_ERR, "Data value error" },
            { RETURN_CODE.DEVICE_BUSY, "Device is busy" },
            { RETURN_CODE.DEVICE_ERROR_DEVICE_MSG_STATUS, "Device reported an error in the message status" },
            { RETURN_CODE.DEVICE_SET_MAX_PAYLOAD_FAIL, "Setting the maximum payload failed" },
            { RETURN_CODE.DEVICE_TIMEOUT, "Device timed out" },
            { RETURN_CODE.EMV_CONFIGURATION_XML_CORRUPT, "EMV configuration XML is corrupt" },
            { RETURN_CODE.EMV_LOAD_PARAMS_ERROR, "Loading EMV parameters failed" },
            { RETURN_CODE.EMV_RESULT_TAGS_IS_EMPTY, "EMV result tags are empty" },
            { RETURN_CODE.EMV_RESULT_TAGS_IS_NULL, "EMV result tags are missing" },
            { RETURN_CODE.ENCRYPTION_FAILED_ERROR, "Encryption failed" },
            { RETURN_CODE.EXC_AlreadyMonitoring, "Already monitoring for input events" },
            { RETURN_CODE.EXC_COMMAND_INVALID, "Command is invalid" },
            { RETURN_CODE.EXC_UNKNOWN, "Unknown device or connection" },
            { RETURN_CODE.FAILED, "Failed" },
            { RETURN_CODE.HALTED_ERR, "Transaction halted" },
            { RETURN_CODE.IDG_BUFFER_OVERFLOW, "Buffer overflow" },
            { RETURN_CODE.IDG_COORDINATE_OUT_OF_BOUNDS, "Coordinate out of bounds" },
            { RETURN_CODE.IDG_INVALID_ALIGN, "Invalid alignment" },
            { RETURN_CODE.IDG_INVALID_FILENAME, "Invalid file name" },
            { RETURN_CODE.IDG_INVALID_FONT_ID, "Invalid font ID" },
            { RETURN_CODE.IDG_INVALID_TYPE, "Invalid type" },
            { RETURN_CODE.IDG_LABEL_WRONG_LENGTH, "Label has the wrong length" },
            { RETURN_CODE.IDG_LED_VALUE_INVALID, "LED value is invalid" },
            { RETURN_CODE.IDG_LOCATION_OUT_OF_RANGE, "Location out of range" },
            { RETURN_CODE.IDG_OBJECT_NOT_FOUND, "Object not found" },
            { RETURN_CODE.IDG_WRONG_COLOR_COUNT, "Wrong number of colors" },
            { RETURN_CODE.INTERNAL_ERROR, "Internal error" },
            { RETURN_CODE.INVALID, "Invalid" },
            { RETURN_CODE.KEY_IS_EMPTY, "Key is empty" },
            { RETURN_CODE.KEY_IS_INVALID, "Key is invalid" },
            { RETURN_CODE.KEY_IS_NULL, "Key is missing" },
            { RETURN_CODE.L100_EMV_READER_ERROR, "PIN pad EMV reader error" },
            { RETURN_CODE.L100_EMV_USER_SELECTED_CANCEL, "User selected cancel on the PIN pad" },
            { RETURN_CODE.LCD_FILE_NAME_INVALID, "LCD file name is invalid" },
            { RETURN_CODE.LCD_PARAM_INVALID, "LCD parameter is invalid" },
            { RETURN_CODE.LIST_IS_EMPTY, "List is empty" },
            { RETURN_CODE.LIST_IS_NULL, "List is missing" },
            { RETURN_CODE.NOT_READY, "Not ready" },
            { RETURN_CODE.NOT_SUPPORTED, "Not supported" },
            { RETURN_CODE.PARAMETER_ERROR, "Parameter error" },
            { RETURN_CODE.PARAM_INVALID_ERROR, "Parameter is invalid" },
            { RETURN_CODE.PIN_BLOCK_IS_EMPTY, "PIN block is empty" },
            { RETURN_CODE.PIN_BLOCK_IS_NULL, "PIN block is missing" },
            { RETURN_CODE.RC_LCD_Invalid_Args, "Invalid LCD arguments" },
            { RETURN_CODE.RC_LCD_Invalid_Command, "Invalid LCD command" },
            { RETURN_CODE.RC_LCD_Invalid_Xcord, "Invalid X coordinate" },
            { RETURN_CODE.RC_LCD_Invalid_Ycord, "Invalid Y coordinate" },
            { RETURN_CODE.RC_LCD_NO_Button_Event, "No button event" },
            { RETURN_CODE.RC_Unsupported, "Unsupported" },
            { RETURN_CODE.RETURN_CODE_AA_FAIL, "Beep frequency out of range" },
            { RETURN_CODE.RETURN_CODE_AB_FAIL, "Beep duration out of range" },
            { RETURN_CODE.RETURN_CODE_ACK, "Acknowledged" },
            { RETURN_CODE.RETURN_CODE_BACKLIGHT_PARAMETER_ERROR, "Backlight parameter error" },
            { RETURN_CODE.RETURN_CODE_BAD_COMMAND, "Bad command" },
            { RETURN_CODE.RETURN_CODE_BAD_DATA, "Bad data" },
            { RETURN_CODE.RETURN_CODE_BAD_FORMAT, "Bad format" },
            { RETURN_CODE.RETURN_CODE_BAD_LENGTH, "Bad length" },
            { RETURN_CODE.RETURN_CODE_BAD_PARAMETER, "Bad parameter" },
            { RETURN_CODE.RETURN_CODE_BAD_PARAMETER_AMOUNT, "Bad amount" },
            { RETURN_CODE.RETURN_CODE_BAD_PARAMETER_OTHER_AMOUNT, "Bad other amount" },
            { RETURN_CODE.RETURN_CODE_BAD_PARAMETER_TIMEOUT, "Bad timeout" },
            { RETURN_CODE.RETURN_CODE_BAD_VALUES, "Bad values" },
            { RETURN_CODE.RETURN_CODE_CMD_CANCEL, "Command cancelled" },
            { RETURN_CODE.RETURN_CODE_COMMS_ERROR_OFFLINE, "Communication error: offline" },
            { RETURN_CODE.RETURN_CODE_COMM_ERROR, "Communication error" },
            { RETURN_CODE.RETURN_CODE_CONNECTION_ERR, "Connection error" },
            { RETURN_CODE.RETURN_CODE_DISPLAY_PROPERTIES_IS_LESS_THEN_ZERO, "Display properties are below zero" },
            { RETURN_CODE.RETURN_CODE_DO_DEVICE_ENTERING_UPDATE_MODE, "Device is entering update mode" },
            { RETURN_CODE.RETURN_CODE_DO_FAIL, "Command failed" },
            { RETURN_CODE.RETURN_CODE_DO_NOTHING, "Nothing was done" },
            { RETURN_CODE.RETURN_CODE_ERROR_COMMAND_NOT_ACK, "Command not acknowledged" },
            { RETURN_CODE.RETURN_CODE_ERROR_GENERIC, "Generic error" },
            { RETURN_CODE.RETURN_CODE_ERROR_MSR_GENERIC, "Card reader (MSR) error" },
            { RETURN_CODE.RETURN_CODE_ERROR_PARAMETER_OUT_OF_RANGE, "Parameter out of range" },
            { RETURN_CODE.RETURN_CODE_ERROR_RETRIES, "Too many retries" },
            { RETURN_CODE.RETURN_CODE_ERR_TIMEOUT, "Timed out waiting for the device" },
            { RETURN_CODE.RETURN_CODE_FAIL, "Failed" },
            { RETURN_CODE.RETURN_CODE_FAILED, "Failed" },
            { RETURN_CODE.RETURN_CODE_FA_FAIL, "Parameter out of range" },
            { RETURN_CODE.RETURN_CODE_FG_FAIL, "Key type out of range" },
            { RETURN_CODE.RETURN_CODE_INPUT_INVALID, "Input is invalid" },
            { RETURN_CODE.RETURN_CODE_INVALID_EXTENDED_ERR, "Invalid extended error" },
            { RETURN_CODE.RETURN_CODE_INVALID_INPUT, "Invalid input" },
            { RETURN_CODE.RETURN_CODE_INVALID_MESSAGE_ID, "Invalid message ID" },
            { RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS, "Invalid parameters" },
            { RETURN_CODE.RETURN_CODE_INVALID_PARM_VALUES_ERR, "Invalid parameter values" },
            { RETURN_CODE.RETURN_CODE_INVALID_RESPONSE_ERR, "Invalid response" },
            { RETURN_CODE.RETURN_CODE_LENGTH_INVALID, "Length is invalid" },
            { RETURN_CODE.RETURN_CODE_NAK_TAG, "Device rejected the command (NAK)" },
            { RETURN_CODE.RETURN_CODE_NG, "Device answered not good" },
            { RETURN_CODE.RETURN_CODE_NG_DEVICE_NOT_RESPOND, "Device did not respond" },
            { RETURN_CODE.RETURN_CODE_NG_INVALID_PARAMETER, "Device rejected a parameter" },
            { RETURN_CODE.RETURN_CODE_NOT_INITIALIZED, "Not initialized" },
            { RETURN_CODE.RETURN_CODE_NOT_READY, "Device is not ready" },
            { RETURN_CODE.RETURN_CODE_NOT_SUPPORT, "Not supported by this device or connection" },
            { RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR, "No connection to the device" },
            { RETURN_CODE.RETURN_CODE_NO_COM_PORT, "No port for the device" },
            { RETURN_CODE.RETURN_CODE_OK_NEXT_COMMAND, "OK, the device waits for the next command" },
            { RETURN_CODE.RETURN_CODE_PARAM_INVALID, "Parameter is invalid" },
            { RETURN_CODE.RETURN_CODE_RESPONSE_FAIL, "Device answered with a failure" },
            { RETURN_CODE.RETURN_CODE_RESPONSE_OUT_OF_RANGE, "Response out of range" },
            { RETURN_CODE.RETURN_CODE_RESPONSE_PARSING_FAILURE, "Response could not be parsed" },
            { RETURN_CODE.RETURN_CODE_RESPONSE_TIMEOUT, "Response timed out" },
            { RETURN_CODE.RETURN_CODE_SEND_FAIL, "Sending to the device failed" },
            { RETURN_CODE.RETURN_CODE_SEND_FAILED, "Sending to the device failed" },
            { RETURN_CODE.RETURN_CODE_TEXT_STRING_IS_NULL, "Text is missing" },
            { RETURN_CODE.RETURN_CODE_TIMEOUT, "Timed out" },
            { RETURN_CODE.RETURN_CODE_UNKNOWN_ERROR, "Unknown error" },
            { RETURN_CODE.RETURN_CODE_UNSUPPORTED, "Unsupported" },
            { RETURN_CODE.RID_IS_INVALID, "RID is invalid" },
            { RETURN_CODE.RID_IS_NULL, "RID is missing" },
            { RETURN_CODE.TERMINALID_IS_INVALID, "Terminal ID is invalid" },
            { RETURN_CODE.TERMINAL_MAJOR_CONFIGURATION_IS_INVALID, "Terminal major configuration is invalid" },
            { RETURN_CODE.TIMEOUT_ERROR, "Timeout error" },
            { RETURN_CODE.TLV_IS_EMPTY, "TLV is empty" },
            { RETURN_CODE.TLV_IS_NULL, "TLV is missing" },
            { RETURN_CODE.TRANSACTION_PARAM_INVALID, "Transaction parameter is invalid" },
            { RETURN_CODE.TRANS_RESULT_NULL, "Transaction result is missing" },
            { RETURN_CODE.TRANS_RESULT_NULL_UNIMPLEMENTED, "Transaction result is not available" },
            { RETURN_CODE.UNKNOWN_ERROR, "Unknown error" },
            { (RETURN_CODE)(-1), "A required parameter is missing" },
            { (RETURN_CODE)(-2), "A parameter or command is too short" },
            { (RETURN_CODE)(-3), "Invalid parameter or unexpected reply" },
            { (RETURN_CODE)(-4), "A parameter is invalid or empty" },
            { (RETURN_CODE)(-5), "The command could not be built" },
            { (RETURN_CODE)(-6), "The reply carries no data" },
            { (RETURN_CODE)(-7), "The server address is invalid" },
            { (RETURN_CODE)(-23), "PIN is missing" },
            { (RETURN_CODE)(-24), "PIN is empty" },
        };

        /// <summary>
        /// A readable text for every code: the named codes and the fixed negative ones by name,
        /// the codes built from device bytes by their range (the byte values in hex), and any
        /// other code as an unknown code with its number.
        /// </summary>
        public static string getErrorString(RETURN_CODE rc)
        {
            // On a miss, TryGetValue leaves text null and the range checks take over. The table
            // wins over every range below, so a named code whose value falls in a range still gets
            // its own text.
            string text;
            if (texts.TryGetValue(rc, out text))
            {
                return text;
            }
            // Widened to long so that every range check below compares one integer. x is the
            // lowest byte, the detail that most ranges print; for example, 0x0C1A gives x = 0x1A.
            long code = (long)rc;
            int x = (int)(code & 0xFF);
            // As ints, the bounds are -16777216 and -16776961, which are the 256 values written
            // 0xFF0000nn, and the low byte nn is printed. For example, a code with the int value
            // 0xFF000012 gives "EMV transaction not started, device error 0x12".
            if (code >= unchecked((int)0xFF000000) && code <= unchecked((int)0xFF0000FF))
            {
                return string.Format("EMV transaction not started, device error 0x{0:X2}", x);
            }
            // A decimal range in which the offset from 2000 is printed, not x. For example, 2017
            // gives "PIN pad device error 17". Because it is tested before the final 1 to 0xFFFF
            // catch-all, it keeps these values from getting the generic device-status text.
            if (code >= 2000 && code <= 2255)
            {
                return string.Format("PIN pad device error {0}", code - 2000);
            }
            // Each value 0x0Cnn prints its low byte nn; for example, 0x0C03 gives "EMV transaction
            // ended with status 0x03". The 0x0D, 0x10, 0x91 and 0xE0 ranges below work the same
            // way with their own texts.
            if (code >= 0x0C00 && code <= 0x0CFF)
            {
                return string.Format("EMV transaction ended with status 0x{0:X2}", x);
            }
            if (code >= 0x0D00 && code <= 0x0DFF)
            {
                return string.Format("EMV transaction error 0x{0:X2}", x);
            }
            if (code >= 0x1000 && code <= 0x10FF)
            {
                return string.Format("PIN pad status 0x{0:X2}", x);
            }
            if (code >= 0x9100 && code <= 0x91FF)
            {
                return string.Format("EMV authentication or completion failed, result 0x{0:X2}", x);
            }
            // This range and the next one are separate. 0xE005 is an asynchronous status with low
            // byte 0x05, while 0x1E005 falls into the next range as an asynchronous error with
            // status 0xE0 and code 0x05.
            if (code >= 0xE000 && code <= 0xE0FF)
            {
                return string.Format("PIN pad asynchronous status 0x{0:X2}", x);
            }
            // Covers the whole 0x1nnnn span. The middle byte is printed as the status and the low
            // byte as the code, and the leading 1 is dropped. For example, 0x12345 gives status
            // 0x23 and code 0x45.
            if (code >= 0x10000 && code <= 0x1FFFF)
            {
                return string.Format("PIN pad asynchronous error, status 0x{0:X2}, code 0x{1:X2}", (code >> 8) & 0xFF, x);
            }
            // Up to 255 values just above RETURN_CODE_INVALID_EXTENDED_ERR carry an extended error
            // as their decimal offset from it, so the base plus 7 prints 7. The base itself is in
            // the table and never reaches here. Any of these values that an earlier range already
            // matched keeps that earlier text.
            if (code > (int)RETURN_CODE.RETURN_CODE_INVALID_EXTENDED_ERR && code <= (int)RETURN_CODE.RETURN_CODE_INVALID_EXTENDED_ERR + 0xFF)
            {
                return string.Format("PIN pad extended error {0}", code - (int)RETURN_CODE.RETURN_CODE_INVALID_EXTENDED_ERR);
            }
            // Catch-all for the remaining positive 16-bit codes: the high byte is shown as the
            // status and the low byte as the code. For example, 0x0A05 gives "Device status 0x0A,
            // code 0x05", and a code below 0x100 shows its status as 0x00.
            if (code > 0 && code <= 0xFFFF)
            {
                return string.Format("Device status 0x{0:X2}, code 0x{1:X2}", code >> 8, x);
            }
            // Codes that no earlier step matched end here, shown in both hex and decimal. For
            // example, an unmatched 0x20000 gives "Unknown error code 0x20000 (131072)".
            return string.Format("Unknown error code 0x{0:X} ({1})", (uint)code, code);
        }
    }
}
