// Stand-in for the card reader (not part of the product): its screens and objects for the NEO II
// LCD commands, kept as they are created, cloned, stored and loaded, the screen shown, the lines,
// sound, screen saver and camera it was asked for, and the button press it sends once a screen
// with buttons is shown.
using System;
using System.Collections.Generic;
using System.Text;

namespace Reader
{
    public partial class Device
    {
        private class ScreenObject
        {
            internal string Screen;
            internal string Name;
            internal ushort ID;
            internal byte Type;
            internal ushort X;
            internal ushort Y;

            /// <summary>The same object on another screen, under another ID.</summary>
            internal ScreenObject CopyTo(string screen, ushort id)
            {
                ScreenObject o = (ScreenObject)MemberwiseClone();
                o.Screen = screen;
                o.ID = id;
                return o;
            }
        }

        private const byte LCD_TYPE_BUTTON = 2;
        private const byte LCD_CLASS = 0xD2;
        private const byte BUTTON_EVENT = 0x01;

        private readonly Dictionary<string, ushort> screens = new Dictionary<string, ushort>();
        private readonly List<ScreenObject> objects = new List<ScreenObject>();
        private ushort nextID = 0x0101;
        private byte[] pendingButton;
        private string activeScreen = "";
        private Dictionary<string, ushort> storedScreens;
        private List<ScreenObject> storedObjects;

