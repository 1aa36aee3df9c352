using System;
using System.Collections.Generic;

namespace IDTechSDK
{
    public static partial class Common
    {
        public static byte[] getByteArray(string hex) { throw new NotImplementedException(); }
        public static string getHexStringFromBytes(byte[] data) { throw new NotImplementedException(); }
        public static byte[] HexStringToBytes(string hex) { throw new NotImplementedException(); }
        public static byte[] EncodeStringToBytes(string text, char separator = ' ') { throw new NotImplementedException(); }
        public static string stringToHexString(string text) { throw new NotImplementedException(); }
        public static string byteToString(byte[] data, int offset, int length) { throw new NotImplementedException(); }
        public static byte[] subBytes(byte[] data, int offset, int length) { throw new NotImplementedException(); }
        public static string filterString(string text) { throw new NotImplementedException(); }
        public static int BcdToDec(byte bcd) { throw new NotImplementedException(); }
        public static string getDataLength(int length) { throw new NotImplementedException(); }
        public static string getTimeout(int timeout) { throw new NotImplementedException(); }
        public static void pause(int milliseconds) { throw new NotImplementedException(); }
        public static byte[] grsiP2Command(byte command, byte subCommand, byte[] data = null) { throw new NotImplementedException(); }
        public static byte[] makeCommand(byte[] data) { throw new NotImplementedException(); }
        public static RETURN_CODE getIDGError(byte status, byte code) { throw new NotImplementedException(); }
        public static byte[] defaultTermialConfiguration(int configuration) { throw new NotImplementedException(); }
        public static byte[] encodeTags(Dictionary<string, string> tags) { throw new NotImplementedException(); }
        public static byte[] encodeTagsNoSort(Dictionary<string, string> tags) { throw new NotImplementedException(); }
        public static byte[] getTagData(byte[] tlv, string tag) { throw new NotImplementedException(); }
        public static Dictionary<string, string> processTLVUnencrypted(byte[] tlv, bool flag) { throw new NotImplementedException(); }
        public static Dictionary<string, Dictionary<string, string>> processTLV(byte[] tlv, bool flag) { throw new NotImplementedException(); }
        public static Dictionary<string, Dictionary<string, string>>[] processTLVByFFE4(byte[] tlv) { throw new NotImplementedException(); }
        public static void processTLVStream(byte[] tlv, ref IDTTransactionData data, bool flag) { throw new NotImplementedException(); }
        public static void updateTags(ref byte[] tags) { throw new NotImplementedException(); }
        public static int getNextTag(byte[] data, int length, ref Dictionary<string, string> values, ref int shift) { throw new NotImplementedException(); }
        public static void parserEnhancedEncryptionMSRFormat(IDTTransactionData data, byte[] raw, bool flag) { throw new NotImplementedException(); }
        public static bool checkNotification(byte[] data, ref EVENT_NOTIFICATION_Types type) { throw new NotImplementedException(); }
        public static bool isSecureCommand;
        public static int lastStatus;
        public static string SingleClassKey;
        public static string EmptyClassKey;
        public static readonly int PACKET_MIN = 5;
        public static readonly int CMDRSP_OFFSET = 1;
        public static readonly int RSP_OFFSET = 0;
        public static readonly byte GRSiCmd = 0x60;
        public static readonly byte CF800_CMD = 0xF8;
        public static readonly byte SUCCESS = 0x00;
        public static readonly int IDGP2S_BUFFER_SIZE = 1024;
        public static readonly int IDGP2R_HEADER_LEGNTH = 0;
        public static readonly int IDGP2R_RESULT_BYTE_2 = 1;
        public static readonly int MSEC_PER_SEC = 1000;
        public static readonly int RC_DEV_AlreadyOpen = 0;
        public static class device_type { public static readonly IDT_DEVICE_Types DYNAMAX_USB = (IDT_DEVICE_Types)100; }
        public static class PARSE_OPTIONS { public static readonly int RESPONSE_NO_WAIT = -1; }
    }
}
