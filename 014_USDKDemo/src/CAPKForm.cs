using System;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    class CAPKForm : Form { public CAPKForm(ref TextBox capkData) { } }
}
