using System;
using System.Collections.Generic;
using IDTechSDK;

namespace L100_pin
{
    partial class IDTech_pin
    {
        static Dictionary<string, IDTech_pin> _classDict;
        private static object dictLock = new Object();

        /// <summary>
        /// Returns the one instance for a connection key and creates it on first use, as the other
        /// device-command classes do.
        /// </summary>
        public static IDTech_pin classDict(string ip)
        {
            lock (dictLock)
            {
                if (IDT_Device.singleClassInstance)
                    ip = "L100-pin";
                if (ip == null || ip.Length == 0)
                    ip = "SINGLE";
                if (_classDict == null)
                    _classDict = new Dictionary<string, IDTech_pin>();
                if (!_classDict.ContainsKey(ip))
                    _classDict.Add(ip, new IDTech_pin());
                return _classDict[ip];
            }
        }
    }
}
