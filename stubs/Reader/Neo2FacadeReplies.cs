// Stand-in for the card reader (not part of the product): answers to the library's own NEO 2
// commands (IDTechSDK.Commands.NEO2_*, 0xB0 to 0xBA). Reply DATA is [status, code, payload…],
// status 0 meaning success. It keeps LED, self-check, track, TransArmor, merchant, pass-through
// and power settings, a file system (with the directories its transfers create) and a log of what
// it did.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        private const byte NEO2_LED = 0xB0;
        private const byte NEO2_SELF_CHECK = 0xB1;
        private const byte NEO2_FILE = 0xB2;
        private const byte NEO2_LOG = 0xB3;
        private const byte NEO2_MSR_TRACK = 0xB4;
        private const byte NEO2_TRANSARMOR = 0xB5;
        private const byte NEO2_MERCHANT = 0xB6;
        private const byte NEO2_PASS_THROUGH = 0xB7;
        private const byte NEO2_POWER = 0xB8;
        private const byte NEO2_NFC = 0xB9;
        private const byte NEO2_VERSION = 0xBA;

        /// <summary>Error status of these replies; the code byte tells what was wrong.</summary>
        internal const byte NEO2_FAILED = 0x0A;
        internal const byte CODE_BAD_DATA = 0x01;
        internal const byte CODE_NOT_FOUND = 0x02;
        internal const byte CODE_UNKNOWN_COMMAND = 0x03;

        private static readonly byte[] NFC_TAG_UID = { 0x04, 0x5A, 0x21, 0x6B, 0x2C, 0x51, 0x80 };

        private readonly SortedDictionary<string, byte[]> files = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
        private readonly HashSet<string> directories = new HashSet<string>(StringComparer.Ordinal);
        private readonly List<string> log = new List<string>();

        partial void addNeo2FacadeReplies()
        {
            On(NEO2_LED, 0x01, (s, d) => setting("blueLED", new byte[0], "blue LED off"));
            On(NEO2_LED, 0x02, (s, d) => setting("blueLED", d, "blue LED sequence " + BitConverter.ToString(d)));
            On(NEO2_LED, 0x03, (s, d) => setting("yellowLED", new byte[] { 1 }, "yellow LED on"));
            On(NEO2_LED, 0x04, (s, d) => setting("yellowLED", new byte[] { 0 }, "yellow LED off"));
            // The buzzer only gets a log line here, while a real reader sounds its buzzer.
            On(NEO2_LED, 0x05, (s, d) => done("buzzer"));
            On(NEO2_LED, 0x06, (s, d) => ok(Kept("lightSensor", new byte[] { 0x01, 0x2C })));
            On(NEO2_SELF_CHECK, 0x01, (s, d) => d.Length == 2 && d[0] < 24 && d[1] < 60
                ? setting("selfCheck", d, "self-check at " + d[0] + ":" + d[1].ToString("D2")) : failed(CODE_BAD_DATA));
            On(NEO2_SELF_CHECK, 0x02, (s, d) => ok(Kept("selfCheck", new byte[] { 3, 0 })));
            On(NEO2_FILE, 0x01, writeFile);
            On(NEO2_FILE, 0x02, (s, d) => removeFiles(name(d), false));
            On(NEO2_FILE, 0x03, listDirectory);
            On(NEO2_FILE, 0x04, (s, d) => removeFiles(name(d), true));
            On(NEO2_LOG, 0x01, (s, d) => { lock (log) return ok(Encoding.ASCII.GetBytes(string.Join("\r\n", log))); });
            On(NEO2_LOG, 0x02, (s, d) => { lock (log) log.Clear(); return ok(null); });
            On(NEO2_LOG, 0x03, (s, d) => setting("logEnabled", d, "log " + (d[0] != 0 ? "on" : "off")));
            On(NEO2_LOG, 0x04, (s, d) => setting("notifications", d, "notifications " + (d[0] != 0 ? "on" : "off")));
            On(NEO2_MSR_TRACK, 0x01, (s, d) => d.Length == 1 && d[0] < 8 ? setting("msrTracks", d, "MSR tracks " + d[0]) : failed(CODE_BAD_DATA));
            On(NEO2_MSR_TRACK, 0x02, (s, d) => ok(Kept("msrTracks", new byte[] { 7 })));
            On(NEO2_TRANSARMOR, 0x01, (s, d) => setting("transArmorID", d, "TransArmor ID " + Encoding.ASCII.GetString(d)));
            On(NEO2_TRANSARMOR, 0x02, (s, d) => ok(Kept("transArmorID", Encoding.ASCII.GetBytes("00000000"))));
            On(NEO2_MERCHANT, 0x01, (s, d) => setting("merchant" + d[0], d.Skip(1).ToArray(), "merchant record " + d[0]));
            On(NEO2_MERCHANT, 0x02, (s, d) => Kept("merchant" + d[0], null) is byte[] r ? ok(r) : failed(CODE_NOT_FOUND));
            On(NEO2_PASS_THROUGH, 0x01, (s, d) => setting("iccPassThrough", d, "ICC pass-through " + (d[0] != 0 ? "on" : "off")));
            On(NEO2_PASS_THROUGH, 0x02, (s, d) => setting("l100PassThrough", d, "L100 pass-through " + (d[0] != 0 ? "on" : "off")));
            On(NEO2_POWER, 0x01, (s, d) => setting("power", new byte[] { 1 }, "standby"));
            On(NEO2_POWER, 0x02, (s, d) => setting("power", d, (d[0] != 0 ? "stop" : "sleep") + " mode"));
            // Every poll here answers with the same tag UID, while a real reader returns the UID
            // of the tag held to it.
            On(NEO2_NFC, 0x01, (s, d) => ok(NFC_TAG_UID.Concat(new byte[] { 0x90, 0x00 }).ToArray()));
            On(NEO2_NFC, 0x02, (s, d) => d.Length < 1 ? failed(CODE_BAD_DATA) : ok(new byte[16 * d[0]].Concat(NFC_TAG_UID).ToArray()));
            On(NEO2_VERSION, 0x01, (s, d) => ok(Encoding.ASCII.GetBytes("BL 1.02")));
        }

        private static byte[] ok(byte[] payload)
        {
            return new byte[] { 0x00, 0x00 }.Concat(payload ?? new byte[0]).ToArray();
        }

        private static byte[] failed(byte code)
        {
            return new byte[] { NEO2_FAILED, code };
        }

        /// <summary>Keeps a setting for the get that reads it back; see done.</summary>
        private byte[] setting(string key, byte[] value, string what)
        {
            Keep(key, value);
            return done(what);
        }

        /// <summary>Success, with what was done added to the log when the log is on.</summary>
        private byte[] done(string what)
        {
            if (Kept("logEnabled", new byte[] { 0 })[0] != 0)
            {
                lock (log)
                    log.Add(DateTime.Now.ToString("HH:mm:ss") + " " + what);
            }
            return ok(null);
        }

        /// <summary>The NUL-terminated name a request begins with.</summary>
        private static string name(byte[] data)
        {
            int end = Array.IndexOf(data, (byte)0);
            return Encoding.ASCII.GetString(data, 0, end < 0 ? data.Length : end);
        }

        /// <summary>Name, NUL, offset (4 bytes, big-endian), block: offset 0 starts the file anew.</summary>
        private byte[] writeFile(Session session, byte[] data)
        {
            string file = name(data);
            int at = file.Length + 1;
            if (file.Length == 0 || data.Length < at + 4)
                return failed(CODE_BAD_DATA);
            int offset = (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
            byte[] block = data.Skip(at + 4).ToArray();
            lock (files)
            {
                byte[] old = offset == 0 ? new byte[0] : files.TryGetValue(file, out byte[] f) ? f : null;
                if (old == null || old.Length != offset)
                    return failed(CODE_BAD_DATA);
                files[file] = old.Concat(block).ToArray();
                for (int slash = file.IndexOf('/'); slash > 0; slash = file.IndexOf('/', slash + 1))
                    directories.Add(file.Substring(0, slash));
            }
            return done("file " + file + " at " + offset);
        }

        /// <summary>Removes a file, or a directory with everything below it; fails when there is no such file or directory.</summary>
        private byte[] removeFiles(string path, bool directory)
        {
            lock (files)
            {
                string dir = path.TrimEnd('/');
                if (directory ? !directories.Contains(dir) : !files.ContainsKey(path))
                    return failed(CODE_NOT_FOUND);
                string prefix = dir + "/";
                foreach (string f in files.Keys.Where(f => directory ? f.StartsWith(prefix) : f == path).ToList())
                    files.Remove(f);
                directories.RemoveWhere(d => directory && (d == dir || d.StartsWith(prefix)));
            }
            return done("removed " + path);
        }

        /// <summary>Directory name, NUL, recursive flag, sizes flag: the files below it, one a line.</summary>
        private byte[] listDirectory(Session session, byte[] data)
        {
            string dir = name(data).TrimEnd('/');
            int at = Math.Min(dir.Length + 1, data.Length - 2);
            bool recursive = data[at] != 0, sizes = data[at + 1] != 0;
            string prefix = dir.Length == 0 ? "" : dir + "/";
            List<string> lines = new List<string>();
            lock (files)
            {
                foreach (KeyValuePair<string, byte[]> f in files)
                {
                    string rest = f.Key.StartsWith(prefix) ? f.Key.Substring(prefix.Length) : null;
                    if (rest == null || (!recursive && rest.Contains('/')))
                        continue;
                    lines.Add(sizes ? rest + "\t" + f.Value.Length : rest);
                }
                if (dir.Length > 0 && !directories.Contains(dir))
                    return failed(CODE_NOT_FOUND);
            }
            return ok(Encoding.ASCII.GetBytes(string.Join("\r\n", lines)));
        }
    }
}
