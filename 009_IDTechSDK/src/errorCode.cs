using System;

namespace IDTechSDK
{
    public static partial class errorCode
    {
        public static string getErrorString(RETURN_CODE rc) { throw new NotImplementedException(); }
    }
}
