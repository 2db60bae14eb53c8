/*
 * Drives MainForm end to end through Harness: a savegame with known counts is loaded, and each
 * test checks what the analysis text, structure tree, grids, chart and edited copies show
 * afterwards. Most tests start from Loaded, which opens the form, sets a data folder and a Papyrus
 * log, and loads save1.ess, so their expected numbers trace back to Harness.Savegame. Handlers are
 * reached by name through reflection. Steps that start a command go through Harness.Run, so the
 * next assertion sees the finished edit. Dialogs raised along the way are answered by
 * Harness.Answer timers armed before the click.
 */
namespace PDTWrapper.Tests
{
    using System;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.Xml.Linq;
    using Xunit;

    public class AnalysisTests
    {
        /// <summary>
        /// Builds the common starting state; `threads` sets how many active threads the savegame
        /// holds, and the default of 520 gives the large thread totals asserted in
        /// LoadingASavegameFillsEveryTab, while 3 leaves only threads 1 to 3, all on instances.
        /// </summary>
        private static Harness Loaded(int threads = 520)
        {
            var harness = new Harness();
            harness.Start();
            harness.DataFolderAndLog();
            harness.Load(harness.Savegame("save1.ess", threads));
            return harness;
        }

        /// <summary>
        /// Reads a message template from a label on the form, and the tests fill its placeholders
        /// themselves, so expectations follow whatever text the labels hold.
        /// </summary>
        private static string Message(Harness harness, string label)
        {
            return harness.Get<Label>(label).Text;
        }

        [Fact]
        public void LoadingASavegameFillsEveryTab()
        {
            using (var harness = Loaded())
            {
                var analysis = harness.Get<RichTextBoxEx>("analysisBox").Text;
                // Counts come from Savegame: 1201 and 1202 have RefID 0, giving 2 unattached, and
                // 1301's GhostScript is not among the four definitions, giving 1 undefined.
                Assert.Contains(Message(harness, "unattachedInstancesWarning").Replace("[VALUE]", "2"), analysis);
                Assert.Contains(Message(harness, "undefinedInstancesWarning").Replace("[VALUE]", "1"), analysis);
                // Of the 520 threads, 1 and 2 run on 1001 and thread 3 on 1002, so 3 run on
                // instances; threads 4 to 520 run on 2001, which sits in script_references, so 520
                // - 3 = 517.
                Assert.Contains(Message(harness, "currentThreadsWarning").Replace("[VALUE]", "520"), analysis);
                Assert.Contains(Message(harness, "currentThreadsInstancesWarning").Replace("[VALUE]", "3"), analysis);
                Assert.Contains(Message(harness, "currentThreadsReferencesWarning").Replace("[VALUE]", "517"), analysis);
                // The routine and script id are expected with a leading space; MyQuestScript
                // carries the resource MyMod because MyMod.esp names it, while no .esp names
                // LogWatchScript, so its resource is empty.
                Assert.Contains(Message(harness, "threadsPerInstanceWarning").Replace("[VALUE]", "2").Replace("[ROUTINE]", " OnUpdate").Replace("[SCRIPTID]", " 1001").Replace("[CLASS]", "MyQuestScript").Replace("[RESOURCE]", "MyMod"), analysis);
                Assert.Contains(Message(harness, "threadsPerInstanceWarning").Replace("[VALUE]", "517").Replace("[ROUTINE]", " OnTimer").Replace("[SCRIPTID]", " 2001").Replace("[CLASS]", "LogWatchScript").Replace("[RESOURCE]", ""), analysis);
                // Two threads run in MyMod's class MyQuestScript, hence the count 2.
                Assert.Contains(Message(harness, "resourcesActiveWarning") + "\nMyMod:  2", analysis);
                // Only the last log line mentions LogWatchScript, and the expected text is that
                // line up to the class and routine.
                Assert.Contains(Message(harness, "papyrusWarningAnalysis") + "\n[12/14/2026 - 01:59:59AM] error: LogWatchScript.OnTimer()", analysis);
                // Only the template text before the first '(' is compared; six instances (1001 and
                // 1100 to 1104) point questRef_var at 1002, and the odd value, 1003 on 1105, is
                // expected in the text as well.
                Assert.Contains(Message(harness, "warningWrongPointers").Split('(')[0].Replace("[COUNT]", "6").Replace("[NAME]", "questRef_var").Replace("[POINTER]", " 1002"), analysis);
                Assert.Contains("questRef_var: Quest; Pointer: 1003; ", analysis);

                // FindNode throws when nothing matches, so the next line is itself the check that
                // thread 520 reached the tree.
                Assert.Equal("papyrus", harness.Get<TreeView>("papyrusStructureView").Nodes[0].Text);
                harness.FindNode("ThreadID: 520;");
                var classes = (DataTable)harness.Get<DataGridView>("classesView").DataSource;
                // No .esp names AliasScript, so its Resource is expected to be empty.
                Assert.Equal("MyMod", classes.Select("Class = 'MyQuestScript'")[0]["Resource"]);
                Assert.Equal("", classes.Select("Class = 'AliasScript'")[0]["Resource"]);
                // One load is expected to leave one totals row, after discounting the one extra
                // row that RowCount includes.
                Assert.Equal(1, harness.Get<DataGridView>("totalsGrid").RowCount - 1);
                // Loading is expected to leave exactly one BACKUP_ copy in the Backup folder of
                // the working directory.
                Assert.Single(Directory.GetFiles(Path.Combine(harness.folder, "Backup"), "BACKUP_*.ess"));
            }
        }

