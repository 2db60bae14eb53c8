/*
 * Checks each operation form that MainForm opens: a test builds a filter by right-clicking tree
 * nodes, opens the form with a MainForm button, optionally checks or fills its fields, runs it,
 * and inspects the EDIT_ copy and the output text. xUnit creates a new instance for each test, so
 * the constructor and Dispose give every test its own folder with save1.ess loaded with three
 * threads. Run is the shared path: it expects the filter box to arrive prefilled with MainForm's
 * scriptsFilter, waits for the command task, and expects a successful run to close the form.
 */
namespace PDTWrapper.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using Xunit;

    public sealed class OperationFormTests : IDisposable
    {
        private readonly Harness harness = new Harness();

        public OperationFormTests()
        {
            harness.Start();
            harness.Load(harness.Savegame("save1.ess", 3));
        }

        public void Dispose()
        {
            harness.Dispose();
        }

        private void AddToFilter(string nodeText)
        {
            // A right click is what appends the node to MainForm's filter, and the node is found
            // by a text fragment.
            harness.Call("papyrusStructureView_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(harness.FindNode(nodeText), MouseButtons.Right, 1, 0, 0));
        }

        private static Control Field(Form form, string name)
        {
            return Harness.Controls(form).First(c => c.Name == name);
        }

        // Opens the form with MainForm's button, lets `fill` change it, runs it and returns the edited copy
        private XElement Run(string button, string formName, Action<Form> fill = null)
        {
            harness.Click(button);
            var form = Harness.OpenForm(formName);
            // Every form except the definitions comparison is expected to start with the current
            // filter.
            Assert.Equal(formName == "FormCompareDefinitions" ? "" : harness.Get<string>("scriptsFilter"), Field(form, "filterBox").Text);
            if (fill != null) { fill(form); }
            harness.Run(() => ((Button)Field(form, "runButton")).PerformClick());
            // A successful run is expected to dispose the form, and AnEmptyFilterOrValueIsRefused
            // checks the reverse.
            Assert.True(form.IsDisposed);
            return XDocument.Load(harness.EditedCopy()).Root;
        }

        private static XElement Instance(XElement save, string scriptID)
        {
            // Returns null when the instance is absent, which lets tests check what was kept.
            return save.Element("script_instances").Elements().FirstOrDefault(x => (string)x.Attribute("ScriptID") == scriptID);
        }

        [Fact]
        public void RemoveInstances()
        {
            // Filtering on the AliasScript class should remove all seven of its instances (1100 to
            // 1105 and 1201) and keep the others, such as 1001.
            AddToFilter("Class: AliasScript;");
            var save = Run("removeInstancesButton_Click", "FormRemoveInstances");

            Assert.DoesNotContain(save.Element("script_instances").Elements(), x => (string)x.Attribute("Class") == "AliasScript");
            Assert.NotNull(Instance(save, "1001"));
            Assert.Contains("Removed instance 1100", harness.OutputText);
        }

        [Fact]
        public void ZeroScriptVariables()
        {
            // The filter names count_var on HelperScript instance 1002 only, so 1001's count_var
            // keeps its 5.
            AddToFilter("count_var: Int; Value: 7");
            var save = Run("zeroScriptVariablesButton_Click", "FormZeroScriptVariables");

            Assert.Equal("0", (string)Instance(save, "1002").Element("variable").Attribute("Value"));
            Assert.Equal("5", (string)Instance(save, "1001").Elements().Last().Attribute("Value"));
            Assert.Contains("Set count_var of instance 1002", harness.OutputText);
        }

        [Fact]
        public void TerminateThreads()
        {
            // With three threads, 1 and 2 run on 1001 and are terminated, thread 3 on 1002 stays,
            // and instance 1001 itself is kept.
            AddToFilter("ScriptID: 1001;");
            var save = Run("stopActiveThreadsButton_Click", "FormTerminateThreads");

            Assert.Equal(new[] { "3" }, save.Element("active_threads").Elements().Select(t => (string)t.Attribute("ThreadID")));
            Assert.NotNull(Instance(save, "1001"));
            Assert.Contains("Terminated thread 2", harness.OutputText);
        }

        [Fact]
        public void RemoveScriptReferences()
        {
            // 2001 is the only reference, so the section is expected to end empty.
            AddToFilter("ScriptID: 2001;");
            var save = Run("removeReferenceButton_Click", "FormRemoveScriptReferences");

            Assert.Empty(save.Element("script_references").Elements());
            Assert.Contains("Removed reference 2001", harness.OutputText);
        }

        [Fact]
        public void SetVariableTakesTheSelectedInstanceAsValue()
        {
            // The filter picks 1105, the only instance whose questRef_var points at 1003;
            // selecting node 1002 should prefill the value as " 1002", and after the run 1105 is
            // expected to point at 1002.
            AddToFilter("questRef_var: Quest; Pointer: 1003");
            harness.Get<TreeView>("papyrusStructureView").SelectedNode = harness.FindNode("ScriptID: 1002;");
            var save = Run("setVariableButton_Click", "FormSetVariable", form => Assert.Equal(" 1002", Field(form, "valueBox").Text));

            Assert.Equal("1002", (string)Instance(save, "1105").Element("variable").Attribute("Pointer"));
            Assert.Contains("Set questRef_var of instance 1105", harness.OutputText);
        }

        [Fact]
        public void CreateInstanceOnTheSelectedRefID()
        {
            AddToFilter("Class: HelperScript;");
            // The selected node 1301 sits on RefID 40, which is expected to prefill the value box
            // with two leading spaces; the new HelperScript instance is expected under ScriptID
            // 2002.
            harness.Get<TreeView>("papyrusStructureView").SelectedNode = harness.FindNode("ScriptID: 1301;");
            var save = Run("createInstanceButton_Click", "FormCreateInstance", form => Assert.Equal("  40", Field(form, "valueBox").Text));

            var created = Instance(save, "2002");
            Assert.Equal("HelperScript", (string)created.Attribute("Class"));
            Assert.Equal("40", (string)created.Attribute("RefID"));
        }

        [Fact]
        public void TransferDataFromASecondSavegame()
        {
            // In the source savegame only count_var values of 5 become 99, and only instance 1001
            // has one, so the transfer must carry 99 over while the Pointer variable stays 1002.
            var source = harness.Savegame("source.ess", 1);
            File.WriteAllText(source, File.ReadAllText(source).Replace("Value=\"5\"", "Value=\"99\""));
            AddToFilter("count_var: Int; Value: 5");
            var save = Run("transferDataButton_Click", "FormTransferData", form => Field(form, "valueBox").Text = source);

            Assert.Equal("99", (string)Instance(save, "1001").Elements().Last().Attribute("Value"));
            Assert.Equal("1002", (string)Instance(save, "1001").Element("variable").Attribute("Pointer"));
        }

        [Fact]
        public void CompareDefinitionsListsTheClassesInOnlyOne()
        {
            var other = harness.Savegame("other.ess", 1);
            // Only the definition element ends in Class="AliasScript" />, so the replacement
            // renames that one definition to OtherScript and leaves one class unique to each side.
            File.WriteAllText(other, File.ReadAllText(other).Replace("\"AliasScript\" />", "\"OtherScript\" />"));
            Run("compareScriptClassesButton_Click", "FormCompareDefinitions", form => Field(form, "valueBox").Text = other);

            Assert.Contains("Only in this savegame: AliasScript", harness.OutputText);
            Assert.Contains("Only in the other savegame: OtherScript", harness.OutputText);
        }

        [Fact]
        public void AnEmptyFilterOrValueIsRefused()
        {
            // First the remove form runs with no filter at all; the message box that appears is
            // answered, and the form must stay open.
            harness.Click("removeInstancesButton_Click");
            var form = Harness.OpenForm("FormRemoveInstances");
            // The predicate skips the main form and the operation form, so only the message box
            // shown on refusal is clicked.
            Harness.Answer(f => f != form && f != harness.form, "OK");
            ((Button)Field(form, "runButton")).PerformClick();

            AddToFilter("Class: AliasScript;");
            // Then a filter exists, but the set-variable form's value is left unfilled, which must
            // also be refused.
            harness.Click("setVariableButton_Click");
            var setVariable = Harness.OpenForm("FormSetVariable");
            Harness.Answer(f => f != form && f != setVariable && f != harness.form, "OK");
            ((Button)Field(setVariable, "runButton")).PerformClick();

            Assert.False(form.IsDisposed || setVariable.IsDisposed);
            // Neither refusal may start a command task or write an EDIT_ copy.
            Assert.Null(harness.Get<System.Threading.Tasks.Task>("executeCommandTask"));
            Assert.Empty(Directory.GetFiles(Path.Combine(harness.folder, "Saves"), "EDIT_*"));
        }
    }
}