        partial void addLcdReplies()
        {
            On(0x10, 0x00, (s, d) =>
            {
                ushort id = screenID(CString(d, 0), true);
                return new byte[] { 0x00, 0x00, 0x00, 0x01, (byte)(id >> 8), (byte)id, 0x00, 0x00, 0x00, 0x00 };
            });
            On(0x10, 0x02, (s, d) =>
            {
                string name = CString(d, 0);
                lock (screens)
                {
                    screens.Remove(name);
                    objects.RemoveAll(o => o.Screen == name);
                    if (activeScreen == name)
                        activeScreen = "";
                }
                return new byte[10];
            });
            On(0x17, 0x01, (s, d) =>
            {
                byte[] name;
                lock (screens)
                    name = Encoding.UTF8.GetBytes(activeScreen);
                return Cat(new byte[4], name);
            });
            On(0x17, 0x02, (s, d) =>
            {
                string name = CString(d, 0);
                lock (screens)
                {
                    if (!screens.ContainsKey(name))
                        return new byte[] { NEO2_FAILED, 0x00, CODE_NOT_FOUND, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    activeScreen = name;
                }
                // On a real reader a button event comes only when the user presses the button.
                // This stub sends the first button's press at once when the screen is shown, with
                // no touch.
                byte[] press = firstButton(name);
                if (press != null)
                    s.Event(press, BUTTON_EVENT);
                return new byte[8];
            });
            On(0xEF, 0xB4, (s, d) =>
            {
                string screen = CString(d, 0);
                string clone = CString(d, Encoding.UTF8.GetByteCount(screen) + 1);
                lock (screens)
                {
                    if (!screens.ContainsKey(screen) || clone.Length == 0 || screens.ContainsKey(clone))
                        return new byte[] { NEO2_FAILED, CODE_NOT_FOUND, 0x00, 0x00, 0x00, 0x00 };
                    ushort id = screenID(clone, true);
                    foreach (ScreenObject o in objects.FindAll(x => x.Screen == screen))
                        objects.Add(o.CopyTo(clone, nextID++));
                    return new byte[] { 0x00, 0x00, (byte)(id >> 8), (byte)id, 0x00, 0x00 };
                }
            });
            On(0x00, 0xA1, (s, d) => addObject(d));
            On(0x01, 0xA1, (s, d) =>
            {
                string screen = CString(d, 0);
                string name = CString(d, Encoding.UTF8.GetByteCount(screen) + 1);
                lock (screens)
                    return objects.Exists(o => o.Screen == screen && o.Name == name) ? new byte[4] : new byte[] { 0x00, 0x00, NEO2_FAILED, 0x00 };
            });
            On(0xD1, 0x01, (s, d) =>
            {
                string screen = CString(d, 0);
                string name = CString(d, Encoding.UTF8.GetByteCount(screen) + 1);
                int i = Encoding.UTF8.GetByteCount(screen) + Encoding.UTF8.GetByteCount(name) + 4;
                lock (screens)
                {
                    ScreenObject o = objects.Find(x => x.Screen == screen && x.Name == name);
                    if (o == null || i + 3 >= d.Length)
                        return new byte[] { 0x00, NEO2_FAILED, CODE_NOT_FOUND, 0x00 };
                    o.X = (ushort)(d[i] | d[i + 1] << 8);
                    o.Y = (ushort)(d[i + 2] | d[i + 3] << 8);
                }
                return new byte[4];
            });
            On(0xD1, 0x02, (s, d) =>
            {
                string screen = CString(d, 0);
                string name = CString(d, screen.Length + 1);
                lock (screens)
                    objects.RemoveAll(o => o.Screen == screen && o.Name == name);
                return new byte[8];
            });
            On(0xD1, 0x03, (s, d) =>
            {
                byte[] press;
                lock (screens)
                {
                    press = pendingButton;
                    pendingButton = null;
                }
                return press ?? new byte[] { 0x00, 0x00 };
            });
            On(0xD1, 0x04, (s, d) =>
            {
                lock (screens)
                {
                    storedScreens = new Dictionary<string, ushort>(screens);
                    storedObjects = new List<ScreenObject>(objects);
                }
                return new byte[8];
            });
            On(0xD1, 0x05, (s, d) =>
            {
                lock (screens)
                {
                    if (storedScreens == null)
                        return new byte[] { 0x00, NEO2_FAILED, CODE_NOT_FOUND, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    screens.Clear();
                    objects.Clear();
                    foreach (KeyValuePair<string, ushort> kv in storedScreens)
                        screens[kv.Key] = kv.Value;
                    objects.AddRange(storedObjects);
                }
                return new byte[8];
            });
            On(0xE9, 0x80, (s, d) => shown("line 0: " + Encoding.ASCII.GetString(d), 4));
            On(0xE9, 0xA0, (s, d) => shown("line 1: " + Encoding.ASCII.GetString(d), 4));
            On(0xEF, 0xA8, (s, d) => shown("playing " + CString(d, 0) + ", audio type " + d[d.Length - 1], 6));
            On(0x02, 0x02, (s, d) => shown("audio stopped", 10));
            On(0xEF, 0xA9, (s, d) => shown("screen saver " + CString(d, 0), 6));
            On(0x0F, 0x05, (s, d) => shown("QR scan started", 10));
            On(0x0F, 0x06, (s, d) => shown("QR scan stopped", 10));
            On(0x10, 0x0A, (s, d) => shown("camera started", 10));
            On(0x10, 0x0B, (s, d) => shown("camera stopped", 10));
            On(LCD_CLASS, 0x51, (s, d) =>
            {
                lock (screens)
                {
                    screens.Clear();
                    objects.Clear();
                }
                return new byte[8];
            });
            On(LCD_CLASS, 0x52, (s, d) =>
            {
                byte[] entries = new byte[0];
                lock (screens)
                {
                    foreach (KeyValuePair<string, ushort> kv in screens)
                        entries = Cat(entries, new byte[] { (byte)(kv.Value >> 8), (byte)kv.Value }, kv.Key, (byte)0);
                    return lcdList(screens.Count, entries);
                }
            });
            On(LCD_CLASS, 0x53, (s, d) => objectList(CString(d, 0)));
            On(LCD_CLASS, 0x54, (s, d) =>
            {
                bool found;
                lock (screens)
                    found = screens.ContainsKey(CString(d, 0));
                return new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, (byte)(found ? 1 : 0), 0x00 };
            });
            On(LCD_CLASS, 0x55, (s, d) =>
            {
                string name = CString(d, 0);
                byte[] entries = new byte[0];
                lock (screens)
                {
                    List<ScreenObject> found = objects.FindAll(o => o.Name == name);
                    foreach (ScreenObject o in found)
                        entries = Cat(entries, o.Screen, (byte)0);
                    return lcdList(found.Count, entries);
                }
            });
            On(0x00, 0x78, (s, d) =>
            {
                ushort id = (ushort)(d.Length > 1 ? d[0] * 256 + d[1] : 0);
                string name = null;
                lock (screens)
                    foreach (KeyValuePair<string, ushort> kv in screens)
                        if (kv.Value == id)
                            name = kv.Key;
                return Cat(new byte[10], (byte)(name != null ? 1 : 0), name ?? "");
            });
            On(0x00, 0x79, (s, d) =>
            {
                ushort id = (ushort)(d.Length > 1 ? d[0] * 256 + d[1] : 0);
                ScreenObject o;
                lock (screens)
                    o = objects.Find(x => x.ID == id);
                byte[] items = o == null ? new byte[0] : Cat(o.Screen, (byte)0, o.Name, (byte)0, "type " + o.Type, (byte)0);
                return Cat(new byte[9], new byte[] { (byte)(items.Length >> 8), (byte)items.Length }, items);
            });
        }

        /// <summary>
        /// Status 0 at [4], the number of entries at [5] (where the callers take it from), a 0 at
        /// [6], then the entries to the end of the reply.
        /// </summary>
        private static byte[] lcdList(int count, byte[] entries)
        {
            return Cat(new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, (byte)count, 0x00 }, entries);
        }

