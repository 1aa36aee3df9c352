// Stand-in for the card reader (not part of the product): the NEO II's EMV configuration, contact
// (IDTechSDK.Commands.NEO2_EMV_CONFIG, 0xBB) and contactless (NEO2_CTLS_CONFIG, 0xBC), one table
// of sub-commands serving both, reply DATA [status, code, payload...]; and the contactless
// configuration group commands of NEO2_ctls (04-20 save, 04-2C defaults). Each interface keeps
// its own AIDs (by their 9F06 value; the contactless ones are those 04-24/04-34 keep), terminal
// data, CA public keys (by RID and index), CRL entries, major configuration and configuration
// groups (by number). It starts with defaults of its own, which the restore sub-commands put back.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        private const byte NEO2_EMV_CONFIG = 0xBB;
        private const byte NEO2_CTLS_CONFIG = 0xBC;

        private const int CAPK_NAME = 6;
        private const int CRL_ENTRY = 9;
        private const string KERNEL_VERSION = "EMV L2 kernel 4.3.0 stand-in";
        private const string KERNEL_CHECK_VALUE = "5A3C91E0";

        partial void addEmvConfigReplies()
        {
            Dictionary<string, byte[]> contact = new Dictionary<string, byte[]>
            {
                ["emv.aid:A0000000031010"] = Cat(Tlv("9F06", Hex("A0000000031010")), Tlv("9F09", Hex("008C")), Tlv("9F1B", Hex("00001770"))),
                ["emv.aid:A0000000041010"] = Cat(Tlv("9F06", Hex("A0000000041010")), Tlv("9F09", Hex("0002")), Tlv("9F1B", Hex("00001388"))),
                ["emv.terminal"] = Hex("5F2A0208405F3601029F1A0208409F3303E0F8C89F3501229F40056000F0A001"),
                ["emv.major"] = new byte[] { 5 },
            };
            Dictionary<string, byte[]> contactless = new Dictionary<string, byte[]>
            {
                ["ctls.terminal"] = Hex("5F2A0208409F1A0208409F3303E0F8C89F3501259F660436004000"),
                ["ctls.group:0"] = Cat(Tlv("FFE4", new byte[] { 0 }), Tlv("9F1B", Hex("00001388")), Tlv("9F66", Hex("36004000"))),
            };
            for (int i = 0; i + 7 <= Aids.Length; i += 7)
                contactless["aid:" + BitConverter.ToString(Aids, i, 7).Replace("-", "")] = Tlv("9F06", Aids.Skip(i).Take(7).ToArray());
            foreach (string rid in new[] { "A000000003", "A000000004" })
            {
                byte[] key = DefaultKey(Hex(rid), (byte)(rid.EndsWith("3") ? 0x99 : 0xFA));
                contact["emv.capk:" + Name(key, CAPK_NAME)] = key;
                contactless["ctls.capk:" + Name(key, CAPK_NAME)] = key;
            }
            addEmvTable(NEO2_EMV_CONFIG, "emv.", "emv.aid:", contact);
            addEmvTable(NEO2_CTLS_CONFIG, "ctls.", "aid:", contactless);

            On(0x04, 0x20, (s, d) =>
            {
                byte[] number = TagValue(d, "FFE4") ?? new byte[1];
                Keep("ctls.group:" + number.Aggregate(0, (n, b) => n << 8 | b), d);
                return new byte[12];
            });
            On(0x04, 0x2C, (s, d) =>
            {
                restore(contactless, "ctls.group:");
                return new byte[12];
            });
        }

        /// <summary>
        /// The sub-commands of one interface's command: its store keys begin with prefix, its AIDs'
        /// with aids; defaults are its entries at start.
        /// </summary>
        private void addEmvTable(byte command, string prefix, string aids, Dictionary<string, byte[]> defaults)
        {
            restore(defaults, "");
            On(command, 0x11, (s, d) => entry(aids + Name(d, d.Length)));
            On(command, 0x12, (s, d) => remove(aids + Name(d, d.Length)));
            On(command, 0x13, (s, d) => ok(Cat(entries(aids).Select(e => Cat((byte)(e.Key.Length / 2), Hex(e.Key))).ToArray())));
            On(command, 0x14, (s, d) =>
            {
                if (d.Length < 2 || d[0] == 0 || d.Length <= 1 + d[0])
                    return failed(CODE_BAD_DATA);
                byte[] name = d.Skip(1).Take(d[0]).ToArray();
                byte[] tlv = d.Skip(1 + d[0]).ToArray();
                byte[] aid = TagValue(tlv, "9F06");
                Keep(aids + Name(aid ?? name, (aid ?? name).Length), aid == null ? Cat(Tlv("9F06", name), tlv) : tlv);
                return ok(null);
            });
            On(command, 0x15, (s, d) => removeAll(aids));
            On(command, 0x16, (s, d) => restore(defaults, aids));
            On(command, 0x21, (s, d) => entry(prefix + "terminal"));
            On(command, 0x22, (s, d) => remove(prefix + "terminal"));
            On(command, 0x24, (s, d) => { Keep(prefix + "terminal", d); return ok(null); });
            On(command, 0x31, (s, d) => entry(prefix + "capk:" + Name(d, CAPK_NAME)));
            On(command, 0x32, (s, d) => remove(prefix + "capk:" + Name(d, CAPK_NAME)));
            On(command, 0x33, (s, d) => ok(Cat(entries(prefix + "capk:").Select(e => Hex(e.Key)).ToArray())));
            On(command, 0x34, (s, d) =>
            {
                if (d.Length < CAPK_NAME)
                    return failed(CODE_BAD_DATA);
                Keep(prefix + "capk:" + Name(d, CAPK_NAME), d);
                return ok(null);
            });
            On(command, 0x35, (s, d) => removeAll(prefix + "capk:"));
            On(command, 0x36, (s, d) => restore(defaults, prefix + "capk:"));
            On(command, 0x42, (s, d) =>
            {
                List<string> gone = crlEntries(d).Select(e => prefix + "crl:" + e).ToList();
                lock (Store)
                {
                    if (gone.Count == 0 || gone.Any(k => !Store.ContainsKey(k)))
                        return failed(CODE_NOT_FOUND);
                    gone.ForEach(k => Store.Remove(k));
                }
                return ok(null);
            });
            On(command, 0x43, (s, d) => ok(Cat(entries(prefix + "crl:").Select(e => Hex(e.Key)).ToArray())));
            On(command, 0x44, (s, d) =>
            {
                List<string> added = crlEntries(d);
                if (added.Count == 0)
                    return failed(CODE_BAD_DATA);
                added.ForEach(e => Keep(prefix + "crl:" + e, Hex(e)));
                return ok(null);
            });
            On(command, 0x45, (s, d) => removeAll(prefix + "crl:"));
            On(command, 0x51, (s, d) => entry(prefix + "major"));
            On(command, 0x54, (s, d) =>
            {
                if (d.Length != 1 || d[0] < 1 || d[0] > 23)
                    return failed(CODE_BAD_DATA);
                Keep(prefix + "major", d);
                return ok(null);
            });
            On(command, 0x61, (s, d) => d.Length != 2 ? failed(CODE_BAD_DATA) : entry(prefix + "group:" + (d[0] << 8 | d[1])));
            On(command, 0x62, (s, d) => d.Length != 2 ? failed(CODE_BAD_DATA) : remove(prefix + "group:" + (d[0] << 8 | d[1])));
            On(command, 0x71, (s, d) => ok(Encoding.ASCII.GetBytes(KERNEL_VERSION)));
            On(command, 0x72, (s, d) => ok(Encoding.ASCII.GetBytes(KERNEL_CHECK_VALUE)));
            On(command, 0x73, (s, d) =>
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] all = Cat(entries(prefix).Select(e => Cat(e.Key, e.Value)).ToArray());
                    return ok(Encoding.ASCII.GetBytes(Name(sha.ComputeHash(all), 4)));
                }
            });
        }

        /// <summary>The kept entry, or the reader's error when there is none.</summary>
        private byte[] entry(string key)
        {
            byte[] value = Kept(key, null);
            return value == null ? failed(CODE_NOT_FOUND) : ok(value);
        }

        private byte[] remove(string key)
        {
            lock (Store)
                return Store.Remove(key) ? ok(null) : failed(CODE_NOT_FOUND);
        }

        private byte[] removeAll(string prefix)
        {
            lock (Store)
                foreach (string key in Store.Keys.Where(k => k.StartsWith(prefix)).ToList())
                    Store.Remove(key);
            return ok(null);
        }

        /// <summary>Puts back the defaults whose keys begin with prefix.</summary>
        private byte[] restore(Dictionary<string, byte[]> defaults, string prefix)
        {
            foreach (KeyValuePair<string, byte[]> d in defaults.Where(d => d.Key.StartsWith(prefix)))
                Keep(d.Key, d.Value);
            return ok(null);
        }

        /// <summary>The kept entries whose keys begin with prefix, the rest of the key first, in order.</summary>
        private List<KeyValuePair<string, byte[]>> entries(string prefix)
        {
            lock (Store)
                return Store.Where(e => e.Key.StartsWith(prefix))
                    .Select(e => new KeyValuePair<string, byte[]>(e.Key.Substring(prefix.Length), e.Value))
                    .OrderBy(e => e.Key, StringComparer.Ordinal).ToList();
        }

        /// <summary>The CRL entries of data as hex; none when data is not whole entries.</summary>
        private static List<string> crlEntries(byte[] data)
        {
            List<string> list = new List<string>();
            for (int i = 0; data.Length % CRL_ENTRY == 0 && i < data.Length; i += CRL_ENTRY)
                list.Add(Name(data.Skip(i).ToArray(), CRL_ENTRY));
            return list;
        }

        /// <summary>The first count bytes of data (all when it is shorter) as hex.</summary>
        private static string Name(byte[] data, int count)
        {
            return BitConverter.ToString(data, 0, Math.Min(count, data.Length)).Replace("-", "");
        }

        /// <summary>
        /// The value of the first top-level TLV with the tag (hex), or null. FFxx and EExx tags
        /// are two bytes, as the reader's own tags are.
        /// </summary>
        private static byte[] TagValue(byte[] tlv, string tag)
        {
            int p = 0;
            while (p < tlv.Length)
            {
                int start = p++;
                if (tlv[start] == 0xFF || tlv[start] == 0xEE)
                    p++;
                else if ((tlv[start] & 0x1F) == 0x1F)
                    while (p < tlv.Length && (tlv[p++] & 0x80) != 0)
                    {
                    }
                if (p >= tlv.Length)
                    return null;
                string found = Name(tlv.Skip(start).ToArray(), p - start);
                int length = tlv[p++];
                if (length == 0x81 || length == 0x82)
                {
                    int count = length - 0x80;
                    length = 0;
                    for (int i = 0; i < count && p < tlv.Length; i++)
                        length = length << 8 | tlv[p++];
                }
                if (p + length > tlv.Length)
                    return null;
                if (found == tag)
                    return tlv.Skip(p).Take(length).ToArray();
                p += length;
            }
            return null;
        }

        /// <summary>
        /// A CA public key of the reader's own: RID, index, SHA-1 and RSA, the hash of RID, index,
        /// modulus and exponent, exponent 3, then a 64-byte modulus of its own bytes.
        /// </summary>
        private static byte[] DefaultKey(byte[] rid, byte index)
        {
            byte[] modulus = Fill(new byte[64], index);
            modulus[0] |= 0x80;
            byte[] exponent = { 0, 0, 0, 3 };
            using (SHA1 sha = SHA1.Create())
                return Cat(rid, index, new byte[] { 1, 1 }, sha.ComputeHash(Cat(rid, index, modulus, exponent)), exponent, new byte[] { 0, 64 }, modulus);
        }
    }
}
