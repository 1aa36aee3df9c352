/*
 * Holder of one Product string; Profile sets it to "NEO2 " plus the reader's address.
 */
namespace IDTechSDK
{
    public class NeoClassInfo
    {
        public string Product;
    }
}
