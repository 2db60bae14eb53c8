/*
 * Covers start-up and the input fields: the language choice on a first start, the list of data
 * folders, the savegame and log file dialogs, and the support link. Parallel runs are turned off
 * for the whole assembly because every Harness switches the process's current directory, and the
 * tests share Application.OpenForms and the default cultures.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PDTWrapper.Tests
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void FirstStartAsksTheLanguageAndRussianSwitchesTheCulture()
        {
            using (var harness = new Harness(withBackup: false))
            {
                // Without a backup folder the harness gets the language box during Start, so the
                // answer is armed before Start is called.
                Harness.Answer(f => f is LanguageBox, "Русский");
                var form = harness.Start();

                // Choosing Russian is expected to create the backup folder under its Russian name
                // only and to end the title with the culture name.
                Assert.True(Directory.Exists(Path.Combine(harness.folder, MainForm.BackupFolderNameRU)));
                Assert.False(Directory.Exists(Path.Combine(harness.folder, MainForm.BackupFolderNameEN)));
                Assert.EndsWith("ru-RU", form.Text);
                Assert.Equal("Анализ", harness.Get<TabPage>("analysisPage").Text);
            }
        }

        [Fact]
        public void ClosingTheLanguageBoxChoosesEnglish()
        {
            using (var harness = new Harness(withBackup: false))
            {
                // Closing the box without pressing a button needs a separate timer, because Answer
                // only clicks buttons.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) => { var box = Harness.OpenForm("LanguageBox"); if (box != null) { timer.Stop(); box.Close(); } };
                timer.Start();
                var form = harness.Start();

                // Closing the box counts as English: the English backup folder is expected, along
                // with English tab text.
                Assert.True(Directory.Exists(Path.Combine(harness.folder, MainForm.BackupFolderNameEN)));
                Assert.Equal("Analysis", harness.Get<TabPage>("analysisPage").Text);
            }
        }

        [Fact]
        public void DataFoldersAreAddedRemovedAndRestoredAfterALoad()
        {
            using (var harness = new Harness())
            {
                harness.Start();
                var list = harness.Get<ListView>("listView1");
                var typed = harness.Get<TextBox>("textBoxPathToDataFolder");
                var first = Directory.CreateDirectory(Path.Combine(harness.folder, "first")).FullName;
                var second = Directory.CreateDirectory(Path.Combine(harness.folder, "second")).FullName;

                // A path to a folder that does not exist is typed first and is expected to be left
                // out; only the existing folder is added.
                typed.Text = Path.Combine(harness.folder, "missing");
                typed.Text = first;
                Assert.Equal(new[] { first }, ItemTexts(list));

                // The dialog's SelectedPath is set before the click, and the OK answer accepts it.
                harness.Get<FolderBrowserDialog>("openFolderDialog").SelectedPath = second;
                Harness.Answer(f => f != harness.form, "OK");
                harness.Click("changeDataFolder_Click");
                Assert.Equal(new[] { first, second }, ItemTexts(list));

                list.Items[0].Selected = true;
                // Removing the selected first item is expected to leave only the second.
                harness.Click("removeFolderButton_Click");
                Assert.Equal(new[] { second }, ItemTexts(list));

                // After a load and a restart the list is expected to come back unchanged.
                harness.Load(harness.Savegame("small.ess", 3));
                harness.Start();
                Assert.Equal(new[] { second }, ItemTexts(harness.Get<ListView>("listView1")));

                // Double-clicking a selected item is expected to remove it as well.
                harness.Get<ListView>("listView1").Items[0].Selected = true;
                harness.Click("listView1_DoubleClick");
                Assert.Empty(harness.Get<ListView>("listView1").Items);
            }
        }

        private static string[] ItemTexts(ListView list)
        {
            // Copies the item texts into an array so Assert.Equal compares them in order.
            var texts = new string[list.Items.Count];
            for (int i = 0; i < texts.Length; i++) { texts[i] = list.Items[i].Text; }
            return texts;
        }

        [Fact]
        public void SavegameAndPapyrusLogDialogsFillTheirBoxes()
        {
            using (var harness = new Harness())
            {
                harness.Start();
                var savegame = harness.Savegame("pick.ess", 1);
                var log = Path.Combine(harness.folder, "Papyrus.0.log");
                File.WriteAllText(log, "log");

                // Each dialog's FileName is preset and the "Open" answer accepts it, so each box
                // must receive that exact path.
                harness.Get<OpenFileDialog>("openESSDialog").FileName = savegame;
                Harness.Answer(f => f != harness.form, "Open");
                harness.Click("changeEssPathButton_Click");
                harness.Get<OpenFileDialog>("openPapyrusLogDialog").FileName = log;
                Harness.Answer(f => f != harness.form, "Open");
                harness.Click("papyrusLogButton_Click");

                Assert.Equal(savegame, harness.Get<TextBox>("textBoxPathToSavegame").Text);
                Assert.Equal(log, harness.Get<TextBox>("textBoxPapyrusLog").Text);
            }
        }

        [Fact]
        public void SupportLinkFillsTheClipboard()
        {
            using (var harness = new Harness())
            {
                harness.Start();
                // The link shows a dialog that is answered with OK, and the clipboard is then
                // expected to hold the contact text.
                Harness.Answer(f => f != harness.form, "OK");
                harness.Call("linkLabel1_LinkClicked", null, null);

                Assert.Equal("support@mail.example", Clipboard.GetText());
            }
        }
    }
}
