/*
 * Builds a SCPI command tree from a small definition file and checks how typed command text is
 * resolved against it and split for parameter hints. The definition declares a common RST command,
 * a query-only SYSTem:ERRor and a SOURce root with numeric suffixes 1 to 3 above FREQuency. The
 * second test names a file that doesn't exist, to check the fallback to the common commands.
 */
using System;
using System.IO;
using System.Linq;
using Agilent.Vee.UIControls;
using Xunit;

namespace Agilent.Vee.Tests
{
    public class ScpiTests
    {
        private const string c_definition =
            "<ScpiDefinition xmlns=\"http://www.agilent.com/schemas/SCPIDL/2008\">" +
            "<CommonCommands><CommonCommand mnemonic=\"RST\" commandForm=\"CommandOnly\" /></CommonCommands>" +
            "<SubsystemCommands>" +
            "<RootNode mnemonic=\"SYSTem\"><Node mnemonic=\"ERRor\"><SubsystemCommand commandForm=\"QueryOnly\" /></Node></RootNode>" +
            "<RootNode mnemonic=\"SOURce\" suffix=\"1:3\"><Node mnemonic=\"FREQuency\"><SubsystemCommand /></Node></RootNode>" +
            "</SubsystemCommands></ScpiDefinition>";

        /// <summary>
        /// Fails the test at once if BuildTree reports failure, so no later assertion runs on a
        /// half-built tree.
        /// </summary>
        private static ScpiTree BuildTree(string definitionFile)
        {
            ScpiTree tree = new ScpiTree();
            Assert.True(new ScpiBuilder(tree, definitionFile).BuildTree());
            return tree;
        }

        [Fact]
        public void CommandStringIsResolvedInTheTreeBuiltFromTheDefinitionFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "scpi-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, c_definition);
            try
            {
                ScpiTree tree = BuildTree(file);

                // The member list after typing "SYST:" offers the subsystem's commands.
                string text = "\"SYST:";
                // The cursor position is the text length, so all typed text counts; the leading
                // quote of the string literal is dropped.
                string header = FormatScpiCommand.GetCommandString(text, text.Length);
                Assert.Equal("SYST:", header);
                ScpiTreeNode system = ScpiTree.GetNodeByCommmandString(tree.RootTreeNode, header);
                Assert.Equal(CommandType.SUBSYSTEMCOMMAND, system.CommandType);
                // Mnemonics are shortened to their uppercase letters, and the query-only form adds
                // a question mark, so ERRor becomes ERR?.
                Assert.Equal(new[] { "ERR?" }, system.Nodes.Cast<ScpiTreeNode>().Select(n => n.Text));

                // A numeric suffix within the node's range selects it; one outside falls back to the root.
                ScpiTreeNode frequency = ScpiTree.GetNodeByCommmandString(tree.RootTreeNode, "SOUR2:freq");
                // Matching ignores case, as the lowercase freq shows, and suffix 2 lies inside the
                // declared 1:3 range.
                Assert.Equal("FREQ", frequency.Text);
                Assert.Equal(CommandType.COMMAND, frequency.CommandType);
                Assert.Same(tree.RootTreeNode, ScpiTree.GetNodeByCommmandString(tree.RootTreeNode, "SOUR5:FREQ"));

                // Surrounding spaces are trimmed while the quotes stay.
                Assert.Equal("\"SYST:ERR?\"", FormatScpiCommand.FormatCommand(" \"SYST:ERR?\" "));
                // Position 19 is the index of the final 2, just after the comma: the command is
                // the segment after the semicolon, and the one comma before the cursor makes this
                // parameter index 1, the second.
                Assert.Equal("SOUR2:FREQ", FormatScpiCommand.GetItemStringForParameter("\"*RST;SOUR2:FREQ 1,2", 19));
                Assert.Equal(1, FormatScpiCommand.GetCurrentParameterPosition("\"*RST;SOUR2:FREQ 1,2", 19));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CommonCommandsAreUsedWhenTheDefinitionFileIsMissing()
        {
            ScpiTree tree = new ScpiTree();
            ScpiBuilder builder = new ScpiBuilder(tree, Path.Combine(Path.GetTempPath(), "no-such-instrument.xml"));

            Assert.True(builder.BuildTree());
            // With the named file absent, the builder switches its path to the common commands
            // file and still succeeds.
            Assert.Equal(ScpiBuilder.c_commonFileName, builder.XmlFilePath);
            // Common commands such as *IDN? still resolve, here from lowercase input.
            Assert.Equal("*IDN?", ScpiTree.GetNodeByCommmandString(tree.RootTreeNode, "*idn?").Text);
        }
    }
}
