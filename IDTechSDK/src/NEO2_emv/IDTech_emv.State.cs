/*
 * Two class-wide statics, false and DateTime.MinValue until something sets them.
 */
using System;
using IDTechSDK;

namespace NEO2_emv
{
    partial class IDTech_emv
    {
        static bool isBTLE;
        static DateTime emvStart;
    }
}
