/*
 * Unit tests of the static helpers in Common and errorCode: hex and ASCII conversion, TLV encoding
 * and parsing, command framing and return-code texts. No reader is involved, so the class needs no
 * connection and no collection.
 */
using System.Collections.Generic;
using System.Text;
using IDTechSDK;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void HexRoundTripsAndTheOddInputsCallersGive()
        {
            // Lower-case hex is accepted and always printed upper-case; spaces between bytes are
            // ignored.
            Assert.Equal("0A1BFF", Common.getHexStringFromBytes(Common.getByteArray("0a1bff")));
            Assert.Equal("", Common.getHexStringFromBytes(null));
            Assert.Equal(new byte[] { 0xE9, 0x77, 0x00 }, Common.getByteArray("E9 77 00"));
            Assert.Equal(new byte[] { 0xE9, 0x77, 0x00 }, Common.HexStringToBytes("E9 77 00"));
            // An odd-length hex string gets a leading zero: "7000015" becomes 07 00 00 15.
            Assert.Equal(new byte[] { 0x07, 0x00, 0x00, 0x15 }, Common.getByteArray("7000015"));
            // A string that is not all hex digits (letters past F, '-', ':') is returned as its
            // ASCII bytes.
            Assert.Equal(Encoding.ASCII.GetBytes("CRQMODL"), Common.getByteArray("CRQMODL"));
            Assert.Equal(Encoding.ASCII.GetBytes("700001-1"), Common.getByteArray("700001-1"));
            Assert.Equal(Encoding.ASCII.GetBytes("0:0010469I02211554"), Common.getByteArray("0:0010469I02211554"));
            Assert.Empty(Common.getByteArray(null));
            // Splits on the separator; pieces that are hex become bytes and any other piece
            // becomes its ASCII text, so "a.b" gives 'a', '.', 'b'.
            Assert.Equal(new byte[] { 0xE9, 0x7F, (byte)'a', (byte)'.', (byte)'b', 0x01 }, Common.EncodeStringToBytes("E9 7F a.b 01", ' '));
            Assert.Equal("4869", Common.stringToHexString("Hi"));
            // The length is clipped at the array's end: starting at 1 and asking for 9 of 3 bytes
            // gives 2 bytes.
            Assert.Equal(new byte[] { 2, 3 }, Common.subBytes(new byte[] { 1, 2, 3 }, 1, 9));
            Assert.Equal(59, Common.BcdToDec(0x59));
        }

        [Fact]
        public void TlvEncodesAndDecodesNestedTwoByteTagsAndLongLengths()
        {
            // 600 hex characters are 300 bytes, which encodes as length 82 01 2C.
            string longValue = new string('A', 600);
            var tags = new Dictionary<string, string> { { "9F02", "000000001000" }, { "5A", longValue }, { "DFEE23", "01" } };
            byte[] tlv = Common.encodeTags(tags);
            Assert.Equal("5A82012C", Common.getHexStringFromBytes(Common.subBytes(tlv, 0, 4)));
            Assert.Equal(tags, Common.processTLVUnencrypted(tlv, false));

            // FFEE01 is a constructed tag of length 4 that wraps DF30 01 00, followed by a plain
            // 9F06 02 A000.
            byte[] nested = Common.getByteArray("FFEE01" + "04" + "DF300100" + "9F0602A000");
            Dictionary<string, string> flat = Common.processTLVUnencrypted(nested, true);
            Assert.Equal("DF300100", flat["FFEE01"]);
            Assert.Equal("00", flat["DF30"]);
            Assert.False(Common.processTLVUnencrypted(nested, false).ContainsKey("DF30"));

            // Two FFE4 groups. The first group's tags are keyed under "FFE4" and the second's
            // under "unencrypted", which the asserts check as they stand.
            var groups = Common.processTLVByFFE4(Common.getByteArray("FFE4099F0602A001DF690101" + "FFE4049F060101"));
            Assert.Equal(2, groups.Length);
            Assert.Equal("A001", groups[0]["FFE4"]["9F06"]);
            Assert.Equal("01", groups[1]["unencrypted"]["9F06"]);
            // getTagData skips EE06 01 0A and returns the 7 data bytes of EE02.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7 }, Common.getTagData(Common.getByteArray("EE06010AEE020701020304050607"), "EE02"));
            Assert.Null(Common.getTagData(Common.getByteArray("4D0101"), "N"));
            // 9F02 declares 5 bytes but only one follows, so nothing is returned instead of a
            // partial value.
            Assert.Empty(Common.processTLVUnencrypted(Common.getByteArray("9F0205AA"), true));
        }

        [Fact]
        public void FrameHasHeaderLengthDataAndCrcLowByteFirst()
        {
            // The frame is the 10-byte "ViVOtech2\0" header, command 18, sub-command 01, a
            // two-byte length 00 01, the data AB and two CRC bytes.
            byte[] frame = Common.grsiP2Command(0x18, 0x01, new byte[] { 0xAB });
            Assert.Equal("ViVOtech2\0", Encoding.ASCII.GetString(frame, 0, 10));
            Assert.Equal("180100" + "01AB" + "518C", Common.getHexStringFromBytes(Common.subBytes(frame, 10, 7)));
            // With no data: 10 header bytes, plus 2 command bytes, 2 length bytes and 2 CRC bytes,
            // makes 16.
            Assert.Equal(16, Common.grsiP2Command(0x02, 0x02).Length);
        }

        [Fact]
        public void ErrorsFromStatusPairsAndTheirTexts()
        {
            // The status byte becomes the high byte and the code the low byte: 0x0A, 0x05 gives
            // 0x0A05.
            Assert.Equal((RETURN_CODE)0x0A05, Common.getIDGError(0x0A, 0x05));
            // A zero pair does not map to 0; it maps to DO_FAIL.
            Assert.Equal(RETURN_CODE.RETURN_CODE_DO_FAIL, Common.getIDGError(0, 0));
            Assert.Equal("Success", errorCode.getErrorString(RETURN_CODE.SUCCESS));
            Assert.Equal("Device status 0x0A, code 0x05", errorCode.getErrorString(Common.getIDGError(0x0A, 0x05)));
            Assert.Equal("EMV authentication or completion failed, result 0x12", errorCode.getErrorString((RETURN_CODE)(0x9100 + 0x12)));
            Assert.Equal("PIN is empty", errorCode.getErrorString((RETURN_CODE)(-24)));
            // Codes in the 0xFF000000 range still name their low byte in the text.
            Assert.Contains("0x05", errorCode.getErrorString(unchecked((RETURN_CODE)(0xFF000000 + 5))));
            Assert.Equal("Unknown error code 0x7FFFFFFF (2147483647)", errorCode.getErrorString((RETURN_CODE)int.MaxValue));
        }
    }
}
