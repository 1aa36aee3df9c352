// Stand-in for the card reader (not part of the product): its answers to the L100 PIN pad commands
// that reach it as RAW_DATA (ASCII strings, hex-built commands, NGA or ITP packets), each in the
// layout its caller reads, the prompts it keeps, what it shows, beeps and the PIN entry it runs,
// and the key entries it sends after a prompt.
using System;
using System.Collections.Generic;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private const byte NO_TIMEOUT = 0x7F;
        private const byte BEEP = 0x38;
        private const int VERSION_REQUEST_LENGTH = 2932;
        private static readonly byte[] CancelPinEntry = { 0x00, 0x00, 0x03, 0x03 };

        /// <summary>Each saved prompt as its command carried it: the prompt number's digits, then the text in hex.</summary>
        private readonly List<string> prompts = new List<string>();

        partial void addL100Replies()
        {
            OnRaw((s, d) => l100Reply(s, Unwrap(d)));
        }

        /// <summary>The data of an NGA packet (STX, length, data, XOR, sum, ETX) or an ITP packet (STX, data, ETX, LRC); anything else as it is.</summary>
        internal static byte[] Unwrap(byte[] d)
        {
            if (d.Length >= 6 && d[0] == 0x02 && d[d.Length - 1] == 0x03 && d[1] + d[2] * 256 == d.Length - 6)
            {
                byte[] data = new byte[d.Length - 6];
                Array.Copy(d, 3, data, 0, data.Length);
                if (Nga(data)[d.Length - 3] == d[d.Length - 3])
                    return data;
            }
            if (d.Length >= 4 && d[0] == 0x02 && d[d.Length - 2] == 0x03)
            {
                byte lrc = 0;
                for (int i = 0; i < d.Length - 1; i++)
                    lrc ^= d[i];
                if (lrc == d[d.Length - 1])
                {
                    byte[] data = new byte[d.Length - 3];
                    Array.Copy(d, 1, data, 0, data.Length);
                    return data;
                }
            }
            return d;
        }

        private byte[] l100Reply(Session s, byte[] d)
        {
            string text = Encoding.ASCII.GetString(d);
            if (text.StartsWith("CRQMODL"))
                return spacedReply("\u0006\u0000CRQMO", 2, "L100-PINPAD", 2);
            if (text.StartsWith("CRQSN"))
                return spacedReply("\u0006\u0000CRQSN\u0000", 4, "L1007200415", 5);
            if (text.StartsWith("CRQBR"))
                return Cat(ACK, "CSC", "BR=", Kept("baud", Encoding.ASCII.GetBytes("9600")));
            if (text.StartsWith("CSBR="))
            {
                Keep("baud", Encoding.ASCII.GetBytes(text.Substring(5)));
                return Cat(ACK, "CSC", "BR=", text.Substring(5));
            }
            if (text.StartsWith("[41]"))
                return Cat(new byte[] { 0x00, 0x00, 0x00, 0x01 }, "L100 GUID ", Fill(new byte[16], 5));
            if (d.Length == VERSION_REQUEST_LENGTH && Array.TrueForAll(d, b => b == 0))
                return Cat(new byte[] { 0x00, 0x00, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 }, "L100 FW v2.01.004", new byte[1]);
            if (isPinEntry(d))
            {
                Keep("pinEntry", new byte[] { 1 });
                Log("L100 PIN entry started: " + Encoding.ASCII.GetString(d, 5 + d[1], d[4 + d[1]]));
                return new byte[] { NO_TIMEOUT, 0x00, 0x00 };
            }
            if (d.Length < 2)
                return null;
            if (IndexOf(d, CancelPinEntry) == 0 && d.Length == CancelPinEntry.Length)
            {
                bool running = Kept("pinEntry", new byte[1])[0] != 0;
                Keep("pinEntry", new byte[1]);
                Log(running ? "L100 PIN entry cancelled" : "L100 no PIN entry to cancel");
                return NoReply;
            }
            if (d[0] == BEEP && d.Length == 2)
                return new byte[] { 0x00 };
            if (d[0] == BEEP && d.Length == 12)
            {
                Log("L100 beep " + Convert.ToInt32(Encoding.ASCII.GetString(d, 4, 4), 16) + " Hz, " + Convert.ToInt32(Encoding.ASCII.GetString(d, 8, 4), 16) + " ms");
                return NoReply;
            }
            byte[] shown = lcdLines(lcdCommand(d));
            if (shown != null)
                return shown;
            if (d[0] == 0x01 && d[1] == 0x2A && d.Length > 2)
                return lcdReply(d);
            if (d[0] == 0x03 && d[1] == 0x00)
            {
                s.Event(KeyEvent("5"));
                return new byte[] { NO_TIMEOUT, 0x00, 0x00 };
            }
            if (d[0] == 0x03 && d[1] == 0x01)
            {
                Log("L100 keypress capture" + (d.Length > 2 && d[2] == 0x02 ? ", key values shown" : ""));
                return new byte[] { NO_TIMEOUT, 0x00, 0x00 };
            }
            if (d[0] == 0x03 && d[1] == 0x02)
                return new byte[] { NO_TIMEOUT, 0x00, 0x00 };
            if (d[0] == 0x03 && d[1] == 0x09)
            {
                s.Event(AmountEvent("2500"));
                return new byte[] { NO_TIMEOUT, 0x00, 0x00 };
            }
            if (d[0] == 0x12 && d[1] == 0x05)
            {
                s.Event(AmountEvent("1500"));
                return new byte[] { 0x00, 0x00, 0x00, 0x00 };
            }
            if (d[0] == 0x90 && (d[1] == 0x41 || d[1] == 0x42))
            {
                s.Event(KeyEvent("42"));
                return new byte[] { 0x00, 0x00, 0x00 };
            }
            return null;
        }

        /// <summary>A PIN entry request: type, PAN length, PAN, maximum and minimum PIN length, message length, message.</summary>
        private static bool isPinEntry(byte[] d)
        {
            int message = d.Length > 1 ? 4 + d[1] : d.Length;
            return d.Length > message && d.Length == message + 1 + d[message];
        }

        /// <summary>
        /// The head, then the text's characters at every step-th byte after it and the bytes after
        /// them, as config_getModelNumber (step 2, 'C' at offset 2) and config_getSerialNumber
        /// (step 4, 'R' at offset 3) read them.
        /// </summary>
        private static byte[] spacedReply(string head, int step, string text, int after)
        {
            byte[] r = new byte[head.Length + step * text.Length + after];
            Array.Copy(Encoding.ASCII.GetBytes(head), r, head.Length);
            for (int i = 0; i < text.Length; i++)
                r[head.Length + step * i] = (byte)text[i];
            r[r.Length - 1] = 0x03;
            return r;
        }

        /// <summary>The hex digits an L100 LCD command was built from.</summary>
        private static string lcdCommand(byte[] d)
        {
            return BitConverter.ToString(d).Replace("-", "");
        }

        /// <summary>
        /// The text lines: 2A 7B, a line byte and text shows a message, 2A 49 prompt number and text
        /// saves a prompt, 2A 69, the line digit, 0 and prompt number shows a saved one (NAK when
        /// none was saved under that number), 70 00 01 and a line byte clears it (05: all lines).
        /// Lines are sent from 0. ACK first when done; null for any other command.
        /// </summary>
        private byte[] lcdLines(string command)
        {
            byte[] done = { ACK, 0x00, 0x00, 0x00, 0x00, 0x00 };
            if (command.StartsWith("012A7B") && command.Length > 8)
            {
                Log("L100 line " + (command[7] - '0' + 1) + ": " + Encoding.ASCII.GetString(Hex(command.Substring(8))));
                return done;
            }
            if (command.StartsWith("012A49") && command.Length > 7)
            {
                lock (prompts)
                    prompts.Add(command.Substring(6));
                return done;
            }
            if (command.StartsWith("012A69") && command.Length > 8)
            {
                string number = command.Substring(8);
                string saved;
                lock (prompts)
                    saved = prompts.FindLast(p => p.StartsWith(number) && p.Length > number.Length && (p.Length - number.Length) % 2 == 0);
                if (saved == null)
                    return new byte[] { NAK, NEO2_FAILED, CODE_NOT_FOUND };
                Log("L100 line " + (command[6] - '0' + 1) + ": " + Encoding.ASCII.GetString(Hex(saved.Substring(number.Length))));
                return done;
            }
            if (command.StartsWith("700001") && command.Length == 8)
            {
                Log(command != "70000105" ? "L100 line " + (command[7] - '0' + 1) + " cleared" : "L100 lines cleared");
                return new byte[6];
            }
            return null;
        }

        /// <summary>ACK first; the backlight kept by 2A 61 comes back at offset 5 for 2A 60; images get their status at offset 7.</summary>
        private byte[] lcdReply(byte[] d)
        {
            switch (d[2])
            {
                case 0x61:
                    Keep("backlight", new byte[] { (byte)(d.Length > 3 && d[3] != 0 ? 1 : 0) });
                    return new byte[] { ACK, 0x00, 0x00, 0x00, 0x00, 0x00 };
                case 0x60:
                    return new byte[] { ACK, 0x00, 0x00, 0x00, 0x00, Kept("backlight", new byte[] { 0x01 })[0] };
                case 0x6D:
                    Keep("image:" + Encoding.ASCII.GetString(d, 3, d.Length - 3), d);
                    return new byte[] { ACK, 0x00, 0x00, 0x00, 0x00, 0x2A, 0x00, 0x00 };
                default:
                    return new byte[] { ACK, 0x00, 0x00, 0x00, 0x00, 0x00 };
            }
        }
    }
}
