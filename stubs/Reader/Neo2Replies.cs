// Stand-in for the card reader (not part of the product): its answers to the NEO II commands of the
// device-command classes, each in the layout its caller reads.
using System;
using System.Collections.Generic;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        private static readonly byte[] ProductType = { 0x55, 0x33, 0x31 };
        private static readonly byte[] ProcessorType = { 0x4E, 0x00 };
        private static readonly byte[] Aids = Hex("A0000000031010A0000000041010");

        partial void addNeo2Replies()
        {
            byte[] uid = new byte[12];
            new Random().NextBytes(uid);

            On(0x05, 0x00, (s, d) => Cat(new byte[2], ProductType, new byte[8]));
            On(0x05, 0x01, (s, d) => Cat(new byte[2], ProcessorType, new byte[8]));
            On(0x05, 0x02, (s, d) => LengthLE("NEO2 HW Rev B, 2 MB flash"));
            On(0x05, 0x03, (s, d) => LengthLE(uid));
            On(0x05, 0x04, (s, d) => LengthLE("K81 module v1.02.003"));

            Handler tap = (s, d) =>
            {
                s.Event(Transaction(ContactlessEvent()));
                return new byte[4];
            };
            On(0x09, 0x06, tap);

            On(0xDF, 0x81, (s, d) =>
            {
                bool lcdAnswer = d.Length == 1 || (d.Length == 4 && d[1] == 0x32 && d[2] == 0x02);
                if (!lcdAnswer)
                    s.Event(Transaction(EmvStartedEvent()));
                return new byte[4];
            });
            Handler authenticate = (s, d) =>
            {
                s.Event(Transaction(EmvResultEvent(false)));
                return new byte[16];
            };
            On(0xF0, 0xA1, authenticate);
            On(0xFF, 0x01, authenticate);
            On(0xF0, 0xA3, (s, d) =>
            {
                s.Event(Transaction(EmvResultEvent(true)));
                return new byte[16];
            });

            On(0xDF, 0xF0, (s, d) => Cat(new byte[6], new byte[] { 0x01 }, Mac(d.Length > 0 ? d[0] : (byte)1)));
            On(0xDF, 0xD5, (s, d) => { Keep("network", d); return new byte[8]; });
            On(0xDF, 0xD6, (s, d) => Network());
            On(0xDF, 0xF6, (s, d) => { Keep("wifi", d); return new byte[8]; });
            On(0xDF, 0xF7, (s, d) => Wifi());
            On(0xDF, 0xF8, (s, d) => { Keep("mode", d); return new byte[8]; });
            On(0xDF, 0xF9, (s, d) => Cat(new byte[] { Kept("mode", Encoding.ASCII.GetBytes("0;"))[0] }, new byte[7]));
            On(0xDF, 0xFA, (s, d) => Serial());

            On(0xEE, 0x02, (s, d) => { Keep("masking", d); return new byte[8]; });
            On(0xEE, 0x03, (s, d) => TlvReply("EE02", Kept("masking", new byte[] { 0, 0, 4, 4, 0x2A, 0x2A, 1, 0 })));
            On(0xEE, 0x04, (s, d) => { Keep("track", d); return new byte[8]; });
            On(0xEE, 0x05, (s, d) => TlvReply("EE06", Kept("track", new byte[] { 0, 0, 1, 0, 0, 0, 0, 0 })));
            On(0xEE, 0x07, (s, d) => { Keep("whitelist", d); return new byte[8]; });
            On(0xEE, 0x09, (s, d) => WhiteList());

            On(0x04, 0x24, (s, d) => { KeepAid(d); return new byte[12]; });
            On(0x04, 0x34, (s, d) => Cat(new byte[10], AidGroups()));
            On(0x82, 0x0B, tap);

            On(0xDF, 0xF2, (s, d) => { Keep("bluetooth", d); return new byte[8]; });
            On(0xDF, 0xF3, (s, d) => { Keep("swipeAndDone", d); return new byte[8]; });
            On(0xDF, 0xF4, (s, d) => Kept("swipeAndDone", new byte[3]));
            On(0xEE, 0x08, (s, d) => { Keep("whitelist", new byte[0]); return new byte[8]; });
            On(0x02, 0x08, (s, d) => Kept("whitelist", null) is byte[] w && w.Length > 0 ? new byte[8] : new byte[] { NEO2_FAILED, 0x00, NEO2_FAILED, CODE_NOT_FOUND, 0x00 });
        }

        /// <summary>[x, status 0, y, length (little-endian), data] as the NEO II device information reads it.</summary>
        private static byte[] LengthLE(object data)
        {
            byte[] b = Cat(data);
            return Cat(new byte[] { 0x00, 0x00, 0x00, (byte)b.Length, (byte)(b.Length >> 8) }, b);
        }

        /// <summary>Status 0, then a big-endian length and the TLV of one tag, as the masking and track format gets read it.</summary>
        private static byte[] TlvReply(string tag, byte[] value)
        {
            byte[] tlv = Tlv(tag, value);
            return Cat(new byte[] { 0x00, 0x00, (byte)(tlv.Length >> 8), (byte)tlv.Length }, tlv);
        }

        /// <summary>The MAC address of an interface (1 Ethernet, 2 Wi-Fi, 3 Bluetooth), from the device's own prefix.</summary>
        private static byte[] Mac(byte option)
        {
            return new byte[] { 0x00, 0x1C, 0x42, 0x7A, 0x10, (byte)(0x20 + option) };
        }

        /// <summary>
        /// The static flag, a big-endian length of status and fields, status 0, then the
        /// NUL-separated address, subnet, gateway and DNS.
        /// </summary>
        private byte[] Network()
        {
            string[] f = Encoding.ASCII.GetString(Kept("network", Encoding.ASCII.GetBytes("1;192.168.1.230;255.255.255.0;192.168.1.1;192.168.1.17;"))).Split(';');
            if (f[0] != "1")
                return new byte[] { 0x00, 0x00, 0x00, 0x01, 0x00 };
            byte[] fields = Cat(new byte[1], f[1], new byte[1], f[2], new byte[1], f[3], new byte[1], f[4]);
            return Cat(new byte[] { 0x01, 0x00, (byte)(fields.Length >> 8), (byte)fields.Length }, fields);
        }

        /// <summary>
        /// A big-endian length of what follows, the mode, then NUL-ended SSID, password, address,
        /// subnet and gateway.
        /// </summary>
        private byte[] Wifi()
        {
            string[] f = Encoding.ASCII.GetString(Kept("wifi", Encoding.ASCII.GetBytes("1;RDR;readerpw;192.168.2.40;255.255.255.0;192.168.2.1;"))).Split(';');
            byte mode = f[0].Length > 0 ? (byte)f[0][0] : (byte)'0';
            byte[] body = Cat(new byte[] { mode }, f[1], new byte[1], f[2], new byte[1], f[3], new byte[1], f[4], new byte[1], f[5], new byte[1]);
            return Cat(new byte[] { (byte)(body.Length >> 8), (byte)body.Length }, body);
        }

        /// <summary>The serial number, its length in steps of 256 as the caller counts it, padded with the ';' it drops.</summary>
        private static byte[] Serial()
        {
            byte[] serial = Encoding.ASCII.GetBytes("RT40718093".PadRight(256, ';'));
            return Cat(new byte[] { 0x00, 0x01, 0x00 }, serial);
        }

        /// <summary>
        /// Status 0, then EE 07 08 and the kept list with a BER length. The device's own list is
        /// one key-only entry: a byte other than DF, the entry length, seven bytes, the key length
        /// and the key.
        /// </summary>
        private byte[] WhiteList()
        {
            byte[] key = Hex("A000000003");
            byte[] own = Cat(new byte[] { 0x01, (byte)(8 + key.Length) }, new byte[7], new byte[] { (byte)key.Length }, key);
            byte[] list = Kept("whitelist", own);
            return Cat(new byte[] { 0x00, 0x00, 0xEE, 0x07, 0x08 }, BerLength(list.Length), list);
        }

        private void KeepAid(byte[] tlv)
        {
            int i = IndexOf(tlv, Hex("9F06"));
            if (i < 0 || i + 3 > tlv.Length || i + 3 + tlv[i + 2] > tlv.Length)
                return;
            byte[] aid = new byte[tlv[i + 2]];
            Array.Copy(tlv, i + 3, aid, 0, aid.Length);
            lock (Store)
                Store["aid:" + BitConverter.ToString(aid).Replace("-", "")] = tlv;
        }

        /// <summary>
        /// One FFE4 group a kept payment application (the device's own Aids are kept from the
        /// start): active flag (DF69) and kind (DF4D), then the tags it was saved with.
        /// </summary>
        private byte[] AidGroups()
        {
            List<byte[]> groups = new List<byte[]>();
            lock (Store)
                foreach (KeyValuePair<string, byte[]> kv in Store)
                    if (kv.Key.StartsWith("aid:"))
                        groups.Add(Tlv("FFE4", Cat(Tlv("DF69", new byte[] { 0x01 }), Tlv("DF4D", new byte[] { 0x00 }), kv.Value)));
            return Cat(groups.ToArray());
        }
    }
}
