/*
 * Loads a savegame, shows its script data and writes warnings about it, and runs edit commands
 * against a copy of it through an external command-line tool. A load runs on a background task: it
 * backs up the save, has the tool export it with -exportxml to a temporary XML file, and then
 * parses that XML. PopulateGridFromXML runs first. It adds a row to the persisted history table
 * and chart, and builds the class-to-resource table by scanning .bsa/.esp/.esm files in the listed
 * folders. PopulateViewFromXML then builds the tree and runs analyses that write linked text into
 * analysisBox. Edit buttons pass the shared scriptsFilter, built by right-clicking nodes, to child
 * forms or to ExecutePDTCommand.
 */
namespace PDTWrapper
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.IO.MemoryMappedFiles;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.Xml.Linq;
    
    public partial class MainForm : Form
    {
        /// <summary>
        /// Name of the backup folder in the working directory. If the Russian-named folder exists,
        /// it wins both as the backup target and as the trigger for switching to the ru-RU culture
        /// at startup.
        /// </summary>
        public const string BackupFolderNameEN = "Backup";
        public const string BackupFolderNameRU = "Архив";
        /// <summary>
        /// Relative path, so the file lives in the current working directory. It holds
        /// scriptsFilter, which is written before every tool run and read back when the form loads.
        /// </summary>
        private const string scriptFilterPath = "LastUsedFilter.txt";
        /// <summary>
        /// Holds the data-folder list as paths joined with ';'. It is written when a load starts
        /// and read at form load, where paths that no longer exist are dropped.
        /// </summary>
        private const string cachedDataFolderPath = "LastUsedDataFolder.txt";
        /// <summary>
        /// Relative file name, so File.Exists and Process.Start resolve it against the working
        /// directory. TerminatePDTProcess also uses it as a substring when matching running
        /// processes.
        /// </summary>
        private string pdtApplicationName = "PapyrusDataTransfer.exe";
        /// <summary>
        /// Path of the EDIT_ copy that edit commands modify. It is paired with
        /// associatedResourcePath so that repeated edits of the same savegame reuse one copy.
        /// </summary>
        private string editedCopyPath = "";
        private string associatedResourcePath = "";
        /// <summary>
        /// The edit command currently running, if any. It is null or completed when a new command
        /// may start, and UpdateExecuteCommandThread sets it back to null when done.
        /// </summary>
        private Task executeCommandTask;
        /// <summary>
        /// The load task and its cancellation source. The token is only handed to StartNew, so
        /// cancelling stops a load that has not started yet. A running one is cut short by killing
        /// the tool process instead.
        /// </summary>
        private Task readingTask;
        private CancellationTokenSource readingCancelation;
        /// <summary>
        /// Texts of tree nodes containing " Pointer:", collected while AddNodeToPapyrusView builds
        /// the tree. AnalysePointers consumes them, and each new load clears them.
        /// </summary>
        private List<string> scriptPointers = new List<string>();

        public MainForm()
        {
            System.Diagnostics.Process.GetCurrentProcess().StartInfo.Verb = "runas";

            // On first run neither backup folder exists. The language dialog then picks a folder
            // name, and that folder is created, so later starts skip the dialog and read the
            // language from which folder is present.
            if (!Directory.Exists(BackupFolderNameEN) && !Directory.Exists(BackupFolderNameRU))
            {

                using (LanguageBox selectLanguage = new LanguageBox())
                {
                    selectLanguage.ShowDialog();

                    Directory.CreateDirectory(selectLanguage.backupFolderName);
                }

            }

            // Sets the default cultures before InitializeComponent, so the resource lookups that
            // follow, and any threads started later, can use the Russian culture.
            if (Directory.Exists(BackupFolderNameRU))
            {
                var currentCultureInfo = new System.Globalization.CultureInfo("ru-RU");
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = currentCultureInfo;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = currentCultureInfo;
            }

            InitializeComponent();
        }

        /// <summary>
        /// OutputDataReceived handler. It is called on a thread-pool thread, so the append is
        /// marshalled to the UI thread through Invoke. Empty lines, and the null that marks the end
        /// of the stream, are skipped.
        /// </summary>
        void RecieveOutputFromPDT(object sendingProcess, DataReceivedEventArgs outLine) {
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                outputBox.Invoke(new Action(() => { outputBox.AppendText(outLine.Data + Environment.NewLine); }));
            }
        }

        static void OutputHandler(object theProcess, DataReceivedEventArgs evtdata)
        {
        }
        
        void PDTExitEvent(object sender, System.EventArgs e)
        {
            MessageBox.Show("PDTExitEvent");
            this.outputBox.Text = "Finished loading";
        }

        /// <summary>
        /// Kills every process whose main-module path contains the tool's file name. Reading
        /// MainModule throws for many processes it cannot inspect, and those are skipped by the
        /// catch. It is called before each command, before a new load, and when the form closes.
        /// </summary>
        public void TerminatePDTProcess() {

            Process[] processes = Process.GetProcesses();


            foreach (Process process in processes)
            {
                try
                {
                    if (process.MainModule.FileName.Contains(pdtApplicationName))
                    {
                        process.Kill();
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }


        }

        /// <summary>
        /// Returns a task that completes through the process's Exited event. With a non-default
        /// token, cancelling the token marks the task as cancelled instead.
        /// </summary>
        public static Task WaitForExitAsync(Process process, CancellationToken cancellationToken = default(CancellationToken))
        {
            var tcs = new TaskCompletionSource<object>();
            process.EnableRaisingEvents = true;
            process.Exited += (sender, args) => tcs.SetResult(null);
            if (cancellationToken != default(CancellationToken))
                cancellationToken.Register(tcs.SetCanceled);

            return tcs.Task;
        }

        /// <summary>
        /// Quotes one argument using the usual Windows command-line rules. Backslashes that come
        /// before a quote are doubled and the quote is escaped. Trailing backslashes are doubled so
        /// they do not escape the closing quote. For example, C:\dir\ becomes "C:\dir\\" and say
        /// "hi" becomes "say \"hi\"".
        /// </summary>
        private static string QuoteArgument(string argument)
        {
            string escaped = Regex.Replace(argument, @"(\\*)" + "\"", @"$1$1\" + "\"");
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Runs the tool once and blocks until it exits. It is only called from background tasks
        /// (ReadDataFromEss and UpdateExecuteCommandThread), so every outputBox update goes through
        /// Invoke.
        /// </summary>
        public void ExecutePDTCommand(string toolCommand, string resourceNameFirst, string resourceNameSecond, string filterExpression = "", bool hideCmdWindow = true)
        {
            // Saves the current filter, then kills any running instance of the tool, so that only
            // one copy ever works on the files.
            File.WriteAllText(scriptFilterPath, scriptsFilter);
            TerminatePDTProcess();



            ProcessStartInfo processStart = new ProcessStartInfo();

            processStart.FileName = pdtApplicationName;

            if (File.Exists(processStart.FileName) == false)
            {
                // When the executable is missing, a message replaces the output text and nothing
                // runs.
                outputBox.Invoke(new Action(() => { outputBox.Text = "无法执行" + processStart.FileName + "；文件不存在"; }));
                return;
            }

            outputBox.Invoke(new Action(() => { outputBox.AppendText(Environment.NewLine + "Executing operation " + toolCommand + Environment.NewLine); }));

            
            // Output is only redirected when the console window is hidden. The doNotShowLog
            // checkbox turns redirection off as well, and the tool's output then never reaches
            // outputBox.
            processStart.RedirectStandardError = false;
            processStart.UseShellExecute = false;

            processStart.RedirectStandardOutput = hideCmdWindow;
            processStart.CreateNoWindow = hideCmdWindow;
            if (doNotShowLog.Checked)
            {
                processStart.RedirectStandardOutput = false;
            }


            // The command and first path are added only when both are longer than two characters.
            // The second path is added when it holds any non-space text. For example,
            // ("-exportxml", C:\s.ess, C:\t.tmp) gives -exportxml "C:\s.ess" "C:\t.tmp".
            if (resourceNameFirst.Length > 2 && toolCommand.Length > 2)
            {
                processStart.Arguments += toolCommand + " " + QuoteArgument(resourceNameFirst);
                if (resourceNameSecond.Replace(" ", "").Length > 0 && toolCommand.Length > 2)
                {
                    processStart.Arguments += " " + QuoteArgument(resourceNameSecond);

                }
            }

            // A filter of two characters or fewer is left out. The empty filter passed by the zero
            // command therefore adds no -filter switch.
            if (filterExpression.Length > 2)
            {
                processStart.Arguments += " -filter " + QuoteArgument(filterExpression);
            }
            

            

            // BeginOutputReadLine is only legal when output is redirected, hence the check. The
            // parameterless WaitForExit also waits until the asynchronous output handlers have
            // finished, so every line is appended before the completion message.
            using (Process proc = new Process())
            {
                proc.StartInfo = processStart;
                proc.EnableRaisingEvents = true; // enables Exited event
                proc.OutputDataReceived += new DataReceivedEventHandler(RecieveOutputFromPDT);
                proc.Start();

                if (processStart.RedirectStandardOutput)
                {
                    proc.BeginOutputReadLine();
                }

                proc.WaitForExit();
            }


            // This completion message is written whatever exit code the tool returned.
            outputBox.Invoke(new Action(() => { outputBox.AppendText(Environment.NewLine + "命令被成功执行" + Environment.NewLine); }));
        }

        /// <summary>
        /// Starts an edit command on a background task only when no other command is in progress. A
        /// request made while one is still running is dropped without notice.
        /// </summary>
        public void UpdatePathExecutePDTCommand(string toolCommand, string resourceNameSecond, string filterExpression = "", bool hideCmdWindow = true)
        {

            if (executeCommandTask == null || executeCommandTask.IsCompleted)
            {
                this.executeCommandTask = Task.Factory.StartNew(() => {
                    UpdateExecuteCommandThread(toolCommand, resourceNameSecond, filterExpression, hideCmdWindow);
                });
            }

            

        }

        /// <summary>
        /// Body of the edit task. It makes or reuses the EDIT_ copy of the save named in the path
        /// box and runs the command against that copy, never the original. It then clears
        /// executeCommandTask so the next command can start.
        /// </summary>
        public void UpdateExecuteCommandThread(string toolCommand, string resourceNameSecond, string filterExpression, bool hideCmdWindow)
        {
            
            UpdateEditCopyPath(textBoxPathToSavegame.Text);
            ExecutePDTCommand(toolCommand, editedCopyPath, resourceNameSecond, filterExpression, hideCmdWindow);

            executeCommandTask = null;
        }

        /// <summary>
        /// Shared scratch buffer for building node texts in AddNodeToPapyrusView. It is cleared for
        /// each node before use.
        /// </summary>
        private StringBuilder nodeStringBuilder = new StringBuilder();

        /// <summary>
        /// Startup handler. It shows the culture in the title, restores the saved filter and folder
        /// list, falls back to fixed install paths, and preselects the newest savegame and script
        /// log.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {

            this.Text = this.Text + "；本地化：" + Thread.CurrentThread.CurrentCulture.Name;

            // With HideSelection off, nodes and text chosen by the search and link handlers stay
            // highlighted even when another control has focus.
            analysisBox.HideSelection = false;
            outputBox.HideSelection = false;


            // Owner-drawn text makes the tree raise DrawNode, where papyrusStructureView_DrawNode
            // colours nodes by their content.
            papyrusStructureView.DrawMode = TreeViewDrawMode.OwnerDrawText;

            if (System.IO.File.Exists(scriptFilterPath) == true)
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(scriptFilterPath))
                {
                    scriptsFilter = sr.ReadToEnd();
                }
                
            }
            outputBox.Text = scriptsFilter;




            if (System.IO.File.Exists(cachedDataFolderPath) == true)
            {
                using (System.IO.StreamReader sr = new System.IO.StreamReader(cachedDataFolderPath))
                {
                    // The file ends with a trailing ';', which gives an empty last entry.
                    // Directory.Exists rejects it, along with any folder that has since been
                    // removed.
                    string[] folders = sr.ReadToEnd().Split(';');

                    foreach (string thisFolder in folders)
                    {
                        if (System.IO.Directory.Exists(thisFolder) == true)
                        {
                            listView1.Items.Add(thisFolder);
                        }
                    }

                }

            }





            // Defaults apply only when no cached folder survived. The first existing mods folder
            // is added, then the first existing data folder. If neither data folder exists, the
            // registry install path is used. Each assignment also sets the folder dialog's
            // starting path.
            if (listView1.Items.Count <= 0)
            {
                string installFolderEN = @"C:\Program Files (x86)\steam\steamapps\common\Skyrim\Data";
                string installFolderRU = @"C:\Program Files\steam\steamapps\common\Skyrim\Data";
                string installFolderModsEN = @"C:\Program Files (x86)\Mod Organizer\mods";
                string installFolderModsRU = @"C:\Program Files\Mod Organizer\mods";
                if (Directory.Exists(installFolderModsEN))
                {
                    listView1.Items.Add(openFolderDialog.SelectedPath = installFolderModsEN);
                }
                else if (Directory.Exists(installFolderModsRU))
                {
                    listView1.Items.Add(openFolderDialog.SelectedPath = installFolderModsRU);
                }
                if (Directory.Exists(installFolderEN))
                {
                    listView1.Items.Add(openFolderDialog.SelectedPath = installFolderEN);
                }
                else if (Directory.Exists(installFolderRU))
                {
                    listView1.Items.Add(openFolderDialog.SelectedPath = installFolderRU);
                }
                else
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
                    key = key.OpenSubKey("SOFTWARE\\Wow6432Node\\Bethesda Softworks\\Skyrim");
                    // The registry value is joined to "Data" without a separator, so the result is
                    // only a valid folder when the stored path ends with a backslash.
                    if (key != null && key.GetValue("Installed Path") != null)
                    {
                        listView1.Items.Add(openFolderDialog.SelectedPath = key.GetValue("Installed Path").ToString() + "Data");
                    }
                }
            }
            
            

            try
            {
                // Looks in two locations under Documents in turn. If neither exists, the method
                // returns early and the script-log lookup below is skipped too.
                string savegameFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\Skyrim";
                if (!System.IO.Directory.Exists(savegameFolder))
                {
                    savegameFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\My Games\Skyrim";
                    if (!System.IO.Directory.Exists(savegameFolder))
                    {
                        return;
                    }
                }
                
                string savegameSaves = savegameFolder + @"\Saves";
                // Picks the most recently written file of any extension in the saves folder. That
                // file fills both the path box and the dialog's default name.
                if (System.IO.Directory.Exists(savegameSaves) && Directory.EnumerateFiles(savegameSaves).Any())
                {
                    var dinfo = new DirectoryInfo(savegameSaves);
                    var savegameFilePath = dinfo.GetFiles().OrderByDescending(f => f.LastWriteTime).First().FullName;
                    
                    this.textBoxPathToSavegame.Text =
                    this.openESSDialog.FileName = savegameFilePath;
                }
                string savegameLogs = savegameFolder + @"\Logs\Script";
                if (System.IO.Directory.Exists(savegameLogs))
                {
                    var dinfo = new DirectoryInfo(savegameLogs);
                    // If the logs folder exists but is empty, First throws. The catch below
                    // swallows it and the log box stays unchanged.
                    var savegameFilePath = dinfo.GetFiles().OrderByDescending(f => f.LastWriteTime).First().FullName;
                    
                    this.textBoxPapyrusLog.Text =
                    this.openPapyrusLogDialog.FileName = savegameFilePath;
                }
            }
            catch (Exception)
            {
            }

        }

        private void papyrusStructureView_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// Starts a load only when the path has at least two non-space characters. It saves the
        /// folder list first, because GrabClassesFromXmlNode and the next startup both depend on
        /// it.
        /// </summary>
        private void loadSavegameButton_Click(object sender, EventArgs e)
        {
            if (this.textBoxPathToSavegame.Text.Replace(" ", "").Length > 1)
            {
                StringBuilder builtValue = new StringBuilder();
                foreach (System.Windows.Forms.ListViewItem item in listView1.Items) {
                    builtValue.Append(item.Text);
                    builtValue.Append(';');
                }
                System.IO.File.WriteAllText(cachedDataFolderPath, builtValue.ToString());

                // For a load already in progress, the token is cancelled and the fields are
                // dropped. Killing the tool makes the old task's WaitForExit return, so two
                // exports are never running at once.
                if (this.readingTask != null && this.readingCancelation != null)
                {
                    this.readingCancelation.Cancel();
                    this.readingTask = null;
                    this.readingCancelation = null;

                    TerminatePDTProcess();
                }

                loadSavegameButton.Hide();
                this.readingCancelation = new System.Threading.CancellationTokenSource();
                System.Threading.CancellationToken token = this.readingCancelation.Token;
                // The lambda runs ReadDataFromEss on a background task. That is why every control
                // it touches is updated through Invoke.
                this.readingTask = Task.Factory.StartNew(() => ReadDataFromEss(textBoxPathToSavegame.Text), token);
            }
            
        }

        /// <summary>
        /// The dialog result is ignored. On cancel, FileName keeps its previous value and the box
        /// gets that value.
        /// </summary>
        private void changeEssPathButton_Click(object sender, EventArgs e)
        {
            openESSDialog.ShowDialog();
            this.textBoxPathToSavegame.Text = openESSDialog.FileName;
        }

        private void changeDataFolder_Click(object sender, EventArgs e)
        {
            // As with the savegame dialog, cancelling keeps the previous SelectedPath, and
            // UpdateDataListFromTextField then ignores it as a duplicate or a missing folder.
            openFolderDialog.ShowDialog();
            this.textBoxPathToDataFolder.Text = openFolderDialog.SelectedPath;
            UpdateDataListFromTextField();
        }

        /// <summary>
        /// Adds the typed folder only when it exists and is not already listed. FindItemWithText
        /// matches items that begin with the text, so a path that is a prefix of a listed one also
        /// counts as a duplicate.
        /// </summary>
        private void UpdateDataListFromTextField()
        {
            if (listView1.FindItemWithText(textBoxPathToDataFolder.Text) != null) {
                return;
            }

            if (!Directory.Exists(textBoxPathToDataFolder.Text)) {
                return;
            }
            
            listView1.Items.Add(textBoxPathToDataFolder.Text);
            // Clearing the box fires TextChanged again and re-enters this method with an empty
            // path. That call returns without adding anything.
            textBoxPathToDataFolder.Text = "";
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form kills any running tool process, so no export or edit outlives the
            // window.
            TerminatePDTProcess();
        }

        
        /// <summary>
        /// Makes a new EDIT_&lt;timestamp&gt;.ess copy beside the source when the source path
        /// changed or the previous copy is gone. Otherwise the old copy is kept, so consecutive
        /// edits of one savegame build up in the same file.
        /// </summary>
        private void UpdateEditCopyPath(string resourceName) {
            if (this.associatedResourcePath != resourceName || File.Exists(this.editedCopyPath) == false) {
                this.associatedResourcePath = resourceName;
                string dateFormat = string.Format("{0:yyyy-MM-dd_hh-mm-ss-tt}", DateTime.Now);
                string resourceCopyName = "EDIT_" + dateFormat + ".ess";
                this.editedCopyPath = Path.Combine(Path.GetDirectoryName(resourceName), resourceCopyName);
                CopySavegame(resourceName, this.editedCopyPath);
            }
        }

        /// <summary>
        /// Does nothing when the source is missing. The copy overwrites the destination.
        /// </summary>
        private void CopySavegame(string sourcePath, string destinationPath) {

            if (!System.IO.File.Exists(sourcePath)) { return; }

            System.IO.File.Copy(sourcePath, destinationPath, true);
            //Copy the skse file
            if (1 == System.Text.RegularExpressions.Regex.Matches(sourcePath, @"\.ess").Count) {
                sourcePath = sourcePath.Replace(".ess", ".skse");
                destinationPath = destinationPath.Replace(".ess", ".skse");

                if (System.IO.File.Exists(sourcePath))
                {
                    System.IO.File.Copy(sourcePath, destinationPath, true);
                }
            }
        }


        /// <summary>
        /// Load pipeline, run on a background task. It clears the views, backs up the save, exports
        /// it to XML with the tool, parses the XML into grid, chart and tree, and deletes the
        /// temporary file.
        /// </summary>
        private void ReadDataFromEss(string resourceName)
        {

            if (!System.IO.File.Exists(resourceName))
            {
                return;
            }

            // Each view is reset through Invoke because this runs off the UI thread.
            // scriptPointers is plain data and is cleared directly.
            papyrusStructureView.Invoke(new Action(() => { papyrusStructureView.Nodes.Clear(); }));
            classesView.Invoke(new Action(() => { classesView.DataSource = null; }));
            classesView.Invoke(new Action(() => { classesView.Rows.Clear(); }));

            totalsGrid.Invoke(new Action(() => { totalsGrid.DataSource = null; }));
            totalsGrid.Invoke(new Action(() => { totalsGrid.Rows.Clear(); }));
            historyChart.Invoke(new Action(() => { historyChart.Series.Clear(); }));
            scriptPointers.Clear();


            // GetTempFileName creates an empty file. It is deleted below so that File.Exists
            // afterwards shows whether the tool actually wrote its export.
            string proxyXmlResource = System.IO.Path.GetTempFileName();
            //Make a backup copy of the savegame before exporting
            try
            {

                // Each load backs up the original to BACKUP_<timestamp>.ess in the backup folder
                // under the working directory. The Russian-named folder is preferred when it
                // exists, and the folder is created if missing.
                var dateFormat = string.Format("{0:yyyy-MM-dd_hh-mm-ss-tt}", DateTime.Now);
                var backupCopyName = "BACKUP_" + dateFormat + ".ess";

                var useFolder = BackupFolderNameEN;
                if (Directory.Exists(BackupFolderNameRU))
                {
                    useFolder = BackupFolderNameRU;
                }

                if (!System.IO.Directory.Exists(useFolder))
                {

                    System.IO.Directory.CreateDirectory(useFolder);
                }

                string backupPath = Path.Combine(System.IO.Directory.GetCurrentDirectory() + "\\" + useFolder, backupCopyName);
                CopySavegame(resourceName, backupPath);

                //Remove any pre-exisitng files with the same name
                if (System.IO.File.Exists(proxyXmlResource))
                    System.IO.File.Delete(proxyXmlResource);

            }
            catch (Exception ex)
            {
                // Any failure while backing up or preparing the temporary path aborts the load
                // before the tool runs.
                MessageBox.Show(ex.Message);
                return;
            }


            // Messages come from label texts, so the analysis output follows the resource language
            // loaded for the form.
            analysisBox.Invoke(new Action(() => { analysisBox.Text = awaitingDataMessage.Text + Environment.NewLine; }));
            outputBox.Invoke(new Action(() => { outputBox.Text = "预处理来自源的数据" + resourceName + Environment.NewLine; }));


            //Export the resource script data to an XML file
            this.ExecutePDTCommand("-exportxml", resourceName, proxyXmlResource, "", true);

            //Process the XML file and populate the views
            var timestamp = File.GetLastWriteTime(resourceName);
            // When the tool produced no XML, parsing is skipped and only the completed message
            // follows.
            analysisBox.Invoke(new Action(() => { analysisBox.AppendText(analyseStartedWarning.Text + Environment.NewLine); }));
            if (File.Exists(proxyXmlResource))
            {
                var timestampProcessed = File.GetLastWriteTime(proxyXmlResource).ToString();

                outputBox.Invoke(new Action(() => { outputBox.AppendText("载入预处理数据来自：" + proxyXmlResource + Environment.NewLine); }));

                try
                {

                    // The grid step must run before the tree step. It binds the class table that
                    // AddNodeToPapyrusView reads, and the tree step empties the XML elements as it
                    // goes.
                    XDocument xDoc = XDocument.Load(proxyXmlResource);
                    outputBox.Invoke(new Action(() => { outputBox.AppendText("生成统计" + Environment.NewLine); }));

                    PopulateGridFromXML(xDoc, timestampProcessed, timestamp);

                    outputBox.Invoke(new Action(() => { outputBox.AppendText("准备脚本数据查看" + Environment.NewLine); }));
                    

                    PopulateViewFromXML(xDoc, false);

                }
                catch (Exception ex)
                {
                    // A parse failure shows the message, deletes the temporary file and leaves
                    // without the completed message.
                    MessageBox.Show(ex.Message);
                    File.Delete(proxyXmlResource);
                    return;
                }
            }

            analysisBox.Invoke(new Action(() => { analysisBox.AppendText(Environment.NewLine + analyseCompletedWarning.Text + Environment.NewLine); }));


            // Remove the preprocessed file
            if (File.Exists(proxyXmlResource))
            {
                
                File.Delete(proxyXmlResource);
            }

            // Clearing these tells the next load click that there is nothing to cancel.
            readingTask = null;
            readingCancelation = null;
        }

        /// <summary>
        /// Adds one line series bound by name to a column of the history view, with "Created" as
        /// the DateTime X value. Series names must be unique in a chart, which is why
        /// ReadDataFromEss clears the series first.
        /// </summary>
        private void AddChartSeries(string columnName, System.Drawing.Color colorToUse)
        {

            historyChart.Invoke(new Action(() => { historyChart.Series.Add(columnName).XValueMember = "Created"; }));
            historyChart.Invoke(new Action(() => { historyChart.Series[columnName].XValueType = ChartValueType.DateTime; }));
            historyChart.Invoke(new Action(() => { historyChart.Series[columnName].YValueMembers = columnName; }));
            historyChart.Invoke(new Action(() => { historyChart.Series[columnName].ChartType = SeriesChartType.Line; }));
            historyChart.Invoke(new Action(() => { historyChart.Series[columnName].Color = colorToUse; }));
            
        }

        /// <summary>
        /// Hides every series and then shows the one named. An unknown name throws, and
        /// totalsGrid_CellClick catches it.
        /// </summary>
        private void SelectSeries(string columnName) {

            foreach(Series thisTrend in historyChart.Series)
            {
                thisTrend.Enabled = false;
            }
            historyChart.Series[columnName].Enabled = true;
        }

        /// <summary>
        /// Integer totals column. The default of 0 fills rows that lack this value.
        /// </summary>
        private void AddTotalColumn(string totalColumn, DataTable totalsHistory)
        {


            DataColumn newColumn = new DataColumn();
            newColumn.Caption = newColumn.ColumnName = totalColumn;
            newColumn.DataType = typeof(int);
            newColumn.DefaultValue = 0;
            totalsHistory.Columns.Add(newColumn);
        }

        private string[] GetGameResourceFiles(string dataPath, SearchOption inSearchOption) {

            return Directory.GetFiles(dataPath, "*.bsa", inSearchOption).Concat(Directory.GetFiles(dataPath, "*.esp", inSearchOption).Concat(Directory.GetFiles(dataPath, "*.esm", inSearchOption)).ToArray()).ToArray();
        }

        /// <summary>
        /// Uses the folder's own resource files when it has any. Otherwise it searches all
        /// subfolders, which suits a mods folder that keeps each mod in its own directory.
        /// </summary>
        private string[] GetGameResourceFiles(string dataPath)
        {
            string[] thisList = GetGameResourceFiles(dataPath,SearchOption.TopDirectoryOnly);
            if (thisList == null || thisList.Length <= 0) {
                thisList = GetGameResourceFiles(dataPath, SearchOption.AllDirectories);
            }
            return thisList;
        }



        /// <summary>
        /// Builds a Class/Resource table from the Class attribute of each child element. Resources
        /// come from the cached table when known. Only classes missing from the cache are searched
        /// for in the game resource files. The result is cached again and returned.
        /// </summary>
        private DataTable GrabClassesFromXmlNode(XElement newNode) {
            // Read the class list from (cached) file

            DataTable scriptClasses = new DataTable();
            scriptClasses.TableName = "ScriptClasses";

            // Cache file in the working directory. A cache that fails to load is deleted and
            // treated as empty.
            string cachedClassPath = "cashedclasses.xml";
            if (File.Exists(cachedClassPath))
            {
                try
                {
                    scriptClasses.ReadXmlSchema(cachedClassPath);
                    scriptClasses.ReadXml(cachedClassPath);
                }
                catch
                {
                    File.Delete(cachedClassPath);
                }
            }


            DataTable newScriptClasses = new DataTable();
            newScriptClasses.TableName = "ScriptClasses";

            DataColumn newColumn = new DataColumn();
            newColumn.Caption = newColumn.ColumnName = "Class";
            newColumn.DataType = typeof(string);
            newColumn.DefaultValue = "";
            newScriptClasses.Columns.Add(newColumn);

            newColumn = new DataColumn();
            newColumn.Caption = newColumn.ColumnName = "Resource";
            newColumn.DataType = typeof(string);
            newColumn.DefaultValue = "";
            newScriptClasses.Columns.Add(newColumn);

            // Tracks the length of the shortest class name. The sentinel start value is replaced
            // by the first class, and chunks no longer than the final value are not searched.
            long shortesClassDefinition = 1000000;
            foreach (XElement thisClassNode in newNode.Elements())
            {
                var thisClass = thisClassNode.Attribute("Class").Value;
                string thisResource = "";
                
                // When the cache holds several rows for a class, the last one wins. A cached class
                // with an empty resource still counts as known and is not searched again, because
                // the Except below compares class names only.
                if (scriptClasses.Rows.Count > 0)
                {
                    var thisClassRow = from thisRow in scriptClasses.AsEnumerable()
                                       where thisRow.Field<string>("Class") == thisClass
                                       select thisRow;

                    foreach (DataRow thisDataRow in thisClassRow)
                    {
                        thisResource = thisDataRow[1].ToString();
                    }
                }
                newScriptClasses.Rows.Add(thisClass, thisResource);
                if (thisClass.Length < shortesClassDefinition) {
                    shortesClassDefinition = thisClass.Length;
                }
            }
            

            // Check which classes can be found in the game resource files
            if (listView1.Items.Count > 0)
            {

                //Optimize for if cached.
                var classesToFind = newScriptClasses.AsEnumerable()
                       .Select(row => row.Field<string>("Class"))
                       .Except(scriptClasses.AsEnumerable()
                       .Select(row => row.Field<string>("Class"))).ToList();

                // Gathers resource files from every listed folder that still exists, in list
                // order. That order decides which file wins when a class name appears in several
                // files.
                string[] gameResourcePaths = null;
                foreach (System.Windows.Forms.ListViewItem thisItem in listView1.Items)
                {
                    if (!System.IO.Directory.Exists(thisItem.Text))
                    {
                        continue;
                    }
                    if (gameResourcePaths == null)
                    {
                        gameResourcePaths = GetGameResourceFiles(thisItem.Text);
                    }
                    else
                    {
                        gameResourcePaths = gameResourcePaths.Concat(GetGameResourceFiles(thisItem.Text)).ToArray();
                    }
                }
                

                const string nonAlphaNumericPattern = @"^[\w]*$";
                char[] buffer = new char[4096];

                StringBuilder thisESPContent = new StringBuilder();
                

                //Process each .bsa archive and .esm/.esp file searching for classes from classesToFind
                foreach (string thisESP in gameResourcePaths)
                {

                    
                    // Per file, controlOffsetEnd is where reading stops (0 means the whole view),
                    // and searchClassesInAscii decides whether the file is scanned at all.
                    long controlOffsetEnd = 0;
                    bool searchClassesInAscii = true;
                    thisESPContent.Clear();


                    // Only the first 50,000,000 bytes of a file are mapped. For a 90 MB archive,
                    // the view and every search cover just that prefix.
                    long resourceFileLength = new System.IO.FileInfo(thisESP).Length;
                    long mappedLength = resourceFileLength;
                    if (mappedLength > 50000000)
                    {
                        mappedLength = 50000000;
                    }

                    // Find where the list of script names in the archive ends
                    using (var mappedBsaFile = MemoryMappedFile.CreateFromFile(thisESP))
                    using (var outFileViewStream = mappedBsaFile.CreateViewStream(0, resourceFileLength > mappedLength ? mappedLength : resourceFileLength))
                    {
                        // For archives, reads lines through the first third of the view looking
                        // for one that contains ".pex". If none turns up within that third, the
                        // archive is not scanned.
                        if (thisESP.Contains(".bsa"))
                        {
                            using (System.IO.StreamReader thisReader = new System.IO.StreamReader(outFileViewStream))
                            {
                                controlOffsetEnd = thisReader.BaseStream.Length;
                                while (thisReader.BaseStream.Position < (thisReader.BaseStream.Length / 3))
                                {
                                    string testValue = thisReader.ReadLine();
                                    
                                    if (testValue.Contains(".pex")) {
                                        break;
                                    }
                                }

                                // StreamReader reads its base stream in whole blocks. The
                                // positions checked here and stored as the end offset are
                                // therefore at block granularity, not exact line ends.
                                if (thisReader.BaseStream.Position > (thisReader.BaseStream.Length / 3))
                                {
                                    searchClassesInAscii = false;
                                }
                                else
                                {
                                    // Skips the run of lines that name .pex files. The offset
                                    // after them marks where the name list ends, and the text scan
                                    // stops there.
                                    while (thisReader.ReadLine().Contains(".pex"))
                                    {
                                    }
                                    controlOffsetEnd = thisReader.BaseStream.Position;
                                    outFileViewStream.Seek(0, SeekOrigin.Begin);
                                }

                                thisReader.Close();
                                outFileViewStream.Close();
                                mappedBsaFile.Dispose();
                            }
                        }
                    }

                    // Maps the file again for the text scan. Non-archive files keep an end offset
                    // of 0, which is widened to the full view length.
                    using (var mappedResourceFile = MemoryMappedFile.CreateFromFile(thisESP))
                    using (var resourceViewStream = mappedResourceFile.CreateViewStream(0, resourceFileLength > mappedLength ? mappedLength : resourceFileLength))
                    using (System.IO.StreamReader thisReader = new System.IO.StreamReader(resourceViewStream))
                    {
                        if (0 == controlOffsetEnd) {
                            controlOffsetEnd = thisReader.BaseStream.Length;
                        }

                        if (searchClassesInAscii)
                        {
                            //Read by buffer
                            int readCount;
                            // Reads the view in 4096-character blocks up to the end offset. Each
                            // block is appended with nulls removed and in lower case, so matching
                            // ignores case.
                            while (thisReader.BaseStream.Position < controlOffsetEnd && (readCount = thisReader.ReadBlock(buffer, 0, buffer.Length)) > 0)
                            {
                                thisESPContent.Append(Regex.Replace(new string(buffer), nonAlphaNumericPattern, "").Replace("\0", "").ToLower());

                                // A full block ending in a letter may have cut a name in half. Its
                                // text is kept and joined with the next block before searching, so
                                // a block ending in "myscr" and the next starting with "ipt" still
                                // match "myscript".
                                if (readCount == buffer.Length && char.IsLetter(buffer[buffer.Length - 1]) == true)
                                {
                                    continue;
                                }

                                //Check each ESP for each non-loaded script
                                string espContent = thisESPContent.ToString();
                                // Tests each not-yet-cached class against the text gathered so
                                // far, in parallel. Every table row for a matched class gets the
                                // file name without its extension, so a later file overwrites an
                                // earlier match.
                                if (espContent.Length > shortesClassDefinition)
                                {
                                    var classesMatched
                                        = from searchTerm in classesToFind.AsParallel()
                                          where espContent.Contains(searchTerm.ToLower())
                                          select new { Term = searchTerm };

                                    foreach (var thisResult in classesMatched)
                                    {
                                        var matchingClassRows =
                                        from thisRow in newScriptClasses.AsEnumerable()
                                        where thisRow.Field<string>("Class") == thisResult.Term
                                        select thisRow;

                                        foreach (var thisResource in matchingClassRows)
                                        {
                                            thisResource.SetField<string>("Resource", System.IO.Path.GetFileNameWithoutExtension(thisESP));
                                        }
                                    }
                                }
                                // The text is cleared after each search, so only the current or
                                // joined blocks are searched.
                                thisESPContent.Clear();
                            }
                        }

                        thisReader.Close();
                        resourceViewStream.Close();
                        mappedResourceFile.Dispose();
                    }
                }
                
            }

            //Save the class list to (cached file)
            newScriptClasses.WriteXml(cachedClassPath);


            // Return the class list table
            return newScriptClasses;

        }

        /// <summary>
        /// Reads the totals from root attributes and appends them as a row in the persisted
        /// history. It binds the class table, writes threshold warnings, and binds grid and chart.
        /// Any exception shows a message and stops the rest, leaving the class table unbound.
        /// </summary>
        private void PopulateGridFromXML(XDocument xDoc, string changeDateAsString, DateTime savegameDate, bool showDataWhileLoading = true)
        {
            try
            {
                // Each count comes from a root attribute of the export. A missing attribute makes
                // .Value throw, and the catch below handles it.
                var ResourceSize = Convert.ToInt32(xDoc.Root.Attribute("ResourceSize").Value);
                var InstancesCount = Convert.ToInt32(xDoc.Root.Attribute("InstancesCount").Value);
                var ReferencesCount = Convert.ToInt32(xDoc.Root.Attribute("ReferencesCount").Value);
                var ArraysCount = Convert.ToInt32(xDoc.Root.Attribute("ArraysCount").Value);
                var ThreadsCount = Convert.ToInt32(xDoc.Root.Attribute("ThreadsCount").Value);
                int threadsCountInstances = Convert.ToInt32(xDoc.Root.Attribute("ThreadsCountInstances").Value);
                int threadsCountReferences = Convert.ToInt32(xDoc.Root.Attribute("ThreadsCountReferences").Value);
                var UnassignedInstanceCount = Convert.ToInt32(xDoc.Root.Attribute("UnassignedCount").Value);
                int undefinedInstanceCount = Convert.ToInt32(xDoc.Root.Attribute("UndefinedCount").Value);
                var ClassesCount = Convert.ToInt32(xDoc.Root.Element("script_definitions").Attribute("ClassesCount").Value);

                DataTable totalsHistory = new DataTable();
                totalsHistory.TableName = "TotalsHistory";
                totalsHistory.RemotingFormat = System.Data.SerializationFormat.Binary;

                // History file in the working directory. It is written with its schema, so ReadXml
                // restores column names and types on later loads.
                var cacheHistoryPath = "history.xml";
                if (System.IO.File.Exists(cacheHistoryPath))
                {
                    totalsHistory.ReadXml(cacheHistoryPath);
                }

                // Columns are defined only when no rows were loaded, meaning on the first run or
                // after the history file was lost. The column order set here must match the
                // Rows.Add call below.
                if (totalsHistory.Rows.Count < 1)
                {


                    DataColumn newColumn = new DataColumn();
                    newColumn.Caption = newColumn.ColumnName = "Created";
                    newColumn.DataType = typeof(DateTime);
                    newColumn.DefaultValue = savegameDate.ToString();

                    totalsHistory.Columns.Add(newColumn);

                    AddTotalColumn("Resource size", totalsHistory);
                    AddTotalColumn("Threads", totalsHistory);
                    AddTotalColumn("Instances", totalsHistory);
                    AddTotalColumn("Instances unassigned", totalsHistory);
                    AddTotalColumn("Instances undefined", totalsHistory);
                    AddTotalColumn("References", totalsHistory);
                    AddTotalColumn("Arrays", totalsHistory);
                    AddTotalColumn("Classes defined", totalsHistory);

                }

                outputBox.Invoke(new Action(() => { outputBox.AppendText("将脚本级和游戏源关联……" + Environment.NewLine); }));

                // This call does the slow file scan. It must bind classesView before the tree is
                // built, because node texts and the later analyses look resources up in this
                // table.
                DataTable classesDataTable = GrabClassesFromXmlNode(xDoc.Root.Element("script_definitions"));
                classesView.Invoke(new Action(() => { classesView.DataSource = classesDataTable; }));



                // The [VALUE] placeholder becomes a link token "|text#target|". A count of 12
                // turns into a link showing 12 whose target, "RefID: 0@ScriptID:", makes
                // analysisBox_LinkClicked find a "RefID: 0" node that also contains "ScriptID:".
                if (UnassignedInstanceCount > 0)
                {
                    AppendAnalysisText(
                        unattachedInstancesWarning.Text.Replace("[VALUE]", "|" + UnassignedInstanceCount.ToString() + "#RefID: 0@ScriptID:|") + Environment.NewLine + Environment.NewLine
                        );
                }
                if (undefinedInstanceCount > 0)
                {
                    analysisBox.Invoke(new Action(() => { analysisBox.AppendText(undefinedInstancesWarning.Text.Replace("[VALUE]", undefinedInstanceCount.ToString()) + Environment.NewLine + Environment.NewLine); }));
                }
                // Thread warnings appear only above 500 threads. The instance and reference
                // breakdowns are shown only inside that case.
                if (ThreadsCount > 500)
                {
                    AppendAnalysisText(
                        Environment.NewLine + currentThreadsWarning.Text.Replace("[VALUE]", "|" + ThreadsCount.ToString() + "#Section: Active Threads|") + Environment.NewLine + Environment.NewLine
                        );
                    if (threadsCountInstances > 0)
                    {
                        analysisBox.Invoke(new Action(() => { analysisBox.AppendText(currentThreadsInstancesWarning.Text.Replace("[VALUE]", threadsCountInstances.ToString()) + Environment.NewLine + Environment.NewLine); }));
                    }
                    if (threadsCountReferences > 0)
                    {
                        analysisBox.Invoke(new Action(() => { analysisBox.AppendText(currentThreadsReferencesWarning.Text.Replace("[VALUE]", threadsCountReferences.ToString()) + Environment.NewLine + Environment.NewLine); }));
                    }
                    
                }

                // Values follow the column order: Created, Resource size, Threads, Instances,
                // Instances unassigned, Instances undefined, References, Arrays, Classes defined.
                totalsHistory.Rows.Add(savegameDate, ResourceSize, ThreadsCount, InstancesCount, UnassignedInstanceCount, undefinedInstanceCount, ReferencesCount, ArraysCount, ClassesCount);
                totalsHistory.DefaultView.Sort = "Created ASC";

                System.Data.DataView newHistoryView = new System.Data.DataView(totalsHistory);
                newHistoryView.Sort = "Created ASC";
                // Compares the two newest rows by Created date, not the row just added. With 420
                // threads before and 510 now, the warning reports 90. Loading an older save
                // compares other rows.
                if (totalsHistory.Rows.Count >= 2)
                {
                    int previousThreadCount = (int)newHistoryView[totalsHistory.Rows.Count - 2].Row["Threads"];
                    int lastThreadCount = (int)newHistoryView[totalsHistory.Rows.Count - 1].Row["Threads"];
                    int threadsDifference = lastThreadCount - previousThreadCount;
                    if (threadsDifference > 0)
                    {
                        analysisBox.Invoke(new Action(() => { analysisBox.AppendText(threadsGrowWarning.Text.Replace("[VALUE]", threadsDifference.ToString()) + Environment.NewLine + Environment.NewLine); }));
                    }
                }

                totalsGrid.Invoke(new Action(() => { totalsGrid.DataSource = newHistoryView; }));

                AddChartSeries("Resource size", System.Drawing.Color.Black);
                AddChartSeries("Threads", System.Drawing.Color.Red);
                AddChartSeries("Instances", System.Drawing.Color.DarkBlue);
                AddChartSeries("Instances unassigned", System.Drawing.Color.DarkGreen);
                AddChartSeries("Instances undefined", System.Drawing.Color.DarkRed);
                AddChartSeries("References", System.Drawing.Color.DarkRed);
                AddChartSeries("Arrays", System.Drawing.Color.DarkOrange);
                AddChartSeries("Classes defined", System.Drawing.Color.Blue);

                // The history is saved before the chart is bound, so the new row persists even if
                // later steps fail.
                totalsHistory.WriteXml(cacheHistoryPath, XmlWriteMode.WriteSchema);

                historyChart.Invoke(new Action(() => { historyChart.DataSource = newHistoryView; }));



                historyChart.Invoke(new Action(() => { historyChart.DataBind(); }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Splits text on '|'. A piece containing '#' becomes a link, with the part before '#' as
        /// its text and the part after as its target. Other pieces are appended plain. For example,
        /// "A |12#RefID: 0| B" gives "A ", link 12, and " B".
        /// </summary>
        private void AppendAnalysisText(string analysisText) {

            string[] linkParts = analysisText.Split(new char[] { '|' });
            foreach (string thisPart in linkParts)
            {
                if (thisPart.Contains("#"))
                {
                    string[] hyperlinkParts = thisPart.Split(new char[] { '#' });
                    if (hyperlinkParts.Length > 1)
                    {
                        analysisBox.Invoke(new Action(() => { analysisBox.InsertLink(hyperlinkParts[0], hyperlinkParts[1]); }));
                    }
                }
                else
                {
                    analysisBox.Invoke(new Action(() => { analysisBox.AppendText(thisPart); }));
                }
            }
        }

        //Analyse all pointers that point to the same instance to find which are unintended
        private void AnalysePointers(string compareFilter = " Pointer:") {
            // Counts how often each identical pointer node text occurs. Equal texts mean several
            // variables hold the same value.
            var freqs = new Dictionary<string, int>();
            foreach (var item in scriptPointers)
            {
                if (freqs.ContainsKey(item))
                    ++freqs[item];
                else
                    freqs.Add(item, 1);
            }

            var counts = from pair in freqs
                         orderby pair.Value descending
                         select pair;

            
            foreach (var thePair in counts)
            {

                // Skips texts seen once, null pointers, and several names and types that are
                // passed over here.
                if(thePair.Value <= 1) { continue; }
                if(thePair.Key.Contains(" Pointer: 0;")) { continue; }
                if(thePair.Key.Contains("myQST_var")) { continue; }
                if(thePair.Key.Contains("myQuest_var")) { continue; }
                if(thePair.Key.Contains("critter")) { continue; }
                if(thePair.Key.Contains("ObjectReference")) { continue; }
                if(thePair.Key.Contains("Form;")) { continue; }

                // Continues only for texts that name one of the listed form types followed by ';'.
                bool hasFilter = thePair.Key.Contains("VoiceType;");
                hasFilter |= thePair.Key.Contains("LocationAlias;");
                hasFilter |= thePair.Key.Contains("ReferenceAlias;");
                hasFilter |= thePair.Key.Contains("ActorBase;");
                hasFilter |= thePair.Key.Contains("Class;");
                hasFilter |= thePair.Key.Contains("ColorForm;");
                hasFilter |= thePair.Key.Contains("CombatStyle;");
                hasFilter |= thePair.Key.Contains("EffectShader;");
                hasFilter |= thePair.Key.Contains("Faction;");
                hasFilter |= thePair.Key.Contains("FormList;");
                hasFilter |= thePair.Key.Contains("GlobalVariable;");
                hasFilter |= thePair.Key.Contains("Idle;");
                hasFilter |= thePair.Key.Contains("ImageSpaceModifier;");
                hasFilter |= thePair.Key.Contains("ImpactDataSet;");
                hasFilter |= thePair.Key.Contains("Keyword;");
                hasFilter |= thePair.Key.Contains("Message;");
                hasFilter |= thePair.Key.Contains("Outfit;");
                hasFilter |= thePair.Key.Contains("Race;");
                hasFilter |= thePair.Key.Contains("TextureSet;");
                hasFilter |= thePair.Key.Contains("Quest;");//includes Quest Pointer;

                
                if(!hasFilter) { continue; }
                

                // The first segment identifies the variable, and the second holds its pointer
                // value. Both are used to find other entries for the same variable with a
                // different value.
                var thisPointer = thePair.Key.Split(new char[] { ';' });

                // Counts entries for the same variable with other non-null values seen at most
                // twice. A quest or alias value seen more than 50 times forces the count to 3. Two
                // or more such entries mean the pattern is taken as intended, and the variable is
                // skipped.
                var occurrences = 0;
                foreach (var thePairDuplicate in counts)
                {
                    if (thePairDuplicate.Key.StartsWith(thisPointer[0])) {
                        if (thePairDuplicate.Key.Contains(thisPointer[1])) { continue; }
                        if (thePairDuplicate.Key.Contains(" Pointer: 0;")) { continue; }
                        if (thePairDuplicate.Value <= 2) {
                            occurrences += 1;
                            continue;
                        }



                        if (thePairDuplicate.Value > 50)
                        {
                            if (thePairDuplicate.Key.Contains("Quest;") || thePairDuplicate.Key.Contains("Alias;")) {
                                
                                occurrences = 3;
                                break;
                            }
                        }


                    }
                }

                if (occurrences >= 2) { continue; }
                var refNameHasFound = false;
                foreach (var thePairDuplicate in counts)
                {
                    if (thePairDuplicate.Key.StartsWith(thisPointer[0])) {
                        if (thePairDuplicate.Key.Contains(thisPointer[1])) { continue; }
                        if (thePairDuplicate.Key.Contains(compareFilter) == false) { continue; }
                        if (!refNameHasFound) {
                            // The header is written once per variable. [NAME] is the first
                            // segment's text before ':', and [POINTER] is the second segment's
                            // text after ':'.
                            AppendAnalysisText(warningWrongPointers.Text
                                .Replace("[COUNT]", thePair.Value.ToString())
                                .Replace("[NAME]", thisPointer[0].Split(new char[] { ':' })[0])
                                .Replace("[POINTER]", thisPointer[1].Split(new char[] { ':' })[1])
                                + Environment.NewLine);
                            refNameHasFound = true;
                        }


                        // Each differing entry becomes a link whose target is its full node text,
                        // followed by its count, as in "name… x 3".
                        AppendAnalysisText("|" + thePairDuplicate.Key + "#" + thePairDuplicate.Key + "| x " + thePairDuplicate.Value + Environment.NewLine);

                    }

                }
                if (refNameHasFound) { AppendAnalysisText(Environment.NewLine); }
            }
        }

        /// <summary>
        /// Builds the tree from the XML and then appends analyses to analysisBox: routines running
        /// in several threads per instance, resources used by threads, classes named at the end of
        /// the script log, and pointer duplicates from AnalysePointers.
        /// </summary>
        private void PopulateViewFromXML(XDocument xDoc, bool showDataWhileLoading = true) {
            try
            {
                if(showDataWhileLoading == false)
                {
                    // With showDataWhileLoading false, repainting is suspended until the tree is
                    // complete. The finally block guarantees the matching EndUpdate.
                    papyrusStructureView.BeginUpdate();
                }

                papyrusStructureView.Invoke(new Action(() => { papyrusStructureView.Nodes.Add(new TreeNode(xDoc.Root.Name.ToString())); }));
                TreeNode rootNode = papyrusStructureView.Nodes[0];

                // The checkbox limits the tree to two levels below the root (the class
                // definitions). Otherwise the depth limit of 1000 effectively shows everything.
                if (showClassesOnlyCheckbox.Checked)
                {
                    AddNodeToPapyrusView(xDoc.Root, rootNode, 2);
                }
                else
                {
                    AddNodeToPapyrusView(xDoc.Root, rootNode, 1000);
                }
            }
            catch (System.OutOfMemoryException)
            {
                outputBox.Invoke(new Action(() => { outputBox.AppendText("部分数据将不会展示：内存不够" + Environment.NewLine); }));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (showDataWhileLoading == false)
                {
                    papyrusStructureView.EndUpdate();
                }
            }
            outputBox.Invoke(new Action(() => { outputBox.AppendText("完成读取预处理数据" + Environment.NewLine); }));

            if (papyrusStructureView.Nodes.Count <= 0)
            { 
                return;
            }

            // Report instances that run the same routine in several threads
            var dataTable = (DataTable)classesView.DataSource;
            //Collect all instances 
            List<InstanceThreadingStatistics> foundThreads = new List<InstanceThreadingStatistics>();
            GrabThreadsCountPerInstance(papyrusStructureView.Nodes[0], foundThreads);
            foreach (InstanceThreadingStatistics thisInstance in foundThreads) {
                // Only routines counted in more than one thread are reported. Instances whose
                // instruction text contains the fixed marker string are skipped.
                if (thisInstance.threadsCount <= 1) { continue; }
                if (thisInstance.instructionExample.Contains("等待")) { continue; }
                
                // The resource is taken from the first class whose name contains this class name,
                // so a longer class name that contains it can be matched too.
                var classesMatched
                   = from r in dataTable.AsEnumerable()
                     where r.Field<string>("Class").Contains(thisInstance.scriptClass)
                     select new { Resource = r.Field<string>("Resource") };
                

                //Assume all the instances with the same class point to the same resource
                string resourceName = classesMatched.FirstOrDefault().Resource;

                // The template placeholders become links: [SCRIPTID] targets "Self:<id>", [CLASS]
                // targets "Class: <name>", and [RESOURCE] targets "Resource: <name>". The sample
                // instruction follows the message.
                AppendAnalysisText(threadsPerInstanceWarning.Text.Replace("[VALUE]", thisInstance.threadsCount.ToString()).Replace("[SCRIPTID]", "|" + thisInstance.scriptID + "#Self:"+ thisInstance.scriptID + "|").Replace("[ROUTINE]", thisInstance.routineName).Replace("[CLASS]", "|" + thisInstance.scriptClass + "#Class: " + thisInstance.scriptClass + "|").Replace("[RESOURCE]", "|" + resourceName + "#Resource: " + resourceName + "|") + Environment.NewLine + thisInstance.instructionExample + Environment.NewLine + Environment.NewLine);
            }

            // Analyse all threads and for each thread, determine the resource it can use
            List<string> classesUsedInThreads = new List<string>();
            // Collects the class of each thread's routine. Resources with at least two non-space
            // characters are counted, and the counts are written as one link line per resource.
            GrabClassesUsedInThreads(papyrusStructureView.Nodes[0], classesUsedInThreads);
            if (classesUsedInThreads.Count > 0)
            {
                if (dataTable == null) {
                    return;
                }
                List<string> resourcesUsedInThreads = new List<string>();
                foreach (string thisClass in classesUsedInThreads) {
                    var classesMatched
                       = from r in dataTable.AsEnumerable()
                         where r.Field<string>("Class").Contains(thisClass)
                         select new { Resource = r.Field<string>("Resource") };


                    //Assume all the instances with the same class point to the same resource
                    string resourceName = classesMatched.FirstOrDefault().Resource;
                    if (resourceName.Replace(" ", "").Length > 1)
                    {
                        resourcesUsedInThreads.Add(resourceName);
                    }



                }
                if (resourcesUsedInThreads.Count > 0)
                {
                    var resourceGroups = resourcesUsedInThreads.GroupBy(i => i);
                
                    AppendAnalysisText(Environment.NewLine + resourcesActiveWarning.Text + Environment.NewLine);

                    foreach (var thisResource in resourceGroups)
                    {
                        AppendAnalysisText("|" + thisResource.Key + "#Resource: " + thisResource.Key + "|:  " + thisResource.Count().ToString() + Environment.NewLine);
                    }
                }
            }
            
            // Find the script classes mentioned at the end of the Papyrus log
            List<string> newClassesToFind = dataTable.AsEnumerable().Select(row => row.Field<string>("Class")).ToList().OrderByDescending(x => x.Length).ToList();

            bool hasFoundClasses = false;

            // Scans only the last 2048 bytes of the script log, so the first line read may be a
            // fragment. Classes are tried longest first, so "FooBar" is matched before "Foo". Each
            // line reports one class.
            if (System.IO.File.Exists(textBoxPapyrusLog.Text))
                using (System.IO.StreamReader thisReader = new System.IO.StreamReader(textBoxPapyrusLog.Text))
                {

                    if (thisReader.BaseStream.Length > 2048)
                    {
                        thisReader.BaseStream.Seek(-2048,SeekOrigin.End);
                    }

                    string testValue = "";
                    while ((testValue = thisReader.ReadLine()) != null) {
                        foreach (string thisClass in newClassesToFind)
                        {
                            if (testValue.Contains(thisClass))
                            {
                                if (hasFoundClasses == false)
                                {
                                    hasFoundClasses = true;
                                    AppendAnalysisText(Environment.NewLine + papyrusWarningAnalysis.Text + Environment.NewLine);
                                }

                                AppendAnalysisText(testValue.Replace(thisClass, "|" + thisClass + "#" + "Class: " + thisClass + "|") + Environment.NewLine);
                                break;
                            }
                        }
                    }

                }


            AppendAnalysisText(Environment.NewLine); 

            // Runs last because it needs scriptPointers, which is filled while the tree is built.
            AnalysePointers();

        }


        /// <summary>
        /// Recursively adds one tree node per XML element, with text "Name: value; " for each
        /// attribute. After a Class attribute it adds "Resource: X; " when the class table has one.
        /// For example, &lt;e Class="Foo" RefID="12"/&gt; gives "Class: Foo; Resource: Bar; RefID:
        /// 12; ".
        /// </summary>
        private void AddNodeToPapyrusView(XElement rootNode, TreeNode treeNode, int howDeep = 1000)
        {
            if (howDeep <= 0) {
                return;
            }
            foreach (XElement thisNode in rootNode.Elements())
            {
                this.nodeStringBuilder.Clear();

                foreach (XAttribute thisAttribute in thisNode.Attributes()) {
                    this.nodeStringBuilder.Append(thisAttribute.Name);
                    this.nodeStringBuilder.Append(": ");
                    this.nodeStringBuilder.Append(thisAttribute.Value);
                    this.nodeStringBuilder.Append("; ");

                    if ("Class" == thisAttribute.Name)
                    {
                        DataTable classesDataTable = (DataTable)classesView.DataSource;

                        var classesMatched
                           = from r in classesDataTable.AsEnumerable()
                             where r.Field<string>("Class").Contains(thisAttribute.Value)
                             select new { Resource = r.Field<string>("Resource")};
                        var firstMatch = classesMatched.FirstOrDefault();
                        if (firstMatch != null) {
                            var classResource = firstMatch.Resource;
                            // Resources of one character or less count as unknown and are left out
                            // of the node text.
                            if (classResource.Length > 1) {
                                this.nodeStringBuilder.Append("Resource: ");
                                this.nodeStringBuilder.Append(classResource);
                                this.nodeStringBuilder.Append("; ");
                            }
                        }
                    }

                }

                TreeNode tNode = null;

                // Invoke is synchronous, so tNode is assigned on the UI thread before the next
                // line reads it.
                papyrusStructureView.Invoke(new Action(() => { tNode = treeNode.Nodes.Add(this.nodeStringBuilder.ToString()); }));
                
                if(tNode.Text.Contains(" Pointer:")) {
                    scriptPointers.Add(tNode.Text);
                }

                AddNodeToPapyrusView(thisNode, tNode, (howDeep - 1));
            }
            // Empties each element once its children are added. This frees memory but consumes the
            // XDocument, so anything that reads the XML must run before this method.
            rootNode.RemoveAll();
        }

        /// <summary>
        /// Draws node text in a colour chosen by priority: selected nodes get the highlight
        /// colours, then RefID nodes are dark red, "Value:" nodes blue and "Pointer:" nodes green.
        /// All others are black.
        /// </summary>
        private void papyrusStructureView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Color nodeColor = Color.Black;
            if ((e.State & TreeNodeStates.Selected) != 0)
            {
                nodeColor = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else if (e.Node.Text.Contains("RefID")) {
                nodeColor = Color.DarkRed;
            }
            else if (e.Node.Text.Contains("Value:"))
            {
                nodeColor = Color.RoyalBlue;
            }
            else if (e.Node.Text.Contains("Pointer:"))
            {
                nodeColor = Color.Green;
            }


                TextRenderer.DrawText(
                    e.Graphics,
                    e.Node.Text,
                   e.Node.NodeFont,
                   e.Bounds,
                   nodeColor,
                   Color.Empty,
                   TextFormatFlags.VerticalCenter);
         
        }

        /// <summary>
        /// Depth-first search that records the class from the first segment of the first "Routine:"
        /// child and then returns. Each parent therefore contributes at most one routine, and its
        /// remaining children are not visited.
        /// </summary>
        private static void GrabClassesUsedInThreads(TreeNode subtree, List<string> foundClasses) {
            if (subtree == null) { return; }
            if (foundClasses == null) { return; }
            if (subtree.Nodes.Count == 0) { return; }

            foreach (TreeNode thisNode in subtree.Nodes) {

                
                if (thisNode.Text.Contains("Routine:")) {
                    foundClasses.Add(thisNode.Text.Split(new char[] { ';' })[0].Replace("Class: ", ""));
                    
                    return;
                }

                GrabClassesUsedInThreads(thisNode, foundClasses);

            }
        }

        /// <summary>
        /// Per-routine tally for one script instance. A record is created on the first thread seen
        /// with a count of 1 and increased for each later thread with the same id and routine.
        /// </summary>
        private class InstanceThreadingStatistics {

            public string scriptClass;
            public string routineName;
            public string scriptID;
            public string instructionExample;
            public int threadsCount;

            public InstanceThreadingStatistics(string inScriptClass, string inRoutineName, string inScriptID, string inInstructionExample) {
                scriptClass = inScriptClass;
                routineName = inRoutineName;
                scriptID = inScriptID;
                instructionExample = inInstructionExample;
                threadsCount = 1;
            }

        }

        /// <summary>
        /// Finds routine nodes in the tree and tallies them per script id and routine. The field
        /// layout depends on whether the third segment holds "Self:". For "Class: A; Routine: R;
        /// Self: 55; " the routine is segment 1 and the id segment 2. Otherwise each is one segment
        /// later.
        /// </summary>
        private void GrabThreadsCountPerInstance(TreeNode subtree, List<InstanceThreadingStatistics> foundStats) {
            if (subtree == null) { return; }
            if (foundStats == null) { return; }
            if (subtree.Nodes.Count == 0) { return; }

            foreach (TreeNode thisNode in subtree.Nodes)
            {
                if (thisNode.Text.Contains("Routine:"))
                {
                    var nodeText = thisNode.Text.Split(new char[] { ';' });
                    var routineName = "";
                    
                    if(nodeText[2].Contains("Self:")) {
                        routineName = nodeText[1].Replace("Routine: ", "");
                    }
                    else
                    {
                        routineName = nodeText[2].Replace("Routine: ", "");
                    }
                    var scriptID = "";
                    if (nodeText[2].Contains("Self:"))
                    {
                        scriptID = nodeText[2].Replace("Self: ", "");
                    }
                    else
                    {
                        scriptID = nodeText[3].Replace("Self: ", "");
                    }

                    // Matching uses substring containment on both id and routine, with the labels
                    // stripped and the leading spaces kept.
                    InstanceThreadingStatistics foundInstance = foundStats.Find(x => x.scriptID.Contains(scriptID) && x.routineName.Contains(routineName));

                    if (foundInstance != null)
                    {
                        foundInstance.threadsCount++;
                    }
                    else
                    {


                        //Find the node with InstructionPointer:
                        //and take the text of the instruction it points to
                        string instructionExample = "";
                        // Resetting the shared cursor makes SearchChildNodes return the first
                        // "instructionpointer:" descendant. That node's value then locates the
                        // instruction text used as the example.
                        oldFound = null;
                        TreeNode bytecodePointer = SearchChildNodes("InstructionPointer:".ToLower(), thisNode, ref oldFound);
                        if (bytecodePointer != null) {
                            TreeNode instructionTree = SearchInstructionNode(bytecodePointer);
                            if (instructionTree != null) {
                                instructionExample = instructionTree.Text;
                            }
                            
                        }
                        var thisClassNode = thisNode.Text.Split(new char[] { ';' })[0].Replace("Class: ", "");
                        foundStats.Add(new InstanceThreadingStatistics(thisClassNode, routineName, scriptID,instructionExample));
                    }

                    

                    
                    // As in GrabClassesUsedInThreads, the first routine child ends the scan of
                    // this parent.
                    return;
                }

                GrabThreadsCountPerInstance(thisNode, foundStats);

            }
        }

        /// <summary>
        /// Turns the pointer value into a search key: " InstructionPointer: 7" becomes "I 7:", then
        /// "I7:", then "i7:" after lower-casing. It then looks for that key among the pointer
        /// node's descendants.
        /// </summary>
        private TreeNode SearchInstructionNode(TreeNode bytecodeNode) {
            if (bytecodeNode == null)
            {
                return null;
            }

            var bytecodeValues = bytecodeNode.Text.Split(new char[] { ';' });

            foreach (var thisValue in bytecodeValues) {

                if (thisValue.Contains("InstructionPointer:")) {
                    // This resets the same cursor the filter search uses, so running analysis
                    // restarts any find-next sequence.
                    oldFound = null;

                    var pointerValue = ("I" + thisValue.Replace("InstructionPointer:", "") + ":").Replace(" ", "");

                    return SearchChildNodes(pointerValue.ToLower(), bytecodeNode, ref oldFound);
                }

            }
            
            return null;
        }

        /// <summary>
        /// Find-next cursor: the node returned by the last search. Null means the next search
        /// starts at the top.
        /// </summary>
        private TreeNode oldFound;
        /// <summary>
        /// Pre-order depth-first search for a node whose lower-cased text contains stringToSearch,
        /// so callers pass lower-case keys. With a cursor set, matches are skipped until the cursor
        /// node is passed. For matches A, B, C with cursor B, A is skipped, B clears the cursor,
        /// and C is returned.
        /// </summary>
        private static TreeNode SearchChildNodes(String stringToSearch, TreeNode subtree, ref TreeNode oldFound)
        {
            if (subtree == null) { return null; }
            if (subtree.Nodes.Count == 0) { return null; }

            foreach (TreeNode thisNode in subtree.Nodes)
            {
                if (thisNode.Text.ToLower().Contains(stringToSearch) == true)
                {
                    if (oldFound == null) {
                        return thisNode;
                    } 
                    if (oldFound == thisNode) {
                        oldFound = null;
                    }
                }

                TreeNode foundNode = SearchChildNodes(stringToSearch, thisNode, ref oldFound);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }
            
            return null;
        }


        private string currentSearchString = "";
        private void filterButton_Click(object sender, EventArgs e)
        {
            if (papyrusStructureView.Nodes.Count == 0)
            { 
                return;
            }


            SearchScriptData(filterBox.Text);
            
        }

        /// <summary>
        /// A new search string resets the cursor. A hit becomes the cursor and is selected. A miss
        /// clears it, so repeated searches cycle A, B, C, nothing, then A again.
        /// </summary>
        private void SearchScriptData(string searchExpression) {


            if (this.currentSearchString != searchExpression) {
                this.oldFound = null;
            }
            this.currentSearchString = searchExpression;

            TreeNode found = SearchChildNodes(searchExpression.ToLower(), papyrusStructureView.Nodes[0], ref oldFound);
            if (found != null)
            {
                oldFound = found;
                papyrusStructureView.SelectedNode = found;
                papyrusStructureView.Focus();
            }
            else
            {
                oldFound = null;
            }
        }

        /// <summary>
        /// Filter text, one clause per line. Right-clicking nodes appends to it, child forms
        /// receive it, and it is saved before each tool run.
        /// </summary>
        string scriptsFilter = "";

        private void transferDataButton_Click(object sender, EventArgs e)
        {
            
            new FormTransferData(scriptsFilter, this).Show();
        }

        private void totalsGrid_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Column captions match series names. Clicking a value column shows only that series and
        /// rescales the axes, and clicking the Created column shows all series again. Row headers
        /// report index -1 and do nothing.
        /// </summary>
        private void totalsGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {

            if (e.ColumnIndex >= 1 && e.ColumnIndex <  totalsGrid.ColumnCount)
            {

                try
                {
                    DataGridViewColumn curColumn = totalsGrid.Columns[e.ColumnIndex];
                    if (curColumn != null)
                    {
                        SelectSeries(curColumn.HeaderText);
                        historyChart.ResetAutoValues();
                    }

                }
                catch (Exception)
                {

                }
            }
            else if (e.ColumnIndex == 0)
            {
                foreach (Series thisTrend in historyChart.Series)
                {
                    thisTrend.Enabled = true;
                }
            }

        }

        /// <summary>
        /// Takes the first segment holding "Pointer:" or "Self:" and strips the label and spaces,
        /// so " Pointer: 4A2" becomes "4a2". It then steps through matches until one contains
        /// "ScriptID", using a local cursor that leaves the filter search alone.
        /// </summary>
        private void papyrusStructureView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            var pointerValue = "";
            var pointerText = "Pointer:";
            var selfValue = "Self:";
            TreeNode oldFound = null;

            foreach(var thisValue in e.Node.Text.Split(new char[] { ';' })) {
                if (thisValue.Contains(pointerText) || thisValue.Contains(selfValue)) {
                    pointerValue = thisValue.Replace(pointerText, "").ToLower();
                    pointerValue = pointerValue.Replace(selfValue.ToLower(), "");
                    pointerValue = pointerValue.Replace(" ", "");
                    break;
                }
            }

            // Empty or zero values have no target to look up.
            if ("" == pointerValue || "0" == pointerValue) { return; }
            
            TreeNode foundValue = SearchChildNodes(pointerValue.ToLower(), papyrusStructureView.Nodes[0], ref oldFound);
            while (foundValue != null && !foundValue.Text.Contains("ScriptID")) {
                foundValue = SearchChildNodes(pointerValue.ToLower(), papyrusStructureView.Nodes[0], ref oldFound);
                oldFound = foundValue;
            }
            if (foundValue != null) {
                papyrusStructureView.SelectedNode = foundValue;
                papyrusStructureView.Focus();
            }
        }

        /// <summary>
        /// Only right-clicks add filter clauses. The parent's text is passed so that variable nodes
        /// can be tied to their script instance.
        /// </summary>
        private void papyrusStructureView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {

            if (e.Button != MouseButtons.Right)
            {
                return; //Ignore left button
            }

            if (e.Node.Parent == null)
            {
                AppendFilter(e.Node.Text);
            }
            else
            {
                AppendFilter(e.Node.Text, e.Node.Parent.Text);
            }
        }

        /// <summary>
        /// Appends one clause by node kind. A class node such as "Class: Foo" gives "Foo (
        /// [script_name] )". An instance node is wrapped in parentheses. A variable under an
        /// instance gives "( ::x_var ( [variable_name] ), [and], &lt;instance&gt; )", where the
        /// "::" is added only for names containing "_var".
        /// </summary>
        private void AppendFilter(string nodeText, string parentText = "") {

            var nodeParts = nodeText.Split(new char[] { ';' });

            if (nodeParts.Length == 0) { return; }

            var classText = "Class:";
            var scriptIDText = "ScriptID:";

            if (nodeParts[0].Contains(classText))
            {
                scriptsFilter += nodeParts[0].Replace(classText, "") + " ( [script_name] )" + Environment.NewLine;
            }
            else if (nodeParts[0].Contains(scriptIDText))
            {
                scriptsFilter += "( " + GetScriptInstanceFilter(nodeText) + " )" + Environment.NewLine;
            }
            else if (parentText.Contains(scriptIDText))
            {
                var parentParts = parentText.Split(new char[] { ';' });
                if (parentParts.Length > 0)
                {
                    var variableName = nodeParts[0].Split(new char[] { ':' })[0];
                    var variablePrefix = variableName.Contains("_var") ? "::" : "";
                    scriptsFilter += "(  " + variablePrefix + variableName + " ( [variable_name] ), [and], " + GetScriptInstanceFilter(parentText) + " )" + Environment.NewLine;
                }
            }

            outputBox.Invoke(new Action(() => { outputBox.Text = scriptsFilter; }));
            
        }

        /// <summary>
        /// Joins the class and RefID segments, in node order, into "Foo ( [script_name] ), [and],
        /// 34 ( [ref_id] )", with spacing left as found in the segments.
        /// </summary>
        static private string GetScriptInstanceFilter(string nodeText) {
            var scriptParameter = "";
            var classText = "Class:";
            var refIDText = "RefID:";
            var nodeParts = nodeText.Split(new char[] { ';' });

            foreach (var thisFilter in nodeParts)
            {
                if (thisFilter.Contains(classText))
                {
                    scriptParameter += thisFilter.Replace(classText, "") + " ( [script_name] ), [and], ";
                }
                else if (thisFilter.Contains(refIDText))
                {
                    scriptParameter += thisFilter.Replace(refIDText, "") + " ( [ref_id] )";
                }
            }
            return scriptParameter;
        }

        private void clearFilterButton_Click(object sender, EventArgs e)
        {
            scriptsFilter = "";
            outputBox.Invoke(new Action(() => { outputBox.Text = scriptsFilter; }));
        }

        private void showFilterButton_Click(object sender, EventArgs e)
        {
            outputBox.Invoke(new Action(() => { outputBox.Text = scriptsFilter; }));
        }

        /// <summary>
        /// Asks for confirmation, then runs -remove with a filter matching instances whose ref id
        /// is 0.
        /// </summary>
        private void removeUnattachedInstancesButton_Click(object sender, EventArgs e)
        {
            // Show a confirmation dialog if the user wants to remove the unattached instances
            ConfirmAndExecute(removeInstancesWarning.Text, "-remove", "0 ( [int] [ref_id] )", true);
        }

        /// <summary>
        /// Shows the dialog through Invoke so it can be called from any thread. The answer defaults
        /// to No. On Yes the command is queued, and it is dropped if another edit is still running.
        /// </summary>
        private void ConfirmAndExecute(string confirmation, string command, string filterExpression, bool hideWindow = true) {
            DialogResult confirm = DialogResult.No;
            this.Invoke(new Action(() => { confirm = MessageBox.Show(confirmation, confirmOperationWarning.Text, MessageBoxButtons.YesNo); }));
            if (DialogResult.Yes == confirm)
            {
                UpdatePathExecutePDTCommand(command, "", filterExpression, hideWindow);
            }
        }

        private void zeroSectionButton_Click(object sender, EventArgs e)
        {
            // Runs -zero without a filter. Passing false shows the tool's console window and
            // leaves its output unredirected.
            ConfirmAndExecute(zeroSectionWarning.Text, "-zero", "", false);
        }

        private void removeInstancesButton_Click(object sender, EventArgs e)
        {
            new FormRemoveInstances(scriptsFilter, this).Show();
        }

        private void zeroScriptVariablesButton_Click(object sender, EventArgs e)
        {
            new FormZeroScriptVariables(scriptsFilter, this).Show();
        }

        private void stopActiveThreadsButton_Click(object sender, EventArgs e)
        {
            new FormTerminateThreads(scriptsFilter, this).Show();
        }



        private void setVariableButton_Click(object sender, EventArgs e)
        {
            var pointerValue = "";

            if (papyrusStructureView.SelectedNode != null)
            {
                
                var variableText = "ScriptID:";

                // Passes the selected node's ScriptID value, label removed but spaces kept, to the
                // set-variable form. With no selection or no such segment, an empty value is
                // passed.
                foreach (var thisValue in papyrusStructureView.SelectedNode.Text.Split(new char[] { ';' }))
                {
                    if (thisValue.Contains(variableText))
                    {
                        pointerValue = thisValue.Replace(variableText, "");
                        break;
                    }
                }
            }

            new FormSetVariable(scriptsFilter, pointerValue, this).Show();

        }

        private void createInstanceButton_Click(object sender, EventArgs e)
        {
            var pointerValue = "";

            if (papyrusStructureView.SelectedNode != null)
            {

                var variableText = "RefID:";

                // Same pattern as setVariableButton_Click, but reads the RefID segment of the
                // selected node.
                foreach (var thisValue in papyrusStructureView.SelectedNode.Text.Split(new char[] { ';' }))
                {
                    if (thisValue.Contains(variableText))
                    {
                        pointerValue = thisValue.Replace(variableText, "");
                        break;
                    }
                }
            }
            new FormCreateInstance(scriptsFilter, pointerValue, this).Show();
        }

        private void compareScriptClassesButton_Click(object sender, EventArgs e)
        {
            new FormCompareDefinitions(this).Show();
        }

        private void pathElementsPanel_Paint(object sender, PaintEventArgs e)
        {
            
        }

        private void papyrusLogButton_Click(object sender, EventArgs e)
        {
            openPapyrusLogDialog.ShowDialog();
            textBoxPapyrusLog.Text = openPapyrusLogDialog.FileName;
        }

        private void textBoxPathToDataFolder_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so the path is added as soon as the typed text names an
            // existing folder.
            UpdateDataListFromTextField();
        }

        private void removeReferenceButton_Click(object sender, EventArgs e)
        {
            new FormRemoveScriptReferences(scriptsFilter, this).Show();
        }

        /// <summary>
        /// Link targets use the "text#target" form. A target with ":=" opens the variable setter
        /// with that name and value. Any other target switches to the script-data tab and searches
        /// for the part before the first '@'. Further '@' parts must all appear in the found node.
        /// </summary>
        private void analysisBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {

            oldFound = null;
            string[] parts = e.LinkText.Split(new char[] { '#' });
            if (parts.Length > 1)
            {

                if (parts[1].Contains(":="))
                {
                    var assignmentParts = parts[1].Replace(":=", "#").Split(new char[] { '#' });
                    if (assignmentParts.Length > 1)
                    {

                        var outExpression = assignmentParts[0].Contains("_var") ? "::" : "";

                        var scriptVariableSetter = new FormSetVariable(outExpression + assignmentParts[0] + " ( [variable_name] )", assignmentParts[1], this);
                        scriptVariableSetter.Show();

                       
                        return;
                    }
                    
                }
                else
                {
                    // For "RefID: 0@ScriptID:", the search is for "RefID: 0", and each found node
                    // must also contain "ScriptID:".
                    string[] searchParts = parts[1].Split(new char[] { '@' });

                    detaisTabs.SelectedIndex = 1;

                    TreeNode firstFoundNode = null;
                    SearchScriptData(searchParts[0]);

                    if (searchParts.Length <= 1)
                    {
                        return;
                    }

                    bool foundRequired = false;
                    // Advances the search until a node holds every extra part, or until the search
                    // comes back to the first node found. If the first search finds nothing,
                    // foundRequired stays true and the method returns.
                    while (!foundRequired && (firstFoundNode != oldFound || firstFoundNode == null))
                    {
                        foundRequired = true;
                        if (oldFound != null)
                        {
                            if (firstFoundNode == null)
                            {
                                firstFoundNode = oldFound;
                            }

                            for (int x = 1; x < searchParts.Length; x++)
                            {

                                if (!oldFound.Text.Contains(searchParts[x]))
                                {
                                    foundRequired = false;
                                }
                            }
                        }
                        if (foundRequired)
                        {
                            return;
                        }

                        SearchScriptData(searchParts[0]);
                    }
                } 
            }
        }

        private void removeFolderButton_Click(object sender, EventArgs e)
        {
            RemoveViewSelectedItem();
        }

        /// <summary>
        /// Removes only the first selected folder, and does nothing when nothing is selected.
        /// </summary>
        private void RemoveViewSelectedItem() {
            if (this.listView1.SelectedItems.Count > 0) { 
                listView1.Items.Remove(listView1.SelectedItems[0]);
            }
        }

        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            RemoveViewSelectedItem();
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows a contact address in a message box and puts the same address on the clipboard.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MessageBox.Show("Clipboard contains support@mail.example");
            Clipboard.SetDataObject("support@mail.example");
        }
    }
}
