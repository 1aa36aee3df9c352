using System;
using System.Collections.Generic;

namespace IDTechSDK
{
    public static partial class Profile
    {
        public static IDTechComm getComm(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, string ip = "") { throw new NotImplementedException(); }
        public static bool deviceIsInitialized(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, string ip) { throw new NotImplementedException(); }
        public static bool closeDevice(IDT_DEVICE_Types deviceType, DEVICE_INTERFACE_Types connectionType, string ip) { throw new NotImplementedException(); }
        public static void closeAllDevices() { throw new NotImplementedException(); }
        public static void discoverDevice() { throw new NotImplementedException(); }
        public static void pauseListen(IDTechComm comm) { throw new NotImplementedException(); }
        public static void resumeListen(IDTechComm comm) { throw new NotImplementedException(); }
        public static bool isNEO2(IDT_DEVICE_Types deviceType) { throw new NotImplementedException(); }
        public static List<string> ip_getSocketList() { throw new NotImplementedException(); }
        public static IDTechComm KioskIIIComm;
        public static NeoClassInfo currentNeoClass;
        public static ProfileSettings _profile;
        public static readonly int CONNECTION_OPTION_WAIT_FOR = 1;
    }
}