        /// <summary>The objects of a screen: ID high byte first, then the NUL-ended name.</summary>
        private byte[] objectList(string screen)
        {
            byte[] entries = new byte[0];
            lock (screens)
            {
                List<ScreenObject> found = objects.FindAll(x => x.Screen == screen);
                foreach (ScreenObject o in found)
                    entries = Cat(entries, new byte[] { (byte)(o.ID >> 8), (byte)o.ID }, o.Name, (byte)0);
                return lcdList(found.Count, entries);
            }
        }

        /// <summary>Logs what the reader shows or plays; the reply is a zero status as long as its caller reads it.</summary>
        private static byte[] shown(string what, int replyLength)
        {
            Log(what);
            return new byte[replyLength];
        }

        private ushort screenID(string name, bool create)
        {
            lock (screens)
            {
                if (!screens.TryGetValue(name, out ushort id) && create)
                {
                    id = nextID++;
                    screens[name] = id;
                }
                return id;
            }
        }

        /// <summary>
        /// Keeps an object (screen name, object name, type, then for buttons alignment and
        /// coordinates low byte first) and answers with status, screen and object IDs and its
        /// corners, high byte first.
        /// </summary>
        private byte[] addObject(byte[] d)
        {
            ScreenObject o = new ScreenObject();
            o.Screen = CString(d, 0);
            int i = Encoding.UTF8.GetByteCount(o.Screen) + 1;
            o.Name = CString(d, i);
            i += Encoding.UTF8.GetByteCount(o.Name) + 1;
            o.Type = i < d.Length ? d[i] : (byte)0;
            if (o.Type == LCD_TYPE_BUTTON && i + 5 < d.Length)
            {
                o.X = (ushort)(d[i + 2] | d[i + 3] << 8);
                o.Y = (ushort)(d[i + 4] | d[i + 5] << 8);
            }
            ushort sid = screenID(o.Screen, true);
            lock (screens)
            {
                o.ID = nextID++;
                objects.Add(o);
            }
            ushort right = (ushort)(o.X + 100), bottom = (ushort)(o.Y + 40);
            return new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, (byte)(sid >> 8), (byte)sid, (byte)(o.ID >> 8), (byte)o.ID,
                (byte)(o.X >> 8), (byte)o.X, (byte)(o.Y >> 8), (byte)o.Y, 0x00, (byte)(right >> 8), (byte)right, (byte)(bottom >> 8), (byte)bottom, 0x00 };
        }

        /// <summary>The press of the first button of a screen (kept for the next button-event poll as well); null when it has none.</summary>
        private byte[] firstButton(string screen)
        {
            lock (screens)
            {
                ScreenObject o = objects.Find(x => x.Screen == screen && isButton(x.Type));
                if (o == null)
                    return null;
                pendingButton = ButtonEvent(screenID(screen, false), o.ID, o.Screen, o.Name, false);
                return pendingButton;
            }
        }

        /// <summary>The object types that are buttons: generic, cancel, enter and text-only (2 to 5).</summary>
        private static bool isButton(byte type)
        {
            return type >= 2 && type <= 5;
        }

        /// <summary>The NUL-ended UTF-8 string at an offset.</summary>
        internal static string CString(byte[] d, int offset)
        {
            if (offset >= d.Length)
                return "";
            int end = Array.IndexOf(d, (byte)0, offset);
            if (end < 0)
                end = d.Length;
            return Encoding.UTF8.GetString(d, offset, end - offset);
        }
    }
}
