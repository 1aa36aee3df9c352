/*
 * Checks the NEOII_Demo form without a reader fixture in three ways: the command tree must offer
 * exactly the labels its Execute handler dispatches, choosing a serial port must take the digits
 * that end the port name, and the message callback must print card data. The tree check pulls the
 * dispatched labels out of the form's source file with a regex, then compares them with the tree
 * before and after the static L100 pass-through flag is turned on. Field and Call reach private
 * members by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IDTechSDK;
using Xunit;

// The forms' GDI+ text layout and the library's process-wide callback and current device allow
// one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class FormTests
    {
        static readonly BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;

        static T Field<T>(object form, string name)
        {
            return (T)typeof(USDKDemo.NEOII_Demo).GetField(name, Any).GetValue(form);
        }

        static void Call(object form, string name, params object[] args)
        {
            // Picks the first non-public instance method with this name and as many parameters as
            // arguments were given, which tells apart overloads of different arity; First throws
            // if none fits.
            typeof(USDKDemo.NEOII_Demo).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);
        }

        /// <summary>
        /// The labels btnExecuteCommand_Click runs, read from its source.
        /// </summary>
        static List<string> DispatchedLabels()
        {
            // Walks up from the test binaries' directory until one holds
            // USDKDemo/src/NEOII_Demo.CommandDispatch.cs. If no ancestor has it, dir becomes null
            // past the root and the next loop test throws.
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "USDKDemo", "src", "NEOII_Demo.CommandDispatch.cs")))
            {
                dir = dir.Parent;
            }
            string source = File.ReadAllText(Path.Combine(dir.FullName, "USDKDemo", "src", "NEOII_Demo.CommandDispatch.cs"));
            // Cuts the text to the span from btnExecuteCommand_Click up to RKIPKI, so
            // command.Equals calls elsewhere in the file are not counted. Both markers must exist,
            // with RKIPKI after the handler, or Substring throws.
            source = source.Substring(source.IndexOf("void btnExecuteCommand_Click"));
            source = source.Substring(0, source.IndexOf("void RKIPKI"));
            // Captures the literal inside each command.Equals("...") call, trailing spaces kept; a
            // label compared twice appears twice in the list.
            return Regex.Matches(source, "command\\.Equals\\(\"([^\"]*)\"\\)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        [Fact]
        public void TreeOffersEveryDispatchedLabelOnceWithTwinsApartAndL100OnlyWithPassThrough()
        {
            using (var form = new USDKDemo.NEOII_Demo())
            {
                Call(form, "buildNEOTree");
                TreeView tree = Field<TreeView>(form, "tvCommands");
                List<string> labels = DispatchedLabels();
                // The count pins the dispatcher, so adding or removing a branch there changes it.
                Assert.Equal(227, labels.Count);
                List<string> leaves = new List<string>();
                foreach (TreeNode parent in tree.Nodes)
                {
                    // No group heading may be a dispatched label, so selecting a heading cannot
                    // run a command.
                    Assert.DoesNotContain(parent.Text, labels);
                    List<string> children = parent.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
                    // Within one group, no two labels may differ only by trailing spaces; such
                    // twins must sit in different groups.
                    Assert.Equal(children.Count, children.Select(t => t.TrimEnd()).Distinct().Count());
                    leaves.AddRange(children);
                }
                // Across the whole tree each leaf text appears once, and every leaf is a label the
                // handler dispatches.
                Assert.Equal(leaves.Count, leaves.Distinct().Count());
                Assert.Empty(leaves.Except(labels));
                // No reader, so pass-through is off: exactly the 24 L100 labels are left out,
                // their NEO II twins stay.
                List<string> hidden = labels.Except(leaves).ToList();
                Assert.Equal(24, hidden.Count);
                Assert.Contains("Send Data Command ", hidden);
                Assert.Contains("Get Baud", hidden);
                Assert.Contains("Send Data Command", leaves);
                Assert.Contains("Enable L100 Passthrough", leaves);

                // With the L100 pass-through on, every label is offered.
                IDT_NEO2.L100PassThrough = true;
                try
                {
                    Call(form, "buildNEOTree");
                    List<string> all = tree.Nodes.Cast<TreeNode>().SelectMany(p => p.Nodes.Cast<TreeNode>()).Select(n => n.Text).ToList();
                    Assert.Empty(labels.Except(all));
                }
                finally
                {
                    IDT_NEO2.L100PassThrough = false;
                }
            }
        }

        [Fact]
        public void SerialPortNumberIsTheDigitsThatEndThePortName()
        {
            using (var form = new USDKDemo.NEOII_Demo())
            {
                ComboBox ports = Field<ComboBox>(form, "serialPortCB");
                RadioButton serial = Field<RadioButton>(form, "rbNeo2Serial");
                TextBox output = Field<TextBox>(form, "tbOutput");
                // Each pair is a port name and the number the form must report: a Unix device path
                // and a Windows COM name, both ending in digits.
                foreach (var pair in new[] { Tuple.Create("/dev/ttyS47", "47"), Tuple.Create("COM3", "3") })
                {
                    ports.Items.Add(pair.Item1);
                    ports.SelectedItem = pair.Item1;
                    // Checking the radio button is what opens the port, so the item is selected
                    // first.
                    serial.Checked = true;
                    // The word boundary keeps "47" from matching inside a longer number such as
                    // 470.
                    Assert.Matches("serial port " + pair.Item2 + "\\b", output.Text);
                    // Closing the port and clearing the output after each pair keeps the next
                    // check from matching the earlier message.
                    Call(form, "btnCloseSerial_Click", null, null);
                    output.Clear();
                }
                // A name with no digits at its end must be refused with a message, and the form
                // then unchecks the button.
                ports.Items.Add("none");
                ports.SelectedItem = "none";
                serial.Checked = true;
                Assert.Contains("Select a serial port first", output.Text);
                Assert.False(serial.Checked);
            }
        }

        [Fact]
        public void MessageCallBackShowsCardDataOfAnEvent()
        {
            using (var form = new USDKDemo.NEOII_Demo())
            {
                IDTTransactionData card = new IDTTransactionData();
                card.msr_track2 = ";4111111111111111=25121010000000000000?";
                card.msr_KSN = new byte[] { 0x62, 0x99, 0x49 };
                // Calls the callback directly with TransactionData state and the card as the third
                // argument.
                Call(form, "MessageCallBack", DeviceState.TransactionData, null, card, null, RETURN_CODE.RETURN_CODE_DO_SUCCESS, "");
                string output = Field<TextBox>(form, "tbOutput").Text;
                Assert.Contains("Transaction Data", output);
                Assert.Contains("msr_track2: " + card.msr_track2, output);
                Assert.Contains("msr_KSN: " + Common.getHexStringFromBytes(card.msr_KSN), output);
                // Unset fields are not printed: track 1 was never assigned, so its name must not
                // appear.
                Assert.DoesNotContain("msr_track1", output);
                // The log box names the event by its state name, without the space used in the
                // output heading.
                Assert.Contains("TransactionData", Field<TextBox>(form, "logOutput").Text);
            }
        }
    }
}
