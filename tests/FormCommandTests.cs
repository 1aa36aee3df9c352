/*
 * Drives the NEOII_Demo form by reflection the way a user would: it rebuilds the command tree,
 * finds a leaf by its label, fires the tree's AfterSelect handler with that node, then the Execute
 * button's click handler, and reads what the form wrote to its output box. Labels run in the order
 * given, so earlier ones, such as powering the ICC or setting a config, leave reader state that
 * the last one reports. Each form is disposed after its test, and every command goes over the one
 * IP connection that the class's shared ReaderFixture opens to a NEO II on a loopback address.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using USDKDemo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One command of each job group, chosen in the tree and run by the Execute button of the form
    /// as Main builds it, against the reader stand-in.
    /// </summary>
    public class FormCommandTests : IClassFixture<ReaderFixture>
    {
        /// <summary>
        /// The tree builder, handlers and controls reached here are looked up as non-public
        /// instance members; a public one would not be found, and GetMethod or GetField would
        /// return null.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Each row gives the text the output must contain, then one or more labels run in turn.
        /// Several labels keep trailing spaces because find compares Text exactly, so "Get White
        /// List" would not match "Get White List ".
        /// </summary>
        [Theory]
        [InlineData("Get White List Executed Successful", "Get White List ")]
        [InlineData("Start EMV Transaction Successful", "Start EMV Trans")]
        [InlineData("Enable Passthrough Successful", "Enable ICC Passthrough")]
        [InlineData("Get ICC Reader Status Successful: card seated, powered", "Power On ICC", "Get ICC Reader Status")]
        [InlineData("Cancel CTLS Transaction Successful", "Cancel CTLS Trans")]
        [InlineData("Burst Mode On Successful", "Burst Mode On")]
        [InlineData("Retrieve CTLS AID Successful", "Retrieve AID ")]
        [InlineData("Get Device Terminal Data Successful", "Get Terminal Data  ")]
        [InlineData("Reset Config Group Successful", "Reset Config Group")]
        [InlineData("Save CAPK Successful", "Save CAPK")]
        [InlineData("Get Terminal Config Successful: 3C", "Set Config #3", "Get Terminal Config")]
        [InlineData("Kernel Version Successful: ", "Kernel Version")]
        [InlineData("Cancel PIN Entry  successful", "Cancel PIN Entry")]
        [InlineData("Get Active Screen Successful.", "Get Active Screen")]
        [InlineData("Stop Audio Success", "Stop Audio")]
        [InlineData("Firmware Version Successful: ", "Firmware Version")]
        [InlineData("Get RT1050 Firmware Version Successful: RT1050", "Get RT1050 Firmware Version")]
        [InlineData("Turn Off Yellow LED Successful", "Turn Off Yellow LED")]
        [InlineData("Get Wireless Work Mode Successful", "Get Wireless Work Mode")]
        [InlineData("Send NEO Command Response Successful", "Send NEO Command")]
        [InlineData("Interface Control Successful: 010102010301", "Interface Control")]
        [InlineData("Backlight Enabled Successful", "Enable L100 Passthrough", "Enable Backlight", "Disable L100 Passthrough")]
        [InlineData("List directory successful", "List Directory")]
        [InlineData("Clear Log Successful-", "Clear Log")]
        [InlineData("Get TransArmor ID Successful.", "Get TransArmor ID")]
        public void CommandOfEachJobShowsItsResult(string expected, params string[] labels)
        {
            using (NEOII_Demo form = new NEOII_Demo())
            {
                // Each label rebuilds the tree before it is selected, so no node is reused after a
                // rebuild.
                foreach (string label in labels)
                    execute(form, label);
                // Contains checks for a substring, so any other text in the output box does not
                // fail the test.
                Assert.Contains(expected, ((TextBox)field(form, "tbOutput")).Text);
            }
        }

        /// <summary>
        /// The box's text is set before the command so the handler reads it. The first row expects
        /// the amount to be taken; the second expects a refusal written to the output, since an
        /// exception thrown through Invoke would fail the test instead.
        /// </summary>
        [Theory]
        [InlineData("Start CTLS Transaction Successful", "ctlsAmt", "10000.00", "Start CTLS Trans")]
        [InlineData("Invalid Line Number", "tblcdLine", "one", "Display Message")]
        public void TextOfABoxIsTakenOrRefusedWithoutFailingTheCommand(string expected, string box, string text, string label)
        {
            using (NEOII_Demo form = new NEOII_Demo())
            {
                ((TextBox)field(form, box)).Text = text;
                execute(form, label);
                Assert.Contains(expected, ((TextBox)field(form, "tbOutput")).Text);
            }
        }

        [Fact]
        public void EmvTransactionIsAuthenticatedOnceThenCompleted()
        {
            using (NEOII_Demo form = new NEOII_Demo())
            {
                execute(form, "Start EMV Trans");
                TextBox output = (TextBox)field(form, "tbOutput");
                // Polls up to 50 times at 100 ms (about 5 s) for the result text and stops early
                // once it appears; if it never appears, the assertions below fail.
                for (int i = 0; i < 50 && !output.Text.Contains("EMV_RESULT_CODE_TC"); i++)
                    System.Threading.Thread.Sleep(100);
                // The extra half second lets later output arrive, so a second Auto Authenticate
                // would be caught by the Single check.
                System.Threading.Thread.Sleep(500);
                Assert.Contains("Auto Complete: 0x0", output.Text);
                // Regex.Matches counts occurrences and Single demands exactly one, so
                // authenticating twice or not at all fails.
                Assert.Single(System.Text.RegularExpressions.Regex.Matches(output.Text, "Auto Authenticate"));
            }
        }

        /// <summary>
        /// Chooses the label in the tree as the form builds it and presses Execute.
        /// </summary>
        static void execute(NEOII_Demo form, string label)
        {
            // Rebuilding first gives the tree as the form makes it now; its contents depend on
            // state such as the L100 pass-through flag, which an earlier label may have changed.
            typeof(NEOII_Demo).GetMethod("buildNEOTree", Private).Invoke(form, null);
            TreeNode node = find(((TreeView)field(form, "tvCommands")).Nodes, label);
            Assert.NotNull(node);
            // Both handlers are called directly with a null sender, and the chosen node reaches
            // the form through the same TreeViewEventArgs a click would give.
            typeof(NEOII_Demo).GetMethod("tvCommands_AfterSelect", Private).Invoke(form, new object[] { null, new TreeViewEventArgs(node) });
            typeof(NEOII_Demo).GetMethod("btnExecuteCommand_Click", Private).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        static object field(NEOII_Demo form, string name)
        {
            return typeof(NEOII_Demo).GetField(name, Private).GetValue(form);
        }

        /// <summary>
        /// Depth-first search that returns the first node whose Text equals label exactly and has
        /// no children, so a group heading with the same text is skipped. It returns null on no
        /// match, which the NotNull in execute turns into a failure.
        /// </summary>
        static TreeNode find(TreeNodeCollection nodes, string label)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Text == label && node.Nodes.Count == 0)
                    return node;
                TreeNode found = find(node.Nodes, label);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
