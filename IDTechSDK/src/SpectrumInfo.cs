/*
 * Adds one public string field, GUID, to this partial class.
 */
namespace IDTechSDK
{
    public partial class SpectrumInfo
    {
        public string GUID;
    }
}
