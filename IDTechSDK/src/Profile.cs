/*
 * Tracks the open reader connections in one table, comms, which maps each IDTechComm to its
 * connection type. Lookups, closing, the USB scan and the socket monitor all read or change that
 * table under a lock on it. register and unregister also keep KioskIIIComm and currentNeoClass in
 * step with the table. scanUSB compares /dev/hidraw* nodes against the USB entries. monitorSockets
 * starts a timer whose checkSockets pass copies the IP entries into monitoredSockets and reopens
 * any that left comms without going through close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

namespace IDTechSDK
{
    /// <summary>
    /// The readers the library has open, each an IDTechComm with its device type and connection
    /// type, found by those and by its address (IP, serial port or USB node).
    /// </summary>
    public static partial class Profile
    {
        /// <summary>
        /// Returns the first entry matching both types, and a null or empty ip matches any address;
        /// Dictionary order is unspecified, so with two NEO II readers on USB and no ip, either one
        /// may come back.
        /// </summary>
        public static IDTechComm getComm(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, string ip = "")
        {
            // The timer thread and scanUSB change comms, and enumerating a Dictionary while
            // another thread modifies it throws InvalidOperationException.
            lock (comms)
            {
                foreach (KeyValuePair<IDTechComm, DEVICE_INTERFACE_Types> entry in comms)
                {
                    if (entry.Key.getDeviceType() == deviceType && entry.Value == connectionType && (string.IsNullOrEmpty(ip) || entry.Key.IP == ip))
                    {
                        return entry.Key;
                    }
                }
            }
            return null;
        }
        public static bool deviceIsInitialized(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, string ip)
        {
            IDTechComm comm = getComm(deviceType, connectionType, ip);
            // False both for an unknown combination and for a listed connection that reports
            // itself disconnected.
            return comm != null && comm.isConnected();
        }
        public static bool closeDevice(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, string ip)
        {
            // A match is closed through close, which also stops the monitor from reopening it; no
            // match returns false and touches nothing.
            IDTechComm comm = getComm(deviceType, connectionType, ip);
            if (comm == null)
            {
                return false;
            }
            close(comm);
            return true;
        }
        public static void closeAllDevices()
        {
            List<IDTechComm> all;
            lock (comms)
            {
                // Keys are copied under the lock and closed afterwards, because close removes
                // entries from comms and would break an enumeration of it.
                all = new List<IDTechComm>(comms.Keys);
            }
            foreach (IDTechComm comm in all)
            {
                close(comm);
            }
        }
        /// <summary>Opens the USB readers attached and the serial reader last used, when not open.</summary>
        public static void discoverDevice()
        {
            scanUSB();
            IDT_Device.reopenSerialPort();
        }
        public static void pauseListen(IDTechComm comm)
        {
            // A null comm is ignored.
            comm?.pauseEMVListen();
        }
        public static void resumeListen(IDTechComm comm)
        {
            comm?.resumeEMVListen();
        }
        public static bool isNEO2(IDT_DEVICE_Types deviceType)
        {
            // Two distinct device types both count as NEO II here, so register sets
            // currentNeoClass for either.
            return deviceType == IDT_DEVICE_Types.IDT_DEVICE_NEO_II || deviceType == IDT_DEVICE_Types.idtech_neo2_115792;
        }
        public static List<string> ip_getSocketList()
        {
            // Only IP entries are listed, as a snapshot that later connects or drops do not
            // change.
            List<string> list = new List<string>();
            lock (comms)
            {
                foreach (KeyValuePair<IDTechComm, DEVICE_INTERFACE_Types> entry in comms)
                {
                    if (entry.Value == DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP)
                    {
                        list.Add(entry.Key.IP);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Set by register for a KIOSK III reader and cleared by unregister only when that same
        /// comm leaves.
        /// </summary>
        public static IDTechComm KioskIIIComm;
        /// <summary>
        /// Describes the most recently registered NEO II reader, for example Product "NEO2
        /// /dev/hidraw0"; unregister clears it by comparing that string.
        /// </summary>
        public static NeoClassInfo currentNeoClass;
        public static ProfileSettings _profile = new ProfileSettings { connectionMethod = CONNECTION_OPTION_WAIT_FOR, commTimeout = 3000 };
        public const int CONNECTION_OPTION_WAIT_FOR = 1;

        /// <summary>The file beside the program listing the reader addresses, one &lt;IP&gt; element each.</summary>
        public static readonly string DEVICES_FILE = "NEO2_Devices.xml";

        /// <summary>
        /// Key is the connection and value its interface type, so one comm appears at most once.
        /// </summary>
        private static readonly Dictionary<IDTechComm, DEVICE_INTERFACE_Types> comms = new Dictionary<IDTechComm, DEVICE_INTERFACE_Types>();
        /// <summary>
        /// IP connections the monitor watches, including dropped ones no longer in comms; each
        /// checkSockets pass keeps one entry per address.
        /// </summary>
        private static readonly List<IDTechComm> monitoredSockets = new List<IDTechComm>();
        private static Timer socketMonitor;
        /// <summary>
        /// Serialises scanUSB so two overlapping scans cannot both open the same new node.
        /// </summary>
        private static readonly object scanLock = new object();

        internal static void register(IDTechComm comm, DEVICE_INTERFACE_Types connectionType)
        {
            lock (comms)
            {
                // Indexer assignment instead of Add, so registering a comm again updates its type
                // rather than throwing.
                comms[comm] = connectionType;
            }
            if (comm.getDeviceType() == IDT_DEVICE_Types.IDT_DEVICE_KIOSK_III)
            {
                KioskIIIComm = comm;
            }
            if (isNEO2(comm.getDeviceType()))
            {
                // Each NEO II registration replaces the previous description, so only the latest
                // reader is described.
                currentNeoClass = new NeoClassInfo { Product = "NEO2 " + comm.IP };
            }
        }

        private static void unregister(IDTechComm comm)
        {
            lock (comms)
            {
                // Remove on an absent key just returns false, so unregistering twice leaves the
                // table as it was.
                comms.Remove(comm);
            }
            if (KioskIIIComm == comm)
            {
                KioskIIIComm = null;
            }
            // Clears only when the leaving reader's address matches the one last described; an
            // older NEO II leaving keeps the newer description.
            if (currentNeoClass != null && currentNeoClass.Product == "NEO2 " + comm.IP)
            {
                currentNeoClass = null;
            }
        }

        private static void close(IDTechComm comm)
        {
            // Removing from both lists before closing matters: a comm left in monitoredSockets but
            // gone from comms looks dropped, and checkSockets would reopen it.
            unregister(comm);
            lock (monitoredSockets)
            {
                monitoredSockets.Remove(comm);
            }
            comm.close();
        }

        /// <summary>A connection that ended by itself: it leaves the list and the program is told.</summary>
        internal static void connectionDropped(IDTechComm comm)
        {
            // The comm stays in monitoredSockets and is not closed here, which is what lets an
            // active monitor reconnect it later.
            unregister(comm);
            IDT_Device.sendCallback(DeviceState.Message, null, new IDTTransactionData { Notification = EVENT_NOTIFICATION_Types.POWER_OFF }, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, comm.IP);
        }

        /// <summary>
        /// Registers each USB HID node (/dev/hidraw*) not yet open as the NEO II on USB, and drops
        /// the USB readers whose node is gone; both are told through IDT_Device.sendCallback.
        /// Nothing on systems without such nodes.
        /// </summary>
        internal static void scanUSB()
        {
            // Returns at once on non-Unix platforms or when /dev is missing, leaving the table
            // untouched.
            if (Environment.OSVersion.Platform != PlatformID.Unix || !Directory.Exists("/dev"))
            {
                return;
            }
            lock (scanLock)
            {
                // Matched nodes are removed from this list below, so afterwards it holds only the
                // nodes not yet open.
                List<string> nodes = new List<string>(Directory.GetFiles("/dev", "hidraw*"));
                List<IDTechComm> gone = new List<IDTechComm>();
                lock (comms)
                {
                    foreach (KeyValuePair<IDTechComm, DEVICE_INTERFACE_Types> entry in comms)
                    {
                        // Remove returns true and takes the node out when it still exists. With
                        // nodes hidraw0 and hidraw1, and USB entries at hidraw0 and hidraw2,
                        // hidraw0 is matched, hidraw2 is gone and hidraw1 is left to open.
                        if (entry.Value == DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB && !nodes.Remove(entry.Key.IP))
                        {
                            gone.Add(entry.Key);
                        }
                    }
                }
                // Gone readers are closed outside the comms lock because unregister changes the
                // table being enumerated above.
                foreach (IDTechComm comm in gone)
                {
                    unregister(comm);
                    comm.close();
                    IDT_Device.sendCallback(DeviceState.Message, null, new IDTTransactionData { Notification = EVENT_NOTIFICATION_Types.POWER_OFF }, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, comm.IP);
                }
                foreach (string node in nodes)
                {
                    // A node that fails to open is skipped without a callback and is tried again
                    // on the next scan, since it is still not in comms.
                    IDTechComm comm = IDTechComm.openHID(node, IDT_DEVICE_Types.IDT_DEVICE_NEO_II);
                    if (comm == null)
                    {
                        continue;
                    }
                    register(comm, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB);
                    // A new reader becomes the current device only when no current connection
                    // exists, so an active one is never switched.
                    if (IDTechComm.currentComm() == null)
                    {
                        IDT_Device.setDeviceType(IDT_DEVICE_Types.IDT_DEVICE_NEO_II, DEVICE_INTERFACE_Types.INTERFACE_TYPE_USB, IDT_Device._protocolType, node);
                    }
                    // The node path serves as the address in the POWER_ON callback, matching how
                    // scanUSB compares USB entries to nodes.
                    IDT_Device.sendCallback(DeviceState.Message, null, new IDTTransactionData { Notification = EVENT_NOTIFICATION_Types.POWER_ON }, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, node);
                }
            }
        }

        /// <summary>
        /// Connects to every address DEVICES_FILE lists (as the KIOSK IV over SSI, as the program
        /// connects by hand); success when at least one answers.
        /// </summary>
        internal static RETURN_CODE autoConnect()
        {
            // The file is looked up beside the program's base directory, not the working
            // directory.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DEVICES_FILE);
            if (!File.Exists(file))
            {
                return RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
            }
            XmlDocument doc = new XmlDocument();
            // Malformed XML makes Load throw, and that exception passes to the caller.
            doc.Load(file);
            bool any = false;
            // Every IP element anywhere in the document counts, and its text is trimmed before
            // connecting.
            foreach (XmlNode node in doc.GetElementsByTagName("IP"))
            {
                if (IDTechComm.connectSocket(node.InnerText.Trim(), false, IDT_DEVICE_Types.IDT_DEVICE_KIOSK_IV, DEVICE_PROTOCOL_Types.DEVICE_PROTOCOL_SSI))
                {
                    any = true;
                }
            }
            // No IP elements, or none connecting, gives NO_COMMS_ERROR; one success among many is
            // enough.
            return any ? RETURN_CODE.RETURN_CODE_DO_SUCCESS : RETURN_CODE.RETURN_CODE_NO_COMMS_ERROR;
        }

        /// <summary>
        /// Checks the IP readers every interval seconds while enabled: a connection that dropped is
        /// reconnected when its reader answers again, and told through IDT_Device.sendCallback
        /// (POWER_OFF when it drops, POWER_ON when it comes back).
        /// </summary>
        internal static RETURN_CODE monitorSockets(bool enable, int interval)
        {
            lock (monitoredSockets)
            {
                // Each call first stops the old timer and forgets watched sockets, so re-enabling
                // starts with no memory of earlier drops; a pass already running may still finish.
                socketMonitor?.Dispose();
                socketMonitor = null;
                monitoredSockets.Clear();
                if (!enable)
                {
                    return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
                }
                // The old monitor is already stopped here, so a bad interval leaves monitoring
                // off.
                if (interval <= 0)
                {
                    return RETURN_CODE.RETURN_CODE_INVALID_PARAMETERS;
                }
                // The first pass runs at once, then every interval seconds (5 gives 5000 ms); the
                // product is int, so intervals above 2147483 overflow it.
                socketMonitor = new Timer(_ => checkSockets(), null, 0, interval * 1000);
            }
            return RETURN_CODE.RETURN_CODE_DO_SUCCESS;
        }

        /// <summary>
        /// Runs on thread-pool threads and passes can overlap; the monitoredSockets lock serialises
        /// their second half.
        /// </summary>
        private static void checkSockets()
        {
            List<IDTechComm> open = new List<IDTechComm>();
            lock (comms)
            {
                foreach (KeyValuePair<IDTechComm, DEVICE_INTERFACE_Types> entry in comms)
                {
                    if (entry.Value == DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP)
                    {
                        open.Add(entry.Key);
                    }
                }
            }
            lock (monitoredSockets)
            {
                foreach (IDTechComm comm in open)
                {
                    // Replaces any older comm for the same address with the current one, so a
                    // reconnected reader is not watched twice.
                    monitoredSockets.RemoveAll(c => c.IP == comm.IP);
                    monitoredSockets.Add(comm);
                }
                // Iterates over a copy because a successful reconnect changes the list inside the
                // loop.
                foreach (IDTechComm comm in monitoredSockets.ToArray())
                {
                    // Still in comms means the connection has not dropped, so there is nothing to
                    // reopen.
                    if (open.Contains(comm))
                    {
                        continue;
                    }
                    // Reopens with the same address, SSL setting and device type; null leaves the
                    // old entry for the next pass.
                    IDTechComm again = IDTechComm.openSocket(comm.IP, comm.useSSL, comm.getDeviceType());
                    if (again != null)
                    {
                        // The new comm is listed and replaces the dead one in the watch list, and
                        // its POWER_ON callback carries the reader's address.
                        register(again, DEVICE_INTERFACE_Types.DEVICE_INTERFACE_IP);
                        monitoredSockets.Remove(comm);
                        monitoredSockets.Add(again);
                        IDT_Device.sendCallback(DeviceState.Message, null, new IDTTransactionData { Notification = EVENT_NOTIFICATION_Types.POWER_ON }, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, again.IP);
                    }
                }
            }
        }
    }
}
