using System;
using System.Collections.Generic;
using IDTechSDK;

namespace NEO2_ctls
{
    internal partial class IDTech_ctls
    {
        static Dictionary<string, IDTech_ctls> _classDict;
        private static object dictLock = new Object();

        /// <summary>
        /// Returns the one instance for a connection key and creates it on first use, as the other
        /// device-command classes do.
        /// </summary>
        public static IDTech_ctls classDict(string ip)
        {
            lock (dictLock)
            {
                if (IDT_Device.singleClassInstance)
                    ip = "NEO2-ctls";
                if (ip == null || ip.Length == 0)
                    ip = "SINGLE";
                if (_classDict == null)
                    _classDict = new Dictionary<string, IDTech_ctls>();
                if (!_classDict.ContainsKey(ip))
                    _classDict.Add(ip, new IDTech_ctls());
                return _classDict[ip];
            }
        }

        private IDTechSDK.RETURN_CODE felica_readWithMac(int numBlocks, byte[] blockList, ref byte[] blocks, string ip, IDTechSDK.IDTechComm comm) { throw new NotImplementedException(); }
    }
}
