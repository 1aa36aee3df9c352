// Stand-in for the card reader (not part of the product): the answers to the IDT_Device and
// IDT_L100 facades' own commands (0xC0 device information, 0xC1 device control, 0xC2 clock and
// keys, 0xC7 firmware update), each reply DATA = [status, code, payload...], and to NGA / ITP
// wrapped raw data.
using System;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        private const byte DEVICE_INFO = 0xC0;
        private const byte DEVICE_CONTROL = 0xC1;
        private const byte DEVICE_CLOCK = 0xC2;
        private const byte FIRMWARE_UPDATE = 0xC7;

        private static readonly byte[] OK = { 0x00, 0x00 };

        /// <summary>A refusal: status 0x01 and the reason.</summary>
        private static byte[] Fail(byte reason)
        {
            return new byte[] { 0x01, reason };
        }

        partial void addDeviceFacadeReplies()
        {
            On(DEVICE_INFO, 0x01, (s, d) => OK);
            On(DEVICE_INFO, 0x02, (s, d) => ok(Encoding.ASCII.GetBytes("NEO v2.00.000 stand-in")));
            // Terminal information: 9F1E (interface device serial) and 9F33 (terminal capabilities).
            On(DEVICE_INFO, 0x03, (s, d) => ok(new byte[] { 0x9F, 0x1E, 0x08, 0x53, 0x54, 0x41, 0x4E, 0x44, 0x49, 0x4E, 0x31, 0x9F, 0x33, 0x03, 0xE0, 0xF8, 0xC8 }));
            On(DEVICE_INFO, 0x04, (s, d) => ok(new byte[] { 0x01, 0x9C }));
            On(DEVICE_INFO, 0x05, (s, d) => ok(Encoding.ASCII.GetBytes("USB BL v1.01")));
            // DRL reader risk parameters: sets 1 to 4, each index then its floor limit (BCD).
            On(DEVICE_INFO, 0x06, (s, d) => d.Length != 1 || d[0] < 1 || d[0] > 4 ? Fail(0x02) : ok(new byte[] { d[0], 0x00, 0x00, (byte)(d[0] * 0x10), 0x00 }));
            // MSR secure parameters: one byte for each flag set, the flag's bit.
            On(DEVICE_INFO, 0x07, (s, d) =>
            {
                if (d.Length != 1 || d[0] == 0 || d[0] > 0x0F)
                    return Fail(0x02);
                byte[] values = new byte[4];
                int n = 0;
                for (int bit = 1; bit <= 8; bit <<= 1)
                    if ((d[0] & bit) != 0)
                        values[n++] = (byte)bit;
                return ok(Sub(values, 0, n));
            });
            On(DEVICE_CONTROL, 0x01, (s, d) => keep("led", d, 3));
            On(DEVICE_CONTROL, 0x02, (s, d) => OK);
            On(DEVICE_CONTROL, 0x03, (s, d) => OK);
            On(DEVICE_CONTROL, 0x04, (s, d) => Encoding.ASCII.GetString(d).StartsWith("-----BEGIN") ? keep("transarmor", d, d.Length) : Fail(0x03));
            On(DEVICE_CONTROL, 0x05, (s, d) => OK);
            On(DEVICE_CONTROL, 0x06, (s, d) => OK);
            On(DEVICE_CONTROL, 0x07, (s, d) => keep("sleep", d, 2));
            On(DEVICE_CLOCK, 0x01, (s, d) => keep("datetime", d, 6));
            On(DEVICE_CLOCK, 0x02, (s, d) => ok(Kept("datetime", new byte[] { 0x26, 0x01, 0x01, 0x00, 0x00, 0x00 })));
            // Key status: PIN DUKPT, PIN master, PIN session, MSR DUKPT, ICC DUKPT, admin.
            On(DEVICE_CLOCK, 0x03, (s, d) => ok(new byte[] { 0x01, 0x00, 0x00, 0x01, 0xFF, 0x01 }));
            On(FIRMWARE_UPDATE, 0x01, (s, d) =>
            {
                if (d.Length != 3 || d[0] > 1 || (d[1] << 8 | d[2]) == 0)
                    return Fail(0x02);
                Keep("fw.blocks", new byte[] { d[1], d[2] });
                Keep("fw.next", new byte[] { 0, 0 });
                return OK;
            });
            On(FIRMWARE_UPDATE, 0x02, (s, d) =>
            {
                byte[] next = Kept("fw.next", null);
                if (next == null || d.Length < 3 || d[0] != next[0] || d[1] != next[1])
                    return Fail(0x04);
                int n = (d[0] << 8 | d[1]) + 1;
                Keep("fw.next", new byte[] { (byte)(n >> 8), (byte)n });
                return OK;
            });
            On(FIRMWARE_UPDATE, 0x03, (s, d) =>
            {
                byte[] blocks = Kept("fw.blocks", null);
                byte[] next = Kept("fw.next", null);
                Keep("fw.next", null);
                return blocks != null && next != null && blocks[0] == next[0] && blocks[1] == next[1] ? OK : Fail(0x05);
            });
            OnRaw(wrappedData);
        }

        /// <summary>Keeps a set command's value when it has the expected length.</summary>
        private byte[] keep(string key, byte[] data, int length)
        {
            if (data.Length != length || length == 0)
                return Fail(0x02);
            Keep(key, data);
            return OK;
        }

        private static byte[] Sub(byte[] data, int offset, int length)
        {
            byte[] r = new byte[length];
            Array.Copy(data, offset, r, 0, length);
            return r;
        }

        /// <summary>
        /// Raw data in an NGA packet (STX, length little-endian, data, XOR, SUM, ETX) or an ITP one
        /// (STX, data, ETX, LRC over every byte before it): answered in the same wrapping with ACK
        /// (0x06) when the check bytes hold, NAK (0x15) when not. Anything else is not its own.
        /// </summary>
        private static byte[] wrappedData(Session session, byte[] d)
        {
            if (d.Length < 4 || d[0] != 0x02)
                return null;
            int len = d[1] | d[2] << 8;
            if (d.Length == len + 6 && d[len + 5] == 0x03)
            {
                byte xor = 0, sum = 0;
                for (int i = 3; i < 3 + len; i++)
                {
                    xor ^= d[i];
                    sum += d[i];
                }
                byte answer = xor == d[len + 3] && sum == d[len + 4] ? (byte)0x06 : (byte)0x15;
                return new byte[] { 0x02, 0x01, 0x00, answer, answer, answer, 0x03 };
            }
            if (d[d.Length - 2] == 0x03)
            {
                byte lrc = 0;
                for (int i = 0; i < d.Length - 1; i++)
                    lrc ^= d[i];
                byte answer = lrc == d[d.Length - 1] ? (byte)0x06 : (byte)0x15;
                return new byte[] { 0x02, answer, 0x03, (byte)(0x02 ^ answer ^ 0x03) };
            }
            return null;
        }
    }
}
