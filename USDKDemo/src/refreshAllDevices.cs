/*
 * Declares refreshAllDevices, a delegate type that takes no arguments and returns nothing.
 */
using System;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    delegate void refreshAllDevices();
}