        [Fact]
        public void ASecondSavegameWithMoreThreadsAddsHistory()
        {
            using (var harness = Loaded())
            {
                // Start closes the form and opens a new one, so the second totals row must come
                // from what the first session stored; 560 - 520 gives the growth of 40 in the
                // warning.
                harness.Start();
                harness.Load(harness.Savegame("save2.ess", 560));

                Assert.Equal(2, harness.Get<DataGridView>("totalsGrid").RowCount - 1);
                Assert.Contains(Message(harness, "threadsGrowWarning").Replace("[VALUE]", "40"), harness.Get<RichTextBoxEx>("analysisBox").Text);
            }
        }

        [Fact]
        public void ASecondLoadInOneSessionChartsItAndCountsItsPointersOnce()
        {
            using (var harness = Loaded())
            {
                // Without a restart, the second load is expected to add a second chart point,
                // while the wrong-pointer count stays 6 rather than adding up to 12.
                harness.Load(harness.Savegame("save2.ess", 560));

                Assert.Equal(2, ((DataView)harness.Get<Chart>("historyChart").DataSource).Count);
                Assert.Contains(Message(harness, "warningWrongPointers").Split('(')[0].Replace("[COUNT]", "6").Replace("[NAME]", "questRef_var").Replace("[POINTER]", " 1002"), harness.Get<RichTextBoxEx>("analysisBox").Text);
            }
        }

        [Fact]
        public void ACommandThatFailsLetsTheNextOneRun()
        {
            using (var harness = new Harness())
            {
                harness.Start();
                // An empty savegame path makes the first zero-section command fail, and the second
                // run on a real savegame must still finish and empty active_threads.
                harness.Get<TextBox>("textBoxPathToSavegame").Text = "";
                // Each Answer timer answers one dialog and then stops, so a new one is armed
                // before each click.
                Harness.Answer(f => f != harness.form, "Yes");
                harness.Run(() => harness.Click("zeroSectionButton_Click"));

                harness.Get<TextBox>("textBoxPathToSavegame").Text = harness.Savegame("save1.ess", 3);
                Harness.Answer(f => f != harness.form, "Yes");
                harness.Run(() => harness.Click("zeroSectionButton_Click"));
                Assert.Empty(XDocument.Load(harness.EditedCopy()).Root.Element("active_threads").Elements());
            }
        }

        [Fact]
        public void AMissingSavegameLoadsNothing()
        {
            using (var harness = new Harness())
            {
                harness.Start();
                // The path points at a file that is never written; nothing may reach the tree or
                // the Backup folder, and showing the filter afterwards must not throw.
                harness.Load(Path.Combine(harness.folder, "missing.ess"));

                Assert.Empty(harness.Get<TreeView>("papyrusStructureView").Nodes);
                Assert.Empty(Directory.GetFiles(Path.Combine(harness.folder, "Backup")));
                harness.Click("showFilterButton_Click");
            }
        }

