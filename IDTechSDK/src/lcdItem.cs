/*
 * Describes one screen object: its screen and object names and IDs, plus its top-left and
 * bottom-right corner coordinates.
 */
namespace IDTechSDK
{
    public partial class lcdItem
    {
        public lcdItem() { }
        public string screenName;
        public string objectName;
        public ushort screenID;
        public ushort objectID;
        public ushort topLeftX;
        public ushort topLeftY;
        public ushort bottomRightX;
        public ushort bottomRightY;
    }
}
