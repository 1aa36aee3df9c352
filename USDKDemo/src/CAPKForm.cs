using System;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    /// <summary>
    /// Edits the fields of the CAPK hex in the CAPK box: RID (5 bytes), index (1), hash algorithm
    /// (1), key algorithm (1), hash (20), exponent (4), modulus length (2, big-endian) and modulus.
    /// Save writes them back, with the modulus length taken from the modulus.
    /// </summary>
    class CAPKForm : Form
    {
        static readonly string[] names = { "RID", "Index", "Hash Algorithm", "Key Algorithm", "Hash", "Exponent", "Modulus" };
        static readonly int[] sizes = { 5, 1, 1, 1, 20, 4 };
        TextBox capkBox;
        TextBox[] fields = new TextBox[names.Length];

        public CAPKForm(ref TextBox capkData)
        {
            capkBox = capkData;
            Text = "CAPK";
            ClientSize = new System.Drawing.Size(460, 330);
            byte[] capk = Common.getByteArray(capkData.Text.Trim()) ?? new byte[0];
            int offset = 0;
            for (int i = 0; i < names.Length; i++)
            {
                Controls.Add(new Label { Text = names[i], Location = new System.Drawing.Point(10, 12 + i * 28), AutoSize = true });
                fields[i] = new TextBox();
                fields[i].SetBounds(110, 10 + i * 28, 340, 20);
                // The modulus follows its two length bytes and runs to the end of the data.
                int size = i < sizes.Length ? sizes[i] : Math.Max(0, capk.Length - offset - 2);
                if (i == sizes.Length)
                {
                    offset += 2;
                    fields[i].Multiline = true;
                    fields[i].Height = 120;
                }
                if (offset + size <= capk.Length)
                {
                    fields[i].Text = Common.getHexStringFromBytes(Common.subBytes(capk, offset, size));
                }
                offset += size;
                Controls.Add(fields[i]);
            }
            Button save = new Button { Text = "Save" };
            save.SetBounds(370, 300, 80, 24);
            save.Click += new EventHandler(save_Click);
            Controls.Add(save);
        }

        private void save_Click(object sender, EventArgs e)
        {
            string capk = "";
            for (int i = 0; i < sizes.Length; i++)
            {
                string field = fields[i].Text.Replace(" ", "");
                if (field.Length != sizes[i] * 2)
                {
                    MessageBox.Show(names[i] + " must be " + sizes[i] + " bytes of hex", "CAPK");
                    return;
                }
                capk += field;
            }
            string modulus = fields[sizes.Length].Text.Replace(" ", "").Replace("\r", "").Replace("\n", "");
            capk += (modulus.Length / 2).ToString("X4") + modulus;
            capkBox.Text = capk;
            Close();
        }
    }
}
