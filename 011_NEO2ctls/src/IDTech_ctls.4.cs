using System;
using IDTechSDK;

namespace NEO2_ctls
{
    internal partial class IDTech_ctls
    {
        public static IDTech_ctls classDict(string ip) { throw new NotImplementedException(); }
        private IDTechSDK.RETURN_CODE felica_readWithMac(int numBlocks, byte[] blockList, ref byte[] blocks, string ip, IDTechSDK.IDTechComm comm) { throw new NotImplementedException(); }
    }
}
