/*
 * Plain data holder: a function byte, minimum and maximum lengths, two text lines, signature
 * bytes.
 */
namespace IDTechSDK
{
    public partial class SecureMessage
    {
        public SecureMessage() { }
        public byte function;
        public int minLen;
        public int maxLen;
        public string line1;
        public string line2;
        public byte[] signature;
    }
}
