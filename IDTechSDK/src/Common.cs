using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace IDTechSDK
{
    public static partial class Common
    {
        /// <summary>
        /// Turns command text into bytes. Spaces are ignored. Text made only of hex digits is read
        /// as hex, two digits a byte; an odd number of digits is read as one hex number, so a
        /// leading 0 is added ("7000015" gives 07 00 00 15). Any other text ("CRQMODL",
        /// "CSBR=9600", "[41]...", "0:0010469I...", "700001-1") is taken as its ASCII bytes, as typed.
        /// Null or empty text gives an empty array.
        /// </summary>
        public static byte[] getByteArray(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return new byte[0];
            }
            string digits = new string(hex.Where(c => !char.IsWhiteSpace(c)).ToArray());
            if (digits.All(Uri.IsHexDigit))
            {
                return HexStringToBytes(digits.Length % 2 == 0 ? digits : "0" + digits);
            }
            return Encoding.ASCII.GetBytes(hex);
        }

        /// <summary>
        /// Upper-case hex of the bytes, two digits a byte and no separators; null gives "".
        /// </summary>
        public static string getHexStringFromBytes(byte[] data)
        {
            if (data == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads pairs of hex digits ("E9 77 00" or "E97700"); anything that is not a hex digit is
        /// skipped, and a last unpaired digit is dropped.
        /// </summary>
        public static byte[] HexStringToBytes(string hex)
        {
            if (hex == null)
            {
                return new byte[0];
            }
            string digits = new string(hex.Where(Uri.IsHexDigit).ToArray());
            byte[] result = new byte[digits.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Convert.ToByte(digits.Substring(i * 2, 2), 16);
            }
            return result;
        }

        /// <summary>
        /// Splits the text at the separator; a token of an even number of hex digits ("E9", "7F",
        /// "01") gives its bytes, any other token (a file name, "a.bmp") its ASCII bytes.
        /// </summary>
        public static byte[] EncodeStringToBytes(string text, char separator = ' ')
        {
            List<byte> result = new List<byte>();
            if (text == null)
            {
                return result.ToArray();
            }
            foreach (string token in text.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (token.Length % 2 == 0 && token.All(Uri.IsHexDigit))
                {
                    result.AddRange(HexStringToBytes(token));
                }
                else
                {
                    result.AddRange(Encoding.ASCII.GetBytes(token));
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Hex of the text's ASCII bytes ("Hi" gives "4869"); null gives "".
        /// </summary>
        public static string stringToHexString(string text)
        {
            return text == null ? "" : getHexStringFromBytes(Encoding.ASCII.GetBytes(text));
        }

        /// <summary>
        /// The bytes from offset as text, one character a byte; the range is cut to the data.
        /// </summary>
        public static string byteToString(byte[] data, int offset, int length)
        {
            byte[] part = subBytes(data, offset, length);
            char[] chars = new char[part.Length];
            for (int i = 0; i < part.Length; i++)
            {
                chars[i] = (char)part[i];
            }
            return new string(chars);
        }

        /// <summary>
        /// A copy of length bytes from offset; the range is cut to the data, so a range past the
        /// end gives what is there (or an empty array).
        /// </summary>
        public static byte[] subBytes(byte[] data, int offset, int length)
        {
            if (data == null || offset < 0 || offset >= data.Length || length <= 0)
            {
                return new byte[0];
            }
            byte[] result = new byte[Math.Min(length, data.Length - offset)];
            Array.Copy(data, offset, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// Keeps the letters, digits, '-' and '_' of the text, so it can be placed in an XML
        /// element as it is; null gives "".
        /// </summary>
        public static string filterString(string text)
        {
            if (text == null)
            {
                return "";
            }
            return new string(text.Where(c => c < 0x80 && (char.IsLetterOrDigit(c) || c == '-' || c == '_')).ToArray());
        }

        /// <summary>
        /// Value of a packed BCD byte: 0x59 gives 59.
        /// </summary>
        public static int BcdToDec(byte bcd)
        {
            return (bcd >> 4) * 10 + (bcd & 0x0F);
        }

        /// <summary>
        /// A data length as two bytes of hex, big-endian: 300 gives "012C".
        /// </summary>
        public static string getDataLength(int length)
        {
            return (Math.Max(0, Math.Min(length, 0xFFFF))).ToString("X4");
        }

        /// <summary>
        /// A timeout in seconds as one byte of hex, cut to 0..255: 30 gives "1E".
        /// </summary>
        public static string getTimeout(int timeout)
        {
            return (Math.Max(0, Math.Min(timeout, 0xFF))).ToString("X2");
        }

        public static void pause(int milliseconds)
        {
            if (milliseconds > 0)
            {
                Thread.Sleep(milliseconds);
            }
        }

        private static readonly byte[] frameHeader = Encoding.ASCII.GetBytes("ViVOtech2\0");

        /// <summary>
        /// The core's frame: "ViVOtech2\0", command, sub-command, data length (2 bytes,
        /// big-endian), data, then the CRC-16 (poly 0x1021, start 0xFFFF) of every byte before it,
        /// low byte first. Null data sends no data.
        /// </summary>
        public static byte[] grsiP2Command(byte command, byte subCommand, byte[] data = null)
        {
            if (data == null)
            {
                data = new byte[0];
            }
            byte[] frame = new byte[frameHeader.Length + 4 + data.Length + 2];
            Array.Copy(frameHeader, frame, frameHeader.Length);
            int p = frameHeader.Length;
            frame[p++] = command;
            frame[p++] = subCommand;
            frame[p++] = (byte)(data.Length >> 8);
            frame[p++] = (byte)data.Length;
            Array.Copy(data, 0, frame, p, data.Length);
            p += data.Length;
            ushort crc = 0xFFFF;
            for (int i = 0; i < p; i++)
            {
                crc ^= (ushort)(frame[i] << 8);
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            frame[p++] = (byte)crc;
            frame[p] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// The event packet the parser reads for a transaction reply: a reply that is already a
        /// whole frame ("ViVO...") is copied as it is; any other reply becomes the data of a frame
        /// with command 0x02 (the transaction result the parser reads at [10]) and status 0.
        /// </summary>
        public static byte[] makeCommand(byte[] data)
        {
            if (data != null && data.Length >= frameHeader.Length && data[0] == frameHeader[0] && data[1] == frameHeader[1] && data[2] == frameHeader[2] && data[3] == frameHeader[3])
            {
                return (byte[])data.Clone();
            }
            return grsiP2Command(0x02, 0x00, data);
        }

        /// <summary>
        /// The code of a failed reply: (status &lt;&lt; 8) + code, the device status word that
        /// errorCode.getErrorString names. A pair of zeros still failed (the caller saw a nonzero
        /// status elsewhere), so it gives RETURN_CODE_DO_FAIL.
        /// </summary>
        public static RETURN_CODE getIDGError(byte status, byte code)
        {
            if (status == 0 && code == 0)
            {
                return RETURN_CODE.RETURN_CODE_DO_FAIL;
            }
            return (RETURN_CODE)((status << 8) + code);
        }

        private static readonly byte[] terminalTypes = { 0x22, 0x21, 0x25, 0x23, 0x24, 0x26 };
        private static readonly byte[] cvmCapabilities = { 0xF8, 0x68, 0x28, 0x08 };

        /// <summary>
        /// Terminal data of configuration n (1 to 23, the form's "1C" to "23C"): terminal type
        /// 9F35 runs through attended/unattended, online/offline types, and the CVM byte of
        /// terminal capabilities 9F33 through all, PIN online, PIN with signature and signature
        /// only, so each configuration is a different pair. Country and currency are the
        /// project's (0840, exponent 2). Any other n gives no data.
        /// </summary>
        public static byte[] defaultTermialConfiguration(int configuration)
        {
            if (configuration < 1 || configuration > terminalTypes.Length * cvmCapabilities.Length - 1)
            {
                return new byte[0];
            }
            int index = configuration - 1;
            byte type = terminalTypes[index % terminalTypes.Length];
            byte cvm = cvmCapabilities[index / terminalTypes.Length];
            Dictionary<string, string> tags = new Dictionary<string, string>();
            tags.Add("5F2A", "0840");
            tags.Add("5F36", "02");
            tags.Add("9F1A", "0840");
            tags.Add("9F33", "E0" + cvm.ToString("X2") + "C8");
            tags.Add("9F35", type.ToString("X2"));
            tags.Add("9F40", (type == 0x25 || type == 0x26 ? "6000" : "F000") + "F0A001");
            tags.Add("9F15", "5999");
            return encodeTags(tags);
        }

        /// <summary>
        /// BER-TLV of the tags, in tag order; tags and values are hex text (see getByteArray),
        /// lengths 0x81 nn / 0x82 nn nn past 127. Null gives an empty array.
        /// </summary>
        public static byte[] encodeTags(Dictionary<string, string> tags)
        {
            return encodeTLV(tags == null ? null : tags.OrderBy(t => t.Key, StringComparer.OrdinalIgnoreCase));
        }

        /// <summary>
        /// As encodeTags, in the dictionary's own order.
        /// </summary>
        public static byte[] encodeTagsNoSort(Dictionary<string, string> tags)
        {
            return encodeTLV(tags);
        }

        private static byte[] encodeTLV(IEnumerable<KeyValuePair<string, string>> tags)
        {
            List<byte> result = new List<byte>();
            if (tags == null)
            {
                return result.ToArray();
            }
            foreach (KeyValuePair<string, string> tag in tags)
            {
                byte[] value = getByteArray(tag.Value);
                result.AddRange(getByteArray(tag.Key));
                if (value.Length > 0xFF)
                {
                    result.Add(0x82);
                    result.Add((byte)(value.Length >> 8));
                }
                else if (value.Length > 0x7F)
                {
                    result.Add(0x81);
                }
                result.Add((byte)value.Length);
                result.AddRange(value);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Length of the tag at p: BER (a first byte ending in 1F goes on while bit 7 is set),
        /// except the reader's configuration tags EExx and the group tags FFE0-FFE7, which are two
        /// bytes.
        /// </summary>
        private static int tagLength(byte[] data, int p)
        {
            if (data[p] == 0xEE || (data[p] == 0xFF && p + 1 < data.Length && data[p + 1] >= 0xE0 && data[p + 1] <= 0xE7))
            {
                return 2;
            }
            int n = 1;
            if ((data[p] & 0x1F) == 0x1F)
            {
                while (p + n < data.Length && (data[p + n++] & 0x80) == 0x80)
                {
                }
            }
            return n;
        }

        /// <summary>
        /// Reads one TLV at p: its tag as hex, where its value starts and how long it is. False
        /// when the data ends before the TLV does.
        /// </summary>
        private static bool readTLV(byte[] data, int p, out string tag, out int valueStart, out int valueLength)
        {
            tag = null;
            valueStart = 0;
            valueLength = 0;
            if (data == null || p >= data.Length)
            {
                return false;
            }
            int n = tagLength(data, p);
            if (p + n >= data.Length)
            {
                return false;
            }
            tag = getHexStringFromBytes(subBytes(data, p, n));
            int q = p + n;
            valueLength = data[q++];
            if (valueLength == 0x81 || valueLength == 0x82)
            {
                int count = valueLength - 0x80;
                if (q + count > data.Length)
                {
                    return false;
                }
                valueLength = 0;
                for (int i = 0; i < count; i++)
                {
                    valueLength = valueLength * 256 + data[q++];
                }
            }
            valueStart = q;
            return q + valueLength <= data.Length;
        }

        /// <summary>
        /// The value of the first TLV whose tag is tag (hex, or ASCII such as "M"), searched at the
        /// top level and inside constructed TLVs; null when absent.
        /// </summary>
        public static byte[] getTagData(byte[] tlv, string tag)
        {
            string wanted = getHexStringFromBytes(getByteArray(tag));
            string found;
            int start, length;
            for (int p = 0; readTLV(tlv, p, out found, out start, out length); p = start + length)
            {
                if (found == wanted)
                {
                    return subBytes(tlv, start, length);
                }
                if ((tlv[p] & 0x20) == 0x20)
                {
                    byte[] inner = getTagData(subBytes(tlv, start, length), tag);
                    if (inner != null)
                    {
                        return inner;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Tag to value, both upper-case hex, of the TLVs at the top level; with nested, the tags
        /// inside constructed TLVs are added as well (the constructed tag keeps its whole value).
        /// A later tag of the same name replaces an earlier one; parsing stops at a TLV that runs
        /// past the data.
        /// </summary>
        public static Dictionary<string, string> processTLVUnencrypted(byte[] tlv, bool nested)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string tag;
            int start, length;
            for (int p = 0; readTLV(tlv, p, out tag, out start, out length); p = start + length)
            {
                byte[] value = subBytes(tlv, start, length);
                result[tag] = getHexStringFromBytes(value);
                if (nested && (tlv[p] & 0x20) == 0x20)
                {
                    foreach (KeyValuePair<string, string> inner in processTLVUnencrypted(value, true))
                    {
                        result[inner.Key] = inner.Value;
                    }
                }
            }
            return result;
        }

        private const string MaskedGroupTag = "FFEE02";
        private const string EncryptedGroupTag = "FFEE03";

        /// <summary>
        /// Splits a TLV stream into its unencrypted, masked and encrypted parts. With groups, the
        /// contents of a top-level FFEE02 TLV are the masked tags and those of FFEE03 the encrypted
        /// ones; every other TLV is unencrypted.
        /// </summary>
        private static byte[][] splitTLV(byte[] tlv, bool groups)
        {
            List<byte>[] parts = { new List<byte>(), new List<byte>(), new List<byte>() };
            string tag;
            int start, length;
            for (int p = 0; readTLV(tlv, p, out tag, out start, out length); p = start + length)
            {
                if (groups && tag == MaskedGroupTag)
                {
                    parts[1].AddRange(subBytes(tlv, start, length));
                }
                else if (groups && tag == EncryptedGroupTag)
                {
                    parts[2].AddRange(subBytes(tlv, start, length));
                }
                else
                {
                    parts[0].AddRange(subBytes(tlv, p, start + length - p));
                }
            }
            return parts.Select(part => part.ToArray()).ToArray();
        }

        /// <summary>
        /// The stream's tags by kind: "unencrypted", "masked" and "encrypted" (see splitTLV), each
        /// tag to value hex, nested tags included.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> processTLV(byte[] tlv, bool groups)
        {
            byte[][] parts = splitTLV(tlv, groups);
            Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
            result.Add("unencrypted", processTLVUnencrypted(parts[0], true));
            result.Add("masked", processTLVUnencrypted(parts[1], true));
            result.Add("encrypted", processTLVUnencrypted(parts[2], true));
            return result;
        }

        /// <summary>
        /// One entry per FFE4 group of the data (the whole data is one group when it holds none).
        /// Each entry has "FFE4" and "unencrypted" (the group's tags to value hex) and, for an FFE4
        /// group, "EMV" with the group's own "T" (tag), "L" (length, hex) and "V" (value, hex).
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>>[] processTLVByFFE4(byte[] tlv)
        {
            List<Dictionary<string, Dictionary<string, string>>> groups = new List<Dictionary<string, Dictionary<string, string>>>();
            string tag;
            int start, length;
            for (int p = 0; readTLV(tlv, p, out tag, out start, out length); p = start + length)
            {
                if (tag != "FFE4")
                {
                    continue;
                }
                byte[] value = subBytes(tlv, start, length);
                Dictionary<string, Dictionary<string, string>> group = new Dictionary<string, Dictionary<string, string>>();
                group.Add("FFE4", processTLVUnencrypted(value, true));
                group.Add("unencrypted", group["FFE4"]);
                group.Add("EMV", new Dictionary<string, string> { { "T", tag }, { "L", length.ToString("X2") }, { "V", getHexStringFromBytes(value) } });
                groups.Add(group);
            }
            if (groups.Count == 0 && tlv != null && tlv.Length > 0)
            {
                Dictionary<string, string> tags = processTLVUnencrypted(tlv, true);
                groups.Add(new Dictionary<string, Dictionary<string, string>> { { "FFE4", tags }, { "unencrypted", tags } });
            }
            return groups.ToArray();
        }

        /// <summary>
        /// Fills the transaction's emv_unencryptedTags, emv_maskedTags and emv_encryptedTags from
        /// the stream (see splitTLV); a part with no tags is left null.
        /// </summary>
        public static void processTLVStream(byte[] tlv, ref IDTTransactionData data, bool groups)
        {
            if (data == null)
            {
                data = new IDTTransactionData();
            }
            byte[][] parts = splitTLV(tlv, groups);
            data.emv_unencryptedTags = parts[0].Length > 0 ? parts[0] : null;
            data.emv_maskedTags = parts[1].Length > 0 ? parts[1] : null;
            data.emv_encryptedTags = parts[2].Length > 0 ? parts[2] : null;
        }

        /// <summary>
        /// Undoes the 0x55 masking of stored tags when IDT_Device.allowEncrypt is set, so the tags
        /// can be read; the array is replaced, never changed in place.
        /// </summary>
        public static void updateTags(ref byte[] tags)
        {
            if (tags == null || !IDT_Device.allowEncrypt)
            {
                return;
            }
            tags = tags.Select(b => (byte)(b ^ 0x55)).ToArray();
        }

        /// <summary>
        /// Reads the TLV at offset length of data into values (tag to value hex) and sets shift to
        /// its size in bytes; returns how many bytes follow it. A TLV that runs past the data gives
        /// no values and a shift to the end of the data.
        /// </summary>
        public static int getNextTag(byte[] data, int length, ref Dictionary<string, string> values, ref int shift)
        {
            values = new Dictionary<string, string>();
            string tag;
            int start, valueLength;
            if (!readTLV(data, length, out tag, out start, out valueLength))
            {
                shift = Math.Max(1, (data == null ? 0 : data.Length) - length);
                return 0;
            }
            values.Add(tag, getHexStringFromBytes(subBytes(data, start, valueLength)));
            shift = start + valueLength - length;
            return data.Length - (start + valueLength);
        }

        /// <summary>
        /// Card data in the enhanced format: [0] card type (bit 7 set), [1] track status, [2..4]
        /// lengths of tracks 1-3, [5] clear/masked tracks present (bits 0-2; bit 4: AES, so
        /// encrypted tracks are padded to 16 bytes rather than 8; bit 5: ICC present), [6]
        /// encrypted tracks (bits 0-2), hashes of 20 bytes (bits 3-5), session ID of 8 bytes (bit
        /// 6) and KSN of 10 bytes (bit 7), then those fields in that order, then a 10-character
        /// reader serial number when more than 10 bytes are left. With keepRaw, raw is kept as
        /// msr_rawData. Fields that would run past the data are left unset.
        /// </summary>
        public static void parserEnhancedEncryptionMSRFormat(IDTTransactionData data, byte[] raw, bool keepRaw)
        {
            if (data == null || raw == null || raw.Length < 7)
            {
                return;
            }
            if (keepRaw)
            {
                data.msr_rawData = raw;
            }
            data.Event = EVENT_TRANSACTION_DATA_Types.MSR_DATA;
            data.captureEncryptType = raw[6] != 0 ? CAPTURE_ENCRYPT_TYPE.ENHANCED : CAPTURE_ENCRYPT_TYPE.PLAINTEXT;
            data.msr_captureEncodeStatus = raw[1];
            data.iccPresent = (byte)((raw[5] & 0x20) == 0x20 ? 0x01 : 0x02);
            int block = (raw[5] & 0x10) == 0x10 ? 16 : 8;
            int p = 7;
            int[] lengths = { raw[2], raw[3], raw[4] };
            string[] tracks = new string[3];
            for (int t = 0; t < 3; t++)
            {
                if ((raw[5] & (1 << t)) != 0 && p + lengths[t] <= raw.Length)
                {
                    tracks[t] = byteToString(raw, p, lengths[t]);
                    p += lengths[t];
                }
            }
            data.msr_track1 = tracks[0];
            data.msr_track2 = tracks[1];
            data.msr_track3 = tracks[2];
            data.msr_track1Length = tracks[0] == null ? 0 : lengths[0];
            data.msr_track2Length = tracks[1] == null ? 0 : lengths[1];
            data.msr_track3Length = tracks[2] == null ? 0 : lengths[2];
            if (tracks[0] != null && tracks[0].StartsWith("%"))
            {
                data.msr_cardType = CAPTURE_ENCODE_TYPE.TRACK_1;
            }
            byte[][] encrypted = new byte[3][];
            for (int t = 0; t < 3; t++)
            {
                int padded = (lengths[t] + block - 1) / block * block;
                if ((raw[6] & (1 << t)) != 0 && p + padded <= raw.Length)
                {
                    encrypted[t] = subBytes(raw, p, padded);
                    p += padded;
                }
            }
            data.msr_encTrack1 = encrypted[0];
            data.msr_encTrack2 = encrypted[1];
            data.msr_encTrack3 = encrypted[2];
            byte[][] hashes = new byte[3][];
            for (int t = 0; t < 3; t++)
            {
                if ((raw[6] & (8 << t)) != 0 && p + 20 <= raw.Length)
                {
                    hashes[t] = subBytes(raw, p, 20);
                    p += 20;
                }
            }
            data.msr_hashTrack1 = hashes[0];
            data.msr_hashTrack2 = hashes[1];
            data.msr_hashTrack3 = hashes[2];
            if ((raw[6] & 0x40) != 0 && p + 8 <= raw.Length)
            {
                data.msr_sessionID = subBytes(raw, p, 8);
                p += 8;
            }
            if ((raw[6] & 0x80) != 0 && p + 10 <= raw.Length)
            {
                data.msr_KSN = subBytes(raw, p, 10);
                p += 10;
            }
            if (raw.Length - p > 10)
            {
                data.device_RSN = byteToString(raw, p, 10);
            }
        }

        /// <summary>
        /// A notification is a frame ("ViVO...") with the core's command Commands.DEVICE_EVENT whose
        /// first data byte says what happened: 1 card removed, 2 power on, 3 power off. Anything
        /// else is no notification (type NONE, false).
        /// </summary>
        public static bool checkNotification(byte[] data, ref EVENT_NOTIFICATION_Types type)
        {
            type = EVENT_NOTIFICATION_Types.NONE;
            if (data == null || data.Length < 15 || data[0] != frameHeader[0] || data[1] != frameHeader[1] || data[10] != Commands.DEVICE_EVENT)
            {
                return false;
            }
            switch (data[14])
            {
                case 0x01:
                    type = EVENT_NOTIFICATION_Types.CARD_REMOVED;
                    return true;
                case 0x02:
                    type = EVENT_NOTIFICATION_Types.POWER_ON;
                    return true;
                case 0x03:
                    type = EVENT_NOTIFICATION_Types.POWER_OFF;
                    return true;
            }
            return false;
        }

        public static bool isSecureCommand;
        public static int lastStatus;
        public static string SingleClassKey = "single-instance";
        public static string EmptyClassKey = "no-address";
        public static readonly int PACKET_MIN = 5;
        public static readonly int CMDRSP_OFFSET = 1;
        public static readonly int RSP_OFFSET = 0;
        public static readonly byte GRSiCmd = 0x60;
        public static readonly byte CF800_CMD = 0xF8;
        public static readonly byte SUCCESS = 0x00;
        public static readonly int IDGP2S_BUFFER_SIZE = 1024;
        public static readonly int IDGP2R_HEADER_LEGNTH = 0;
        public static readonly int IDGP2R_RESULT_BYTE_2 = 2;
        public static readonly int MSEC_PER_SEC = 1000;
        public static readonly int RC_DEV_AlreadyOpen = (int)RETURN_CODE.DEVICE_BUSY;
        public static class device_type { public static readonly IDT_DEVICE_Types DYNAMAX_USB = (IDT_DEVICE_Types)100; }
        public static class PARSE_OPTIONS { public static readonly int RESPONSE_NO_WAIT = -1; }
    }
}
