// Stand-in for the card reader (not part of the product): its answers to the library's own commands
// for card entry, transaction results, the contact card, the reader's modes and the RT1050 version
// (IDTechSDK.Commands NEO2_CARD_ENTRY 0xBD, NEO2_ICC 0xBE, NEO2_MODE 0xBF, NEO2_VERSION sub-command
// 0x02, DEVICE_CARD_ENTRY 0xC3, DEVICE_TRANSACTION 0xC4). A swipe, key prompt, amount prompt or
// keyed card number is answered by the event that carries what the person at the reader did; it
// keeps the tags of the last transaction event, the contact card's power, the modes and the
// interface settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        private const byte NEO2_CARD_ENTRY = 0xBD;
        private const byte NEO2_ICC = 0xBE;
        private const byte NEO2_MODE = 0xBF;
        private const byte DEVICE_CARD_ENTRY = 0xC3;
        private const byte DEVICE_TRANSACTION = 0xC4;

        /// <summary>The error code of a contact card command while the card is not powered.</summary>
        private const byte CODE_NOT_POWERED = 0x03;
        /// <summary>Seconds the person at the reader takes to key in an answer; a shorter prompt gets none.</summary>
        private const int KEYING_SECONDS = 3;
        /// <summary>What the person at the reader keys in: keys at a key prompt, the digits of an amount.</summary>
        private const string KEYED_KEYS = "12";
        private const string KEYED_AMOUNT = "2500";
        /// <summary>The option bit of a card number entry that asks for the expiry date too.</summary>
        private const byte OPTION_EXPIRY = 0x10;
        private const byte ALL_INTERFACES = 0xFF;
        private const string RT1050_VERSION = "RT1050 v1.03.002";

        /// <summary>The answer to reset of the card in the contact slot.</summary>
        private static readonly byte[] ATR = Hex("3B6800000073C84013009000");
        /// <summary>The reader's interfaces: MSR, contact, contactless, each on (1) at first.</summary>
        private static readonly byte[] INTERFACES = { 0x01, 0x02, 0x03 };

        partial void addCardReplies()
        {
            On(NEO2_CARD_ENTRY, 0x01, (s, d) =>
            {
                s.Event(swipe(Kept("msrTracks", new byte[] { 7 })[0]));
                return done("MSR swipe");
            });
            On(NEO2_CARD_ENTRY, 0x02, (s, d) => d.Length < 3 ? failed(CODE_BAD_DATA) : keyed(s, d[0], AmountEvent(amountDigits(d[1], d[2]))));
            On(NEO2_CARD_ENTRY, 0x03, (s, d) => d.Length < 3 ? failed(CODE_BAD_DATA)
                : keyed(s, d[0], MsrEvent("", ";" + MsrPan + "=" + ((d[1] & OPTION_EXPIRY) != 0 ? "2909" : "") + "?")));
            On(DEVICE_CARD_ENTRY, 0x01, (s, d) => done("card entry cancelled"));
            On(DEVICE_CARD_ENTRY, 0x02, (s, d) => d.Length < 2 ? failed(CODE_BAD_DATA) : keyed(s, d[1], KeyEvent(KEYED_KEYS)));
            On(DEVICE_TRANSACTION, 0x01, transactionTags);
            On(NEO2_ICC, 0x01, (s, d) =>
            {
                Keep("iccPowered", new byte[] { 1 });
                return ok(ATR);
            });
            On(NEO2_ICC, 0x02, (s, d) => setting("iccPowered", new byte[] { 0 }, "contact card off"));
            On(NEO2_ICC, 0x03, (s, d) => iccPowered() ? ok(cardAnswer(d)) : failed(CODE_NOT_POWERED));
            // Status: bit 0 card seated (the card stays in the slot), bit 1 card powered.
            On(NEO2_ICC, 0x04, (s, d) => iccPowered() ? ok(new byte[] { 0x03 }) : failed(CODE_NOT_POWERED));
            On(NEO2_MODE, 0x01, (s, d) => d.Length == 1 && d[0] < 2 ? setting("burstMode", d, "burst mode " + (d[0] == 1 ? "on" : "off")) : failed(CODE_BAD_DATA));
            On(NEO2_MODE, 0x02, (s, d) => d.Length == 1 && d[0] < 2 ? setting("pollMode", d, d[0] == 0 ? "auto poll" : "poll on demand") : failed(CODE_BAD_DATA));
            On(NEO2_MODE, 0x03, controlInterfaces);
            On(NEO2_VERSION, 0x02, (s, d) => ok(Encoding.ASCII.GetBytes(RT1050_VERSION)));
        }

        /// <summary>
        /// Keeps the TLV of a transaction event (after its status, return code and attribute) as
        /// the tags of the last transaction, and hands the event on.
        /// </summary>
        internal byte[] Transaction(byte[] nga)
        {
            Keep("transaction", Sub(nga, 7, nga.Length - 10));
            return nga;
        }

        /// <summary>The swiped card with the tracks of the kept track mask (bit 0 track 1, bit 1 track 2; the card has no track 3; 0 is all tracks).</summary>
        private static byte[] swipe(byte tracks)
        {
            if (tracks == 0)
                tracks = 7;
            return MsrEvent((tracks & 1) != 0 ? "%B" + MsrPan + "^TEST/CARD THREE^2909101000000000000000?" : "",
                (tracks & 2) != 0 ? ";" + MsrPan + "=29091010000000000000?" : "");
        }

        /// <summary>Accepts a prompt of timeout seconds; what is keyed in follows when that is time enough.</summary>
        private static byte[] keyed(Session s, byte timeout, byte[] entry)
        {
            if (timeout >= KEYING_SECONDS)
                s.Event(entry);
            return ok(null);
        }

        /// <summary>The amount keyed in for min to max digits: zeros before it up to min, no more than max digits.</summary>
        private static string amountDigits(int min, int max)
        {
            string digits = KEYED_AMOUNT.PadLeft(min, '0');
            return digits.Length > max ? digits.Substring(0, max) : digits;
        }

        /// <summary>
        /// The TLVs of the last transaction whose tags are asked for, in the order asked (all of
        /// them when none are asked for); a tag the transaction has not is left out. Before any
        /// transaction there is nothing to give.
        /// </summary>
        private byte[] transactionTags(Session session, byte[] asked)
        {
            byte[] tags = Kept("transaction", null);
            if (tags == null)
                return failed(CODE_NOT_FOUND);
            if (asked.Length == 0)
                return ok(tags);
            List<byte[]> kept = tlvs(tags);
            List<byte> found = new List<byte>();
            for (int i = 0; i < asked.Length; i += tagLength(asked, i))
            {
                byte[] tag = Sub(asked, i, tagLength(asked, i));
                found.AddRange(kept.FirstOrDefault(t => tagLength(t, 0) == tag.Length && t.Take(tag.Length).SequenceEqual(tag)) ?? new byte[0]);
            }
            return ok(found.ToArray());
        }

        /// <summary>The byte count of the tag at i: after a first byte ending in 1F, bytes follow while bit 7 is set.</summary>
        private static int tagLength(byte[] data, int i)
        {
            int n = 1;
            if ((data[i] & 0x1F) == 0x1F)
            {
                while (i + n < data.Length && (data[i + n++] & 0x80) != 0)
                {
                }
            }
            return n;
        }

        /// <summary>The TLVs that follow one another in data, each whole.</summary>
        private static List<byte[]> tlvs(byte[] data)
        {
            List<byte[]> list = new List<byte[]>();
            for (int i = 0; i < data.Length;)
            {
                int at = i + tagLength(data, i);
                int count = data[at] > 0x80 ? data[at] - 0x80 : 0;
                int length = count == 0 ? data[at] : 0;
                for (int k = 1; k <= count; k++)
                    length = (length << 8) | data[at + k];
                int end = at + 1 + count + length;
                list.Add(Sub(data, i, end - i));
                i = end;
            }
            return list;
        }

        private bool iccPowered()
        {
            return Kept("iccPowered", new byte[] { 0 })[0] == 1;
        }

        /// <summary>
        /// The contact card's answer to an APDU: to a SELECT by name (A4 04) of an application the
        /// reader keeps, its FCI and 9000; 6A82 for a name it has not, 6700 for an APDU whose
        /// length does not fit, 6D00 for any other instruction.
        /// </summary>
        private byte[] cardAnswer(byte[] apdu)
        {
            if (apdu.Length < 4)
                return Hex("6700");
            if (apdu[1] != 0xA4 || apdu[2] != 0x04)
                return Hex("6D00");
            if (apdu.Length < 5 || apdu.Length < 5 + apdu[4] || apdu.Length > 6 + apdu[4])
                return Hex("6700");
            byte[] name = Sub(apdu, 5, apdu[4]);
            if (IndexOf(AidGroups(), Tlv("9F06", name)) < 0)
                return Hex("6A82");
            return Cat(Tlv("6F", Cat(Tlv("84", name), Tlv("A5", Tlv("87", new byte[] { 0x01 })))), Hex("9000"));
        }

        /// <summary>
        /// Pairs of interface and setting, 0xFF for every interface: each setting is kept, and the
        /// answer is every interface followed by its setting. An interface the reader has not is
        /// refused, and so is a byte without its pair.
        /// </summary>
        private byte[] controlInterfaces(Session session, byte[] d)
        {
            if (d.Length == 0 || d.Length % 2 != 0)
                return failed(CODE_BAD_DATA);
            for (int i = 0; i < d.Length; i += 2)
            {
                if (d[i] != ALL_INTERFACES && Array.IndexOf(INTERFACES, d[i]) < 0)
                    return failed(CODE_BAD_DATA);
            }
            for (int i = 0; i < d.Length; i += 2)
            {
                foreach (byte id in INTERFACES)
                {
                    if (d[i] == id || d[i] == ALL_INTERFACES)
                        Keep("interface" + id, new byte[] { d[i + 1] });
                }
            }
            return ok(INTERFACES.SelectMany(id => new[] { id, Kept("interface" + id, new byte[] { 1 })[0] }).ToArray());
        }
    }
}
