// Stand-in for the card reader (not part of the product): its answers to the remote key injection
// commands (20/10, 20/11, 20/41, 4F/01, 4F/11 and the raw ED 01 49 43), in the layouts the
// library's key-injection code reads: "ViVO", command, sub-command, body, two check bytes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace Reader
{
    public partial class Device
    {
        private const int RKI_SLOTS = 8;
        private const byte RKI_BAD_DATA = 0x01;
        private const byte RKI_OUT_OF_ORDER = 0x02;
        private static readonly byte[] RkiSession = { 0xED, 0x01, 0x49, 0x43 };

        private readonly byte[] rkiOwnKey = RkiRandom(64);
        private readonly List<byte[]> rkiKeys = new List<byte[]>();
        private byte[] rkiServerCek;
        private byte[] rkiServerCsk;
        private byte[] rkiDeviceNonce;

        partial void addRkiReplies()
        {
            On(0x20, 0x11, (s, d) => RkiReply(0x20, 0x11, RkiBody(Cat(RkiLength(rkiOwnKey.Length), rkiOwnKey))));
            On(0x20, 0x10, (s, d) => RkiReply(0x20, 0x10, RkiSendCertificates(d)));
            On(0x20, 0x41, (s, d) => RkiReply(0x20, 0x41, RkiKeyRequest(d)));
            On(0x4F, 0x01, (s, d) => RkiReply(0x4F, 0x01, RkiKeyLoading(d)));
            On(0x4F, 0x11, (s, d) => RkiReply(0x4F, 0x11, RkiVerifyKeys()));
            OnRaw((s, d) =>
            {
                if (!d.SequenceEqual(RkiSession))
                    return null;
                lock (rkiKeys)
                    rkiServerCek = rkiServerCsk = rkiDeviceNonce = null;
                return Success(RAW_DATA, 0x00);
            });
        }

        /// <summary>Keeps the server's CEK and CSK: [length BE][CEK][length BE][CSK].</summary>
        private byte[] RkiSendCertificates(byte[] d)
        {
            int cek = d.Length >= 2 ? (d[0] << 8) | d[1] : -1;
            int csk = cek >= 2 && d.Length >= cek + 4 ? (d[cek + 2] << 8) | d[cek + 3] : -1;
            if (csk < 2 || d.Length != cek + csk + 4)
                return RkiStatus(RKI_BAD_DATA);
            lock (rkiKeys)
            {
                rkiServerCek = d.Skip(2).Take(cek).ToArray();
                rkiServerCsk = d.Skip(cek + 4).ToArray();
            }
            return RkiStatus(0);
        }

        /// <summary>
        /// Answers the server's nonce with the free key slots K, a fresh device nonce and the session
        /// key token (SHA-256 of both nonces). The caller takes K and the key-status length from the
        /// first byte and each following length from the last two bytes of the field before it, so
        /// the body is [K][0][K-2 slot flags][N LE][N-2 nonce bytes][S LE][S token bytes].
        /// </summary>
        private byte[] RkiKeyRequest(byte[] hostNonce)
        {
            lock (rkiKeys)
            {
                if (rkiServerCek == null)
                    return RkiStatus(RKI_OUT_OF_ORDER);
                if (hostNonce.Length == 0)
                    return RkiStatus(RKI_BAD_DATA);
                byte[] nonce = RkiRandom(16);
                byte[] token = RkiSha(hostNonce, nonce);
                byte[] flags = Enumerable.Range(0, RKI_SLOTS - 2).Select(i => (byte)(i < rkiKeys.Count ? 1 : 0)).ToArray();
                rkiDeviceNonce = Cat(nonce, RkiLength(token.Length));
                return RkiBody(Cat(new byte[] { RKI_SLOTS, 0x00 }, flags, RkiLength(nonce.Length + 2), rkiDeviceNonce, token));
            }
        }

        /// <summary>
        /// Loads the keys: [08 00 numKeys 01 00 00 00 00 00] then skt, eks, nonce and sign2, each
        /// after its length (LE); sign2 must be SHA-256 of skt, eks and nonce, eks 16 bytes a key.
        /// </summary>
        private byte[] RkiKeyLoading(byte[] d)
        {
            List<byte[]> fields = new List<byte[]>();
            int at = 9;
            while (fields.Count < 4 && at + 2 <= d.Length && at + 2 + (d[at] | (d[at + 1] << 8)) <= d.Length)
            {
                int length = d[at] | (d[at + 1] << 8);
                fields.Add(d.Skip(at + 2).Take(length).ToArray());
                at += 2 + length;
            }
            lock (rkiKeys)
            {
                if (rkiDeviceNonce == null)
                    return RkiStatus(RKI_OUT_OF_ORDER);
                if (fields.Count < 4 || d[2] < 1 || d[2] > RKI_SLOTS || fields[1].Length != d[2] * 16
                    || !fields[3].SequenceEqual(RkiSha(fields[0], fields[1], fields[2])))
                    return RkiStatus(RKI_BAD_DATA);
                rkiKeys.Clear();
                for (int i = 0; i < d[2]; i++)
                    rkiKeys.Add(fields[1].Skip(16 * i).Take(16).ToArray());
                rkiDeviceNonce = null;
            }
            return RkiStatus(0);
        }

        /// <summary>
        /// The loaded keys' status: [KVS length LE][KVS][sign length LE][sign][nonce length LE][nonce],
        /// KVS the key count (LE) and a 3-byte check value a key, signed with the reader's own key.
        /// </summary>
        private byte[] RkiVerifyKeys()
        {
            lock (rkiKeys)
            {
                if (rkiKeys.Count == 0)
                    return RkiStatus(RKI_OUT_OF_ORDER);
                byte[] kvs = Cat(RkiLength(rkiKeys.Count), Cat(rkiKeys.Select(k => RkiSha(k).Take(3).ToArray()).ToArray()));
                byte[] nonce = RkiRandom(16);
                byte[] sign = RkiSha(rkiOwnKey, kvs, nonce);
                return Cat(RkiLength(kvs.Length), kvs, RkiLength(sign.Length), sign, RkiLength(nonce.Length), nonce);
            }
        }

        /// <summary>"ViVO", command, sub-command, body and the CRC of all of them, low byte first.</summary>
        private static byte[] RkiReply(byte cmd, byte sub, byte[] body)
        {
            byte[] frame = Cat("ViVO", cmd, sub, body, new byte[2]);
            ushort crc = Envelope.Crc(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>A body the caller reads from its third byte on: [length BE][data].</summary>
        private static byte[] RkiBody(byte[] data)
        {
            return Cat(new byte[] { (byte)(data.Length >> 8), (byte)data.Length }, data);
        }

        /// <summary>A body carrying only a status, which the caller reads at its fourth byte.</summary>
        private static byte[] RkiStatus(byte status)
        {
            return RkiBody(new byte[] { 0x00, status });
        }

        private static byte[] RkiLength(int length)
        {
            return new byte[] { (byte)length, (byte)(length >> 8) };
        }

        private static byte[] RkiSha(params byte[][] parts)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(Cat(parts));
        }

        private static byte[] RkiRandom(int count)
        {
            byte[] bytes = new byte[count];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return bytes;
        }
    }
}
