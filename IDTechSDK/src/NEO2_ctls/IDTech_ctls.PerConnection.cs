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

        /// <summary>
        /// Reads numBlocks FeliCa blocks, named by blockList, with their MAC. The reply data is
        /// [status, code, blocks…]; a non-zero status is turned into a return code.
        /// </summary>
        private IDTechSDK.RETURN_CODE felica_readWithMac(int numBlocks, byte[] blockList, ref byte[] blocks, string ip, IDTechSDK.IDTechComm comm)
        {
            if (blockList == null || numBlocks < 1)
            {
                return RETURN_CODE.RETURN_CODE_BAD_VALUES;
            }
            byte[] data = new byte[blockList.Length + 1];
            data[0] = (byte)numBlocks;
            Array.Copy(blockList, 0, data, 1, blockList.Length);
            byte[] response = new byte[1500];
            RETURN_CODE returnCode = comm.executeCommand(Common.grsiP2Command(Commands.NEO2_NFC, 0x02, data), ref response, true, 30);
            if (returnCode != RETURN_CODE.RETURN_CODE_OK)
            {
                return returnCode;
            }
            if (response.Length < 2)
            {
                return RETURN_CODE.RETURN_CODE_INVALID_RESPONSE_ERR;
            }
            if (response[0] != 0x00)
            {
                return Common.getIDGError(response[0], response[1]);
            }
            blocks = Common.subBytes(response, 2, response.Length - 2);
            return returnCode;
        }
    }
}
