using System;
using IDTechSDK;

namespace L100_pin
{
    partial class IDTech_pin
    {
        public static IDTech_pin classDict(string ip) { throw new NotImplementedException(); }
    }
}
