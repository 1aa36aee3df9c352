/*
 * Builds and sends a PIN pad command that asks the user to type an amount, and reads back the
 * device's reply. It also supplies preset SecureMessage records for signature and writing prompts.
 * pin_promptForAmountInputEnc checks its arguments, sets the listen timeout on IDTechComm, encodes
 * a command from a fixed prefix, the two length bytes and the message bytes, sends it with
 * sendCommand, and maps the reply to a RETURN_CODE. pin_getSecureMessage reads the firmware
 * version, fetching and caching it on the comm object the first time, then fills a SecureMessage
 * whose signature bytes depend on whether that version ends in "S". The two methods do not call
 * each other; the only state they touch is on IDTechComm and IDT_Device.
 */
using System;
using System.Security.Cryptography;
using System.Security;
using System.Net.Sockets;

using IDTechSDK;

namespace L100_pin
{
    partial class IDTech_pin
    {
        /// <summary>
        /// Returns PARAMETER_ERROR for bad arguments, passes on any non-success code from
        /// sendCommand, decodes device status replies that begin with 0xE0, and otherwise returns
        /// sendCommand's success code. minLen and maxLen must satisfy 1 &lt;= minLen &lt;= maxLen
        /// &lt;= 256. The timeout settings are applied before the command is encoded, so any call
        /// that gets past the parameter checks leaves them changed even if it then returns early.
        /// </summary>
        public static RETURN_CODE pin_promptForAmountInputEnc(byte[] message, int minLen, int maxLen)
        {
            // Passed by ref to sendCommand. After the send, the reply is read from this variable,
            // and the 0xE0 checks test its Length.
            byte[] bytes = new byte[256];
            byte[] _bytes = new byte[1024];
            // May be null. The pinpadEvent flag is set only when pd is not null, so a call with no
            // current comm object still sends the command.
            IDTechComm pd = IDTechComm.currentComm();

            // Timeout in seconds. It is passed as 30 * 1000 to the listen timeout and stored as
            // plain 30 in IDT_Device._timeout.
            int tout = 30;

            // A null message is rejected before any timeout state is changed.
            if (message == null) return RETURN_CODE.PARAMETER_ERROR;
            // The checks run in this order, and each one returns PARAMETER_ERROR. For example,
            // minLen 5 with maxLen 3 fails here, and minLen 0 with maxLen 10 fails at the minLen <
            // 1 check.
            if (minLen > maxLen) return RETURN_CODE.PARAMETER_ERROR;
            // The upper bound is inclusive, so maxLen 256 passes this check.
            if (maxLen > 256) return RETURN_CODE.PARAMETER_ERROR;
            if (minLen < 1) return RETURN_CODE.PARAMETER_ERROR;

            // Sets the listen timeout and turns on waiting for additional data before sending, so
            // the reply is read under these settings.
            IDTechComm.setListenTimeout(tout * 1000);
            IDTechComm.waitForAdditionalData(true);

            // Shared static timeout on IDT_Device. It stays set to 30 after this method returns.
            IDT_Device._timeout = tout;

            IDTechComm.waitForAdditionalData(true);

            // Command hex string: "1205", then maxLen and minLen each formatted as uppercase hex
            // with at least two digits, then the message bytes as hex, all converted back to
            // bytes. Example: maxLen 12 and minLen 4 with a 6-byte message give "1205" "0C" "04"
            // plus 12 hex digits, which is 10 bytes.
            _bytes = Common.getByteArray("1205" + maxLen.ToString("X02") + minLen.ToString("X02") + Common.getHexStringFromBytes(message));

            // The fixed part encodes to 4 bytes, so this check fails when the message is shorter
            // than 6 bytes. In that case the method returns TIMEOUT_ERROR without sending
            // anything.
            if (_bytes.Length < 10) return RETURN_CODE.TIMEOUT_ERROR;

            // The final true argument is passed as given, and the reply comes back through the ref
            // buffer.
            RETURN_CODE rt = IDTechComm.sendCommand(_bytes, ref bytes, true);

            // A failed send is returned unchanged, and pinpadEvent is not set on this path.
            if (rt != RETURN_CODE.RETURN_CODE_DO_SUCCESS) return rt;

            // A reply starting with 0xE0 is decoded by its exact length. Lengths 4 and 5 carry a
            // two-byte status, and length 2 with 0x0F is a single code. Any other 0xE0 reply sets
            // pinpadEvent and returns ENCRYPTION_FAILED_ERROR.
            if (bytes[0] == 0xE0) // async response
            {
                // Four-byte form: bytes[1] must be zero, and bytes[2] and bytes[3] form a
                // big-endian status offset by 65536. Example: E0 00 12 34 gives 0x1234 + 65536 =
                // 0x11234.
                if ((bytes.Length == 4) && (bytes[1] == 0x00))
                    return (RETURN_CODE)((bytes[2] << 8) + (bytes[3]) + 65536);
                // Five-byte form: bytes[1] is not checked, bytes[2] must be zero, and the status
                // is read from bytes[3] and bytes[4] the same way. Example: E0 xx 00 01 02 gives
                // 0x0102 + 65536 = 0x10102.
                if ((bytes.Length == 5) && (bytes[2] == 0x00))
                    return (RETURN_CODE)((bytes[3] << 8) + (bytes[4]) + 65536);

                // Two-byte reply E0 0F. The cast applies to 0xE0 << 8 before bytes[1] is added,
                // and the result is the code 0xE00F.
                if (bytes.Length == 2 && bytes[1] == 0x0F)
                    return (RETURN_CODE)(0xE0 << 8) + bytes[1];

                // Only reached when the 0xE0 reply matched none of the three forms above.
                // pinpadEvent is set here, but not on the three decoded-status returns before it.
                if (pd != null)
                    pd.pinpadEvent = true;
                return RETURN_CODE.ENCRYPTION_FAILED_ERROR;
            }

            // Reply does not start with 0xE0. pinpadEvent is set, and rt, which is the success
            // code at this point, is returned.
            if (pd != null)
                pd.pinpadEvent = true;
            return rt;
        } // pin_promptForAmountInputEnc

