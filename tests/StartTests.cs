/*
 * Builds the demo form and reads its private combo box and text box by reflection, checking that
 * index 1 is selected and that the text box holds the hex string of the SDK's default
 * configuration 2.
 */
using System.Reflection;
using System.Windows.Forms;
using IDTechSDK;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void FormBuiltAsMainBuildsItShowsTheSelectedTerminalConfiguration()
        {
            using (var form = new USDKDemo.NEOII_Demo())
            {
                // If either field is renamed, GetField returns null and the test fails with a
                // NullReferenceException.
                var combo = (ComboBox)typeof(USDKDemo.NEOII_Demo).GetField("comboBoxTermConfig", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var term = (TextBox)typeof(USDKDemo.NEOII_Demo).GetField("tbTerm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal(1, combo.SelectedIndex);
                // The expected text is computed from the SDK helpers, not written as fixed hex.
                Assert.Equal(Common.getHexStringFromBytes(Common.defaultTermialConfiguration(2)), term.Text);
                Assert.NotEqual("", term.Text);
            }
        }
    }
}
