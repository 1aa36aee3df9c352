// Stand-in for the card reader (not part of the product): the unsolicited events it sends after a
// swipe, transaction, prompt or screen is started, in the layouts IDTech_parse and the LCD code read.
using System;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        /// <summary>The card in the contact slot.</summary>
        private const string EmvPan = "4761739001010119";
        /// <summary>The card tapped on the antenna.</summary>
        private const string CtlsPan = "4000073100002210";
        /// <summary>The card swiped through the head.</summary>
        private const string MsrPan = "5412999800000030";

        private const byte RESULT_EMV_CARD = 10;
        private const byte RESULT_TC = 14;

        /// <summary>A packet STX, length (little-endian), data, XOR and sum of the data, ETX.</summary>
        internal static byte[] Nga(byte[] data)
        {
            byte xor = 0, sum = 0;
            foreach (byte b in data)
            {
                xor ^= b;
                sum += b;
            }
            return Cat(new byte[] { 0x02, (byte)data.Length, (byte)(data.Length >> 8) }, data, new byte[] { xor, sum, 0x03 });
        }

        /// <summary>
        /// A transaction result: status, return code 0000, the attribute byte (bit 0 set when no
        /// contact card is in the slot), then the TLV, DFEE25 carrying the result code.
        /// </summary>
        internal static byte[] TransactionEvent(byte result, byte attribute, byte[] tags)
        {
            return Nga(Cat(new byte[] { 0x00, 0x00, 0x00, attribute }, Tlv("DFEE25", new byte[] { 0x00, result }), tags));
        }

        private static byte[] CardTags(string pan, string expiry, string name, string aid)
        {
            return Cat(Tlv("5A", Hex(pan)), Tlv("5F24", Hex(expiry + "31")), Tlv("5F20", Encoding.ASCII.GetBytes(name)),
                Tlv("57", Hex(pan + "D" + expiry + "20110000000000F")), Tlv("4F", Hex(aid)), Tlv("9F02", Hex("000000001500")),
                Tlv("5F2A", Hex("0840")), Tlv("9A", Hex(DateTime.Now.ToString("yyMMdd"))));
        }

        /// <summary>The contact card read after a transaction is started.</summary>
        internal static byte[] EmvStartedEvent()
        {
            return TransactionEvent(RESULT_EMV_CARD, 0x00, Cat(CardTags(EmvPan, "2812", "TEST/CARD ONE", "A0000000031010"), Tlv("82", Hex("3800")), Tlv("95", Hex("0000008000"))));
        }

        /// <summary>The authorisation request cryptogram after authenticate, the certificate after complete.</summary>
        internal static byte[] EmvResultEvent(bool complete)
        {
            byte[] cryptogram = Fill(new byte[8], complete ? 11 : 10);
            byte[] tags = Cat(CardTags(EmvPan, "2812", "TEST/CARD ONE", "A0000000031010"), Tlv("9F26", cryptogram),
                Tlv("9F27", new byte[] { (byte)(complete ? 0x40 : 0x80) }), Tlv("9F36", Hex(complete ? "0012" : "0011")), Tlv("9B", Hex("E800")));
            if (complete)
                tags = Cat(tags, Tlv("8A", Encoding.ASCII.GetBytes("00")));
            return TransactionEvent(complete ? RESULT_TC : RESULT_EMV_CARD, 0x00, tags);
        }

        /// <summary>The contactless card tapped after a contactless transaction is started.</summary>
        internal static byte[] ContactlessEvent()
        {
            return TransactionEvent(RESULT_TC, 0x01, Cat(CardTags(CtlsPan, "2706", "TEST/CARD TWO", "A0000000031010"),
                Tlv("9F26", Fill(new byte[8], 12)), Tlv("9F27", new byte[] { 0x40 }), Tlv("9F6E", Hex("20700000"))));
        }

        /// <summary>
        /// The card data of a swipe or keyed entry: DFEE23 carrying the swipe packet (STX, length,
        /// card data, check bytes, ETX). The card data: card type 0x80, track status, the three
        /// track lengths, which clear tracks are present (bit 0 track 1, bit 1 track 2), nothing
        /// encrypted, then the tracks ("" for a track not sent).
        /// </summary>
        internal static byte[] MsrEvent(string track1, string track2)
        {
            byte present = (byte)((track1.Length > 0 ? 1 : 0) | (track2.Length > 0 ? 2 : 0));
            byte[] card = Cat(new byte[] { 0x80, 0x1F, (byte)track1.Length, (byte)track2.Length, 0x00, present, 0x00 }, track1, track2);
            return Nga(Cat(new byte[] { 0x00, 0x00, 0x00, 0x01 }, Tlv("DFEE23", Nga(card))));
        }

        /// <summary>One or two keys pressed after a key prompt (read from offset 4 of the packet).</summary>
        internal static byte[] KeyEvent(string keys)
        {
            return Nga(Cat(new byte[] { 0x00 }, keys));
        }

        /// <summary>An amount keyed after an amount prompt: its digit count, then the digits packed two a byte (24-byte packet).</summary>
        internal static byte[] AmountEvent(string digits)
        {
            if (digits.Length % 2 == 1)
                digits = "0" + digits;
            byte[] data = new byte[18];
            data[1] = (byte)digits.Length;
            Array.Copy(Hex(digits), 0, data, 2, digits.Length / 2);
            return Nga(data);
        }

        /// <summary>
        /// A button pressed: status, screen ID, object ID, name data length, then from offset 11
        /// a byte before each NUL-ended name (screen, then object), the long-press flag and one
        /// byte after it. The event (status byte BUTTON_EVENT) and the polled reply
        /// (lcd_getButtonEvent) are read alike.
        /// </summary>
        internal static byte[] ButtonEvent(ushort screenID, ushort objectID, string screenName, string objectName, bool longPress)
        {
            byte[] pad = { 0x20 };
            byte[] names = Cat(pad, screenName, new byte[1], pad, objectName, new byte[1]);
            return Cat(new byte[] { 0x00, 0x00, 0x00, (byte)(screenID >> 8), (byte)screenID, (byte)(objectID >> 8), (byte)objectID, 0x00, 0x00, (byte)(names.Length >> 8), (byte)names.Length }, names, new byte[] { (byte)(longPress ? 1 : 0), 0x00 });
        }
    }
}
