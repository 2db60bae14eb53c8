/*
 * Gives each test its own temporary working folder that holds a copy of the command-line
 * executable, runs MainForm there, and reaches the form's private fields and handlers by
 * reflection. The constructor must run before Start because it switches the process's current
 * directory, which is where tests later look for the Backup folder and LastUsedFilter.txt; Dispose
 * switches it back and deletes the folder. Load and Run click a handler and then pump the message
 * loop in WaitFor until the form's readingTask or executeCommandTask is done, so assertions see
 * finished work. Answer, Savegame and DataFolderAndLog set up the dialogs and input files that the
 * tests' expected numbers are traced from.
 */
namespace PDTWrapper.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Xunit;

    // A temporary working directory with the PDT stand-in in it, and MainForm started there as the program starts it
    public sealed class Harness : IDisposable
    {
        /// <summary>
        /// A GUID keeps folders from separate runs apart; Savegame also writes its Saves subfolder
        /// here.
        /// </summary>
        public readonly string folder = Path.Combine(Path.GetTempPath(), "pdtw-" + Guid.NewGuid().ToString("N"));
        public MainForm form;
        /// <summary>
        /// Captured at construction, before the constructor switches directories, so Dispose can
        /// restore it.
        /// </summary>
        private readonly string previousFolder = Environment.CurrentDirectory;

        public Harness(bool withBackup = true)
        {
            Directory.CreateDirectory(folder);
            // Passing false leaves the backup folder out, which StartTests uses to get the
            // language box on Start.
            if (withBackup) { Directory.CreateDirectory(Path.Combine(folder, MainForm.BackupFolderNameEN)); }
            // The executable is taken from the test assembly's base directory, so it must be there
            // before the tests run.
            var pdt = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PapyrusDataTransfer.exe");
            File.Copy(pdt, Path.Combine(folder, "PapyrusDataTransfer.exe"));
            // On systems with '/' as separator, the copy is marked executable before anything
            // launches it.
            if (Path.DirectorySeparatorChar == '/') { Process.Start("chmod", "+x " + Path.Combine(folder, "PapyrusDataTransfer.exe")).WaitForExit(); }
            Environment.CurrentDirectory = folder;
        }

        public MainForm Start()
        {
            // Calling Start again first closes and disposes the previous form, so tests can check
            // what a fresh session restores from the folder.
            if (form != null) { form.Close(); form.Dispose(); }
            form = new MainForm();
            form.Show();
            // Lets the messages queued while the form was shown be handled before the caller
            // inspects it.
            Application.DoEvents();
            return form;
        }

        public T Get<T>(string name)
        {
            // Looks up the private instance field by its exact name; a wrong name makes GetField
            // return null and the call throw, and a wrong T throws InvalidCastException.
            return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public object Call(string name, params object[] args)
        {
            // Public methods are found too; an exception raised inside the handler arrives wrapped
            // in TargetInvocationException.
            return typeof(MainForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, args);
        }

        public void Click(string handler)
        {
            // Handlers get a null sender, so any handler that reads its sender can't be driven
            // this way.
            Call(handler, null, EventArgs.Empty);
        }

        public static void WaitFor(Func<bool> condition, int seconds = 120)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 20 ms and calls DoEvents, so UI-thread work such as Answer timers keeps
            // running while the test waits; after 120 seconds by default the final check fails
            // with "timed out".
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(condition(), "timed out");
        }

        public void Load(string savegame)
        {
            Get<TextBox>("textBoxPathToSavegame").Text = savegame;
            Click("loadSavegameButton_Click");
            // A null task counts as done, which covers a load that never started a reading task,
            // as with a missing file.
            WaitFor(() => Get<Task>("readingTask") == null || Get<Task>("readingTask").IsCompleted);
        }

        // Runs a step that starts a PDT command and waits until the command is done
        public void Run(Action step)
        {
            step();
            // As with Load, a null task counts as done, so a step that refused to start a command
            // does not hang here.
            WaitFor(() => Get<Task>("executeCommandTask") == null || Get<Task>("executeCommandTask").IsCompleted);
        }

        public string OutputText { get { return Get<RichTextBox>("outputBox").Text; } }

        public TreeNode SelectedNode { get { return Get<TreeView>("papyrusStructureView").SelectedNode; } }

        public TreeNode FindNode(string text)
        {
            // Searches depth first below the root, in tree order, and returns the first node whose
            // text contains the fragment; First throws if none does.
            return Get<TreeView>("papyrusStructureView").Nodes[0].Nodes.Cast<TreeNode>().SelectMany(All).First(n => n.Text.Contains(text));
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> All(TreeNode node)
        {
            // Yields each node before its children, recursively.
            return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(All));
        }

        // Answers the next dialog that `which` picks by clicking its button whose text contains `button`
        public static Timer Answer(Func<Form, bool> which, string button)
        {
            var timer = new Timer { Interval = 100 };
            // A WinForms Timer ticks on the UI thread, so it still fires while a modal dialog runs
            // its own message loop, and it can click that dialog's button.
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(which);
                if (dialog == null) { return; }
                // The timer ticks until `which` finds a form and stops before the click, so each
                // timer answers exactly one dialog.
                timer.Stop();
                // Ampersands are stripped so mnemonic texts such as "&Yes" still match; First
                // throws if no button contains the text.
                Controls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "").Contains(button)).PerformClick();
            };
            timer.Start();
            return timer;
        }

        public static Form OpenForm(string typeName)
        {
            // The most recently opened form of that type wins when several are open; the result is
            // null when none is open.
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == typeName);
        }

        public static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            // Lists every descendant control, parent before children, so fields inside panels or
            // group boxes are found by name.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        public string EditedCopy()
        {
            // Reads the path the form keeps for its EDIT_ copy of the savegame.
            return Get<string>("editedCopyPath");
        }

        // A savegame in the stand-in's form: unattached and undefined instances, a shared pointer with one
        // odd one out, two threads of one instance in one routine, and `threads` threads in all
        public string Savegame(string name, int threads)
        {
            var xml = new StringBuilder("<papyrus>\n <script_definitions Section=\"Script Definitions\">");
            foreach (var c in new[] { "MyQuestScript", "HelperScript", "LogWatchScript", "AliasScript" }) { xml.Append("<definition Class=\"" + c + "\" />"); }
            xml.Append("</script_definitions>\n <script_instances Section=\"Script Instances\">\n");
            xml.Append("<instance ScriptID=\"1001\" Class=\"MyQuestScript\" RefID=\"20\"><variable questRef_var=\"Quest\" Pointer=\"1002\" /><variable count_var=\"Int\" Value=\"5\" /></instance>\n");
            xml.Append("<instance ScriptID=\"1002\" Class=\"HelperScript\" RefID=\"21\"><variable count_var=\"Int\" Value=\"7\" /></instance>\n");
            for (int i = 0; i < 6; i++)
            {
                // Six AliasScript instances, 1100 to 1105 on RefIDs 30 to 35, all point
                // questRef_var at 1002 except the last, 1105, which points at 1003.
                xml.AppendFormat("<instance ScriptID=\"{0}\" Class=\"AliasScript\" RefID=\"{1}\"><variable questRef_var=\"Quest\" Pointer=\"{2}\" /></instance>\n", 1100 + i, 30 + i, i == 5 ? 1003 : 1002);
            }
            // RefID 0 marks the two unattached instances, and the GhostScript instance on the next
            // line has no definition.
            xml.Append("<instance ScriptID=\"1201\" Class=\"AliasScript\" RefID=\"0\" /><instance ScriptID=\"1202\" Class=\"HelperScript\" RefID=\"0\" />\n");
            xml.Append("<instance ScriptID=\"1301\" Class=\"GhostScript\" RefID=\"40\" />\n</script_instances>\n");
            xml.Append(" <script_references Section=\"Script References\"><reference ScriptID=\"2001\" Class=\"LogWatchScript\" RefID=\"50\" /></script_references>\n");
            xml.Append(" <script_arrays Section=\"Arrays\"><array ArrayID=\"3001\" Type=\"Int\"><element Value=\"1\" /></array></script_arrays>\n <active_threads Section=\"Active Threads\">\n");
            for (int i = 1; i <= threads; i++)
            {
                // Each frame string closes the Class attribute early to add Routine and Self, e.g.
                // thread 1 becomes Class="MyQuestScript" Routine="OnUpdate" Self="1001"; threads 1
                // and 2 use 1001, thread 3 uses 1002 and every later thread uses 2001.
                var frame = i <= 2 ? "MyQuestScript\" Routine=\"OnUpdate\" Self=\"1001" : i == 3 ? "HelperScript\" Routine=\"OnInit\" Self=\"1002" : "LogWatchScript\" Routine=\"OnTimer\" Self=\"2001";
                xml.AppendFormat("<thread ThreadID=\"{0}\"><frame Class=\"{1}\"><bytecode InstructionPointer=\"1\"><instruction I0=\"ASSIGN count_var 0\" /><instruction I1=\"CALLMETHOD Loop\" /></bytecode></frame></thread>\n", i, frame);
            }
            xml.Append(" </active_threads>\n</papyrus>\n");
            // Written under Saves in the temp folder, which is created on first use.
            var path = Path.Combine(folder, "Saves", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, xml.ToString());
            return path;
        }

        // A data folder whose .esp names MyQuestScript, and a Papyrus log that names LogWatchScript at its end
        public void DataFolderAndLog()
        {
            var data = Path.Combine(folder, "Data");
            Directory.CreateDirectory(data);
            // The .esp holds NUL-separated text that includes the class name MyQuestScript, and
            // the analysis is expected to credit that class to MyMod.
            File.WriteAllText(Path.Combine(data, "MyMod.esp"), "TES4\0\0SCPT\0MyQuestScript\0\0other\0");
            Get<TextBox>("textBoxPathToDataFolder").Text = data;
            var log = Path.Combine(folder, "Papyrus.0.log");
            // One hundred filler lines come before the single error line, so the LogWatchScript
            // entry sits at the very end of the log.
            File.WriteAllText(log, string.Concat(Enumerable.Range(0, 100).Select(i => "[12/14/2026 - 01:00:00AM] filler line " + i + "\n")) + "[12/14/2026 - 01:59:59AM] error: LogWatchScript.OnTimer() stack overflow\n");
            Get<TextBox>("textBoxPapyrusLog").Text = log;
        }

        public void Dispose()
        {
            // Dialogs left open are closed first; the default cultures are cleared so that a
            // language chosen in a start test can't carry into later tests in the same process.
            foreach (var open in Application.OpenForms.Cast<Form>().ToList()) { open.Close(); }
            if (form != null) { form.Dispose(); }
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = null;
            Environment.CurrentDirectory = previousFolder;
            // An IOException, such as from a file still held open, leaves the folder behind rather
            // than failing the test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