        /// <summary>
        /// Returns a SecureMessage filled for messageID 1 to 9. Any other ID returns a new
        /// SecureMessage with none of the fields below assigned. The method may call the device to
        /// read firmware and caches the result in comm.firmwareVersion, so comm must not be null.
        /// </summary>
        static SecureMessage pin_getSecureMessage(int messageID, IDTechComm comm, string ip)
        {
            // Created before the switch, so an unmatched messageID still gets a non-null object
            // back.
            SecureMessage _secureMessage = new SecureMessage();

            // Lazy cache: the version is fetched only while comm.firmwareVersion is null. If the
            // fetch leaves ver null, the field stays null, the next call tries again, and isL100V2
            // is false for this call.
            if (comm.firmwareVersion == null)
            {
                string ver = null;
                // The ip argument is passed straight through to the firmware query. The query's
                // return code is ignored, and only the ref string is used.
                IDT_Device.SharedController.device_getFirmwareVersion(ref ver, ip);
                comm.firmwareVersion = ver;
            }

            // The null check guards EndsWith. Only a version string ending in uppercase "S" picks
            // the short signature bytes in every case below, and any other or missing version
            // picks the long ones.
            bool isL100V2 = comm.firmwareVersion != null && comm.firmwareVersion.EndsWith("S");

            // All nine cases set function 3, minLen 1 and maxLen 50. They differ only in the two
            // display lines, and each picks its signature bytes by isL100V2. Cases 7, 8 and 9
            // assign the same values as cases 1, 2 and 3.
            switch (messageID)
            {
                // Only case 1 and case 7 put a second display line, "Total: $1". The other cases
                // set line2 to an empty string.
                case 1: // MESSAGE_MERCHANT_SIGN_BUF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Merchant sign this receipt";
                    _secureMessage.line2 = "Total: $1";
                    // The "S" firmware gets the short hex string. Other firmware gets the long
                    // space-separated hex string, which getByteArray converts to bytes.
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18" +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    // Each case ends with break, so exactly one case's values are assigned for a
                    // given ID.
                    break;
                // Same length limits as case 1, with a customer prompt and an empty second line.
                case 2: // MESSAGE_CUSTOMER_SIGN_BUF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Customer sign this receipt";
                    _secureMessage.line2 = "";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
                // Cashier signing prompt, with line2 set to an empty string.
                case 3: // MESSAGE_CASH_SIGN_BUF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Cashier sign this receipt";
                    _secureMessage.line2 = "";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
                // Writing prompt for the merchant. The line1 text ends with a trailing space,
                // which is kept as is.
                case 4: // MESSAGE_MERCHANT_WRITE_BUF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Merchant write on the pad ";
                    _secureMessage.line2 = "";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
                // Writing prompt for the customer, with no trailing space in line1.
                case 5: // MESSAGE_CUSTOMER_WRITE_BUF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Customer write on the pad";
                    _secureMessage.line2 = "";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
                // Writing prompt for the cashier. As in case 4, line1 ends with a space.
                case 6: // MESSAGE_CASIER_WRITE_BUF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Cashier write on the pad ";
                    _secureMessage.line2 = "";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
                // Assigns the same function, lengths, lines and signature choice as case 1. Only
                // the ID differs.
                case 7: // MESSAGE_MERCH_SIGN_CONF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Merchant sign this receipt";
                    _secureMessage.line2 = "Total: $1";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
                // Assigns the same values as case 2 for a different ID.
                case 8: // MESSAGE_CUSTOMER_SIGN_CONF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Customer sign this receipt";
                    _secureMessage.line2 = "";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
                // Assigns the same values as case 3 for a different ID.
                case 9: // MESSAGE_CASH_SIGN_CONF
                    _secureMessage.function = (byte)3;
                    _secureMessage.minLen = 1;
                    _secureMessage.maxLen = 50;
                    _secureMessage.line1 = "Cashier sign this receipt";
                    _secureMessage.line2 = "";
                    if (isL100V2)
                        _secureMessage.signature = Common.getByteArray("0102030405060708090a0b0c0d0e0f10");
                    else
                        _secureMessage.signature = Common.getByteArray("01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F 10 11 12 13 14 15 16 17 18 " +
                                                                                  "19 1A 1B 1C 1D 1E 1F 20 21 22 23 24 25 26 27 28 29 2A 2B 2C 2D 2E 2F 30" +
                                                                                  "31 32 33 34 35 36 37 38 39 3A 3B 3C 3D 3E 3F 40 41 42 43 44 45 46 47 48" +
                                                                                  "49 4A 4B 4C 4D 4E 4F 50 51 52 53 54 55 56 57 58 59 5A 5B 5C 5D 5E 5F 60" +
                                                                                  "61 62 63 64 65 66 67 68 69 6A 6B 6C 6D 6E 6F 70 71 72 73 74 75 76 77 78" +
                                                                                  "79 7A 7B 7C 7D 7E 7F 80 81 82 83 84 85 86 87 88 89 8A 8B 8C 8D 8E 8F 90" +
                                                                                  "91 92 93 94 95 96 97 98 99 9A 9B 9C 9D 9E 9F A0 A1 A2 A3 A4 A5 A6 A7 A8" +
                                                                                  "A9 AA AB AC AD AE AF B0 B1 B2 B3 B4 B5 B6 B7 B8 B9 BA BB BC BD BE BF C0" +
                                                                                  "C1 C2 C3 C4 C5 C6 C7 C8 C9 CA CB CC CD CE CF D0 D1 D2 D3 D4 D5 D6 D7 D8" +
                                                                                  "D9 DA DB DC DD DE DF E0 E1 E2 E3 E4 E5 E6 E7 E8 E9 EA EB EC ED EE EF F0" +
                                                                                  "F1 F2 F3 F4 F5 F6 F7 F8 F9 FA");
                    break;
            } // end message case

            // The object is returned as filled. Callers that pass an ID outside 1 to 9 get default
            // field values and must check for them.
            return _secureMessage;
        } // pin_getSecureMessage
    }
}
