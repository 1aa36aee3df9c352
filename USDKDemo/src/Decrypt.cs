/*
 * The form builds its controls in the constructor and does all of its work on a click. The handler
 * turns the key and data text into bytes and passes them to the static decrypt method, with the
 * algorithm chosen by the radio buttons. It then shows the result both as hex and as ASCII text.
 * TDES is the preselected choice.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using IDTechSDK;

namespace USDKDemo
{
    /// <summary>
    /// Decrypts card data the user pastes in hex with the key the user gives in hex: TDES or AES,
    /// CBC with a zero IV and no padding.
    /// </summary>
    class Decrypt : Form
    {
        TextBox tbKey = new TextBox();
        TextBox tbData = new TextBox();
        TextBox tbResult = new TextBox();
        RadioButton rbTDES = new RadioButton();
        RadioButton rbAES = new RadioButton();
        Button btnDecrypt = new Button();

        public Decrypt()
        {
            Text = "Decrypt";
            ClientSize = new System.Drawing.Size(420, 330);
            Controls.Add(new Label { Text = "Key (hex)", Location = new System.Drawing.Point(10, 12), AutoSize = true });
            tbKey.SetBounds(90, 10, 320, 20);
            Controls.Add(tbKey);
            Controls.Add(new Label { Text = "Data (hex)", Location = new System.Drawing.Point(10, 40), AutoSize = true });
            tbData.SetBounds(90, 38, 320, 100);
            tbData.Multiline = true;
            Controls.Add(tbData);
            rbTDES.Text = "TDES";
            rbTDES.Checked = true;
            rbTDES.SetBounds(90, 145, 70, 20);
            rbAES.Text = "AES";
            rbAES.SetBounds(170, 145, 70, 20);
            Controls.Add(rbTDES);
            Controls.Add(rbAES);
            btnDecrypt.Text = "Decrypt";
            btnDecrypt.SetBounds(330, 143, 80, 24);
            btnDecrypt.Click += new EventHandler(btnDecrypt_Click);
            Controls.Add(btnDecrypt);
            tbResult.SetBounds(10, 175, 400, 145);
            tbResult.Multiline = true;
            tbResult.ReadOnly = true;
            tbResult.ScrollBars = ScrollBars.Vertical;
            Controls.Add(tbResult);
        }

        private void btnDecrypt_Click(object sender, EventArgs e)
        {
            try
            {
                // Spaces and line breaks are removed first, so that hex pasted across several
                // lines parses as one string.
                byte[] plain = decrypt(rbAES.Checked, Common.getByteArray(tbKey.Text.Replace(" ", "")), Common.getByteArray(tbData.Text.Replace(" ", "").Replace("\r", "").Replace("\n", "")));
                // The output is the hex form, a blank line, and then the same bytes read as ASCII
                // and passed through Common.filterString.
                tbResult.Text = Common.getHexStringFromBytes(plain) + "\r\n\r\n" + Common.filterString(System.Text.Encoding.ASCII.GetString(plain));
            }
            catch (Exception ex)
            {
                // A key of the wrong length or data that is not a whole number of blocks ends
                // here.
                tbResult.Text = "Decryption failed: " + ex.Message;
            }
        }

        private static byte[] decrypt(bool aes, byte[] key, byte[] data)
        {
            // The cast gives the conditional a single type, and the using block then disposes
            // whichever algorithm was created.
            SymmetricAlgorithm algorithm = aes ? (SymmetricAlgorithm)Aes.Create() : TripleDES.Create();
            using (algorithm)
            {
                algorithm.Mode = CipherMode.CBC;
                algorithm.Padding = PaddingMode.None;
                // Setting Key rejects a wrong size: TDES takes 16 or 24 bytes, and AES takes 16,
                // 24 or 32.
                algorithm.Key = key;
                // The zero IV is one block long: 8 bytes for TDES and 16 for AES.
                algorithm.IV = new byte[algorithm.BlockSize / 8];
                using (ICryptoTransform transform = algorithm.CreateDecryptor())
                {
                    // Without padding, the data must be whole blocks, meaning multiples of 8 bytes
                    // for TDES or 16 for AES, or this call throws. No padding bytes are stripped
                    // from the result.
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }
    }
}