        [Fact]
        public void AnalysisLinksJumpToTheirNodes()
        {
            using (var harness = Loaded())
            {
                // Each pair holds a link text as the analysis box would report it and the start of
                // the tree node that clicking it must select on the second tab.
                var links = new[]
                {
                    Tuple.Create("2#RefID: 0@ScriptID:", "ScriptID: 1201; Class: AliasScript; RefID: 0;"),
                    Tuple.Create("520#Section: Active Threads", "Section: Active Threads;"),
                    Tuple.Create(" 1001#Self: 1001", "Class: MyQuestScript; Resource: MyMod; Routine: OnUpdate; Self: 1001;"),
                    Tuple.Create("MyQuestScript#Class: MyQuestScript", "Class: MyQuestScript; Resource: MyMod;"),
                    Tuple.Create("MyMod#Resource: MyMod", "Class: MyQuestScript; Resource: MyMod;"),
                    Tuple.Create("x#questRef_var: Quest; Pointer: 1003; ", "questRef_var: Quest; Pointer: 1003;"),
                };
                foreach (var link in links)
                {
                    // The tab goes back to the first one for each link, so the switch to index 1
                    // is seen anew every time.
                    harness.Get<TabControl>("detaisTabs").SelectedIndex = 0;
                    harness.Call("analysisBox_LinkClicked", null, new LinkClickedEventArgs(link.Item1));
                    Assert.Equal(1, harness.Get<TabControl>("detaisTabs").SelectedIndex);
                    Assert.StartsWith(link.Item2, harness.SelectedNode.Text);
                }
            }
        }

