/*
 * Declares DEFAULT_TIMEOUT as a zero compile-time constant for this partial class.
 */
using System;
using IDTechSDK;

namespace L100_config
{
    partial class IDTech_config
    {
        const int DEFAULT_TIMEOUT = 0;
    }
}
