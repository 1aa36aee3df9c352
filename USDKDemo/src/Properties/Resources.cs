using System.Drawing;

namespace USDKDemo.Properties
{
    /// <summary>
    /// Project resources. The logo is a blank placeholder image: the original artwork is not part
    /// of the sources.
    /// </summary>
    internal static class Resources
    {
        private static Image idtech;

        internal static Image IDTech
        {
            get
            {
                if (idtech == null)
                {
                    idtech = new Bitmap(1, 1);
                }
                return idtech;
            }
        }
    }
}