        [Fact]
        public void TheWrongPointerLinkOpensSetVariable()
        {
            using (var harness = Loaded(3))
            {
                // Finds the "set them to" text in the wrong-pointer warning and simulates a left
                // click two characters into it, two pixels below the character's top; OnMouseClick
                // is protected, so it is invoked by reflection.
                var box = harness.Get<RichTextBoxEx>("analysisBox");
                var at = box.Text.IndexOf("set them to");
                var onClick = typeof(RichTextBoxEx).GetMethod("OnMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                onClick.Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, box.GetPositionFromCharIndex(at + 2).X, box.GetPositionFromCharIndex(at + 2).Y + 2, 0) });

                // The click is expected to open FormSetVariable, filled with the variable filter
                // and the pointer most instances share.
                var form = Harness.OpenForm("FormSetVariable");
                Assert.Equal("::questRef_var ( [variable_name] )", Harness.Controls(form).First(c => c.Name == "filterBox").Text);
                Assert.Equal(" 1002", Harness.Controls(form).First(c => c.Name == "valueBox").Text);
            }
        }

        [Fact]
        public void SearchGoesToTheNextMatchOnEachClick()
        {
            using (var harness = Loaded(3))
            {
                // Each click of the filter button is expected to move to the next matching node;
                // AliasScript instances 1100 and 1101 come first in tree order.
                harness.Get<TextBox>("filterBox").Text = "AliasScript; RefID";
                harness.Click("filterButton_Click");
                var first = harness.SelectedNode.Text;
                harness.Click("filterButton_Click");

                Assert.StartsWith("ScriptID: 1100;", first);
                Assert.StartsWith("ScriptID: 1101;", harness.SelectedNode.Text);
            }
        }

        [Fact]
        public void DoubleClickingAPointerSelectsItsInstance()
        {
            using (var harness = Loaded(3))
            {
                var pointer = harness.FindNode("Pointer: 1002");
                // Double-clicking the pointer node under 1001's questRef_var is expected to select
                // the instance whose ScriptID equals the pointer's value.
                harness.Call("papyrusStructureView_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(pointer, MouseButtons.Left, 2, 0, 0));

                Assert.StartsWith("ScriptID: 1002; Class: HelperScript;", harness.SelectedNode.Text);
            }
        }

        [Fact]
        public void RightClickedNodesBuildTheFilterThatIsShownClearedAndKept()
        {
            using (var harness = Loaded(3))
            {
                // Right-clicking a class node, an instance node and a variable node each appends
                // one filter line; the expected text shows that an instance adds its class and
                // RefID, and a variable adds its name plus its instance's class and RefID
                // (HelperScript on 21, which owns Value 7).
                foreach (var text in new[] { "Class: AliasScript;", "ScriptID: 1001;", "count_var: Int; Value: 7" })
                {
                    harness.Call("papyrusStructureView_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(harness.FindNode(text), MouseButtons.Right, 1, 0, 0));
                }
                var filter = " AliasScript ( [script_name] )\n(   MyQuestScript ( [script_name] ), [and],   20 ( [ref_id] ) )\n(  ::count_var ( [variable_name] ), [and],   HelperScript ( [script_name] ), [and],   21 ( [ref_id] ) )\n";
                Assert.Equal(filter, harness.OutputText.Replace("\r", ""));

                // Running a command is expected to write the filter to LastUsedFilter.txt; after
                // it is cleared, a restart is expected to bring it back from that file, and the
                // show button prints it again.
                Harness.Answer(f => f != harness.form, "Yes");
                harness.Run(() => harness.Click("removeUnattachedInstancesButton_Click"));
                Assert.Equal(filter, File.ReadAllText(Path.Combine(harness.folder, "LastUsedFilter.txt")).Replace("\r", ""));
                harness.Click("clearFilterButton_Click");
                Assert.Equal("", harness.OutputText);
                harness.Start();
                Assert.Equal(filter, harness.OutputText.Replace("\r", ""));
                harness.Click("showFilterButton_Click");
                Assert.Equal(filter, harness.OutputText.Replace("\r", ""));
            }
        }

        [Fact]
        public void ATotalsColumnShowsOnlyItsSeries()
        {
            using (var harness = Loaded(3))
            {
                var series = harness.Get<Chart>("historyChart").Series;
                // The event args take the column first and the row second; column 2 of row 0
                // should leave only the Threads series enabled, and column 0 should turn all
                // series back on.
                harness.Call("totalsGrid_CellClick", null, new DataGridViewCellEventArgs(2, 0));
                Assert.Equal(new[] { "Threads" }, series.Where(s => s.Enabled).Select(s => s.Name));
                harness.Call("totalsGrid_CellClick", null, new DataGridViewCellEventArgs(0, 0));
                Assert.All(series, s => Assert.True(s.Enabled));
            }
        }

        [Fact]
        public void RemoveUnattachedAndZeroSectionEditACopy()
        {
            using (var harness = Loaded(3))
            {
                // The loaded savegame is read first, so the test can prove that edits land in a
                // separate EDIT_ copy in Saves and never in the original.
                var original = File.ReadAllText(harness.Get<TextBox>("textBoxPathToSavegame").Text);
                Harness.Answer(f => f != harness.form, "Yes");
                harness.Run(() => harness.Click("removeUnattachedInstancesButton_Click"));

                var copy = harness.EditedCopy();
                Assert.Equal(Path.Combine(harness.folder, "Saves"), Path.GetDirectoryName(copy));
                Assert.StartsWith("EDIT_", Path.GetFileName(copy));
                var instances = XDocument.Load(copy).Root.Element("script_instances").Elements().ToList();
                // Savegame writes eleven instances, and dropping the two with RefID 0 leaves 9.
                Assert.Equal(9, instances.Count);
                Assert.DoesNotContain(instances, x => (string)x.Attribute("RefID") == "0");
                Assert.Contains("Removed instance 1201", harness.OutputText);
                Assert.Equal(original, File.ReadAllText(harness.Get<TextBox>("textBoxPathToSavegame").Text));

                // A second command in the same session is expected to edit the same copy:
                // instances and threads are emptied, while all four definitions stay.
                Harness.Answer(f => f != harness.form, "Yes");
                harness.Run(() => harness.Click("zeroSectionButton_Click"));
                var zeroed = XDocument.Load(copy).Root;
                Assert.Empty(zeroed.Element("script_instances").Elements());
                Assert.Empty(zeroed.Element("active_threads").Elements());
                Assert.Equal(4, zeroed.Element("script_definitions").Elements().Count());
            }
        }
    }
}
