/*
 * Holds two integers: a connection method and a communication timeout.
 */
namespace IDTechSDK
{
    public class ProfileSettings
    {
        public int connectionMethod;
        public int commTimeout;
    }
}
