using System;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    class Decrypt : Form { }
}
