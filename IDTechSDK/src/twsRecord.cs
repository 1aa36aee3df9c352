/*
 * Plain settings record: kiosk location and number, remote key injection URLs, connection timeout,
 * token and CSS flags, token, key, application and application profile.
 */
namespace IDTechSDK
{
    public partial class twsRecord
    {
        public string kioskLocation;
        public string kioskNumber;
        public string remoteKeyInjectionURL;
        public string remoteKeyInjectionDiscoveryURL;
        public int connectionTimeout;
        public bool useToken;
        public bool useCSS;
        public string token;
        public string key;
        public string application;
        public string applicationProfile;
    }
}
