/*
 * Adds one static flag, clearFlag, shared by the whole IDTech_lcd class.
 */
using System;
using IDTechSDK;

namespace L100_lcd
{
    partial class IDTech_lcd
    {
        static bool clearFlag;
    }
}
