namespace PDTWrapper
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            this.papyrusStructureView = new System.Windows.Forms.TreeView();
            this.outputBox = new System.Windows.Forms.RichTextBox();
            this.textBoxPathToSavegame = new System.Windows.Forms.TextBox();
            this.textBoxPathToDataFolder = new System.Windows.Forms.TextBox();
            this.historyChart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.totalsGrid = new System.Windows.Forms.DataGridView();
            this.changeEssPathButton = new System.Windows.Forms.Button();
            this.changeDataFolder = new System.Windows.Forms.Button();
            this.loadSavegameButton = new System.Windows.Forms.Button();
            this.transferDataButton = new System.Windows.Forms.Button();
            this.stopActiveThreadsButton = new System.Windows.Forms.Button();
            this.openESSDialog = new System.Windows.Forms.OpenFileDialog();
            this.openFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.classesView = new System.Windows.Forms.DataGridView();
            this.pathElementsPanel = new System.Windows.Forms.Panel();
            this.removeFolderButton = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.papyrusLogButton = new System.Windows.Forms.Button();
            this.textBoxPapyrusLog = new System.Windows.Forms.TextBox();
            this.showClassesOnlyCheckbox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.filterBox = new System.Windows.Forms.TextBox();
            this.filterButton = new System.Windows.Forms.Button();
            this.setVariableButton = new System.Windows.Forms.Button();
            this.zeroSectionButton = new System.Windows.Forms.Button();
            this.removeInstancesButton = new System.Windows.Forms.Button();
            this.removeUnattachedInstancesButton = new System.Windows.Forms.Button();
            this.createInstanceButton = new System.Windows.Forms.Button();
            this.zeroScriptVariablesButton = new System.Windows.Forms.Button();
            this.compareScriptClassesButton = new System.Windows.Forms.Button();
            this.clearFilterButton = new System.Windows.Forms.Button();
            this.showFilterButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.doNotShowLog = new System.Windows.Forms.CheckBox();
            this.zeroSectionWarning = new System.Windows.Forms.Label();
            this.detaisTabs = new System.Windows.Forms.TabControl();
            this.analysisPage = new System.Windows.Forms.TabPage();
            this.warningWrongPointers = new System.Windows.Forms.Label();
            this.currentThreadsReferencesWarning = new System.Windows.Forms.Label();
            this.currentThreadsInstancesWarning = new System.Windows.Forms.Label();
            this.papyrusWarningAnalysis = new System.Windows.Forms.Label();
            this.threadsPerInstanceWarning = new System.Windows.Forms.Label();
            this.awaitingDataMessage = new System.Windows.Forms.Label();
            this.scriptDataPage = new System.Windows.Forms.TabPage();
            this.filterLabel = new System.Windows.Forms.Label();
            this.resourcesPage = new System.Windows.Forms.TabPage();
            this.historyPage = new System.Windows.Forms.TabPage();
            this.basicCleaningGroupBox = new System.Windows.Forms.GroupBox();
            this.instanceOperationsGroupBox = new System.Windows.Forms.GroupBox();
            this.removeReferenceButton = new System.Windows.Forms.Button();
            this.variablesGroupBox = new System.Windows.Forms.GroupBox();
            this.advancedDiagnosticsGroupBox = new System.Windows.Forms.GroupBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.removeInstancesWarning = new System.Windows.Forms.Label();
            this.confirmOperationWarning = new System.Windows.Forms.Label();
            this.unattachedInstancesWarning = new System.Windows.Forms.Label();
            this.analyseStartedWarning = new System.Windows.Forms.Label();
            this.analyseCompletedWarning = new System.Windows.Forms.Label();
            this.undefinedInstancesWarning = new System.Windows.Forms.Label();
            this.currentThreadsWarning = new System.Windows.Forms.Label();
            this.threadsGrowWarning = new System.Windows.Forms.Label();
            this.resourcesActiveWarning = new System.Windows.Forms.Label();
            this.openPapyrusLogDialog = new System.Windows.Forms.OpenFileDialog();
            this.label4 = new System.Windows.Forms.Label();
            this.analysisBox = new RichTextBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.historyChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.totalsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.classesView)).BeginInit();
            this.pathElementsPanel.SuspendLayout();
            this.detaisTabs.SuspendLayout();
            this.analysisPage.SuspendLayout();
            this.scriptDataPage.SuspendLayout();
            this.resourcesPage.SuspendLayout();
            this.historyPage.SuspendLayout();
            this.basicCleaningGroupBox.SuspendLayout();
            this.instanceOperationsGroupBox.SuspendLayout();
            this.variablesGroupBox.SuspendLayout();
            this.advancedDiagnosticsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // papyrusStructureView
            // 
            resources.ApplyResources(this.papyrusStructureView, "papyrusStructureView");
            this.papyrusStructureView.Name = "papyrusStructureView";
            this.papyrusStructureView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.papyrusStructureView_DrawNode);
            this.papyrusStructureView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.papyrusStructureView_AfterSelect);
            this.papyrusStructureView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.papyrusStructureView_NodeMouseClick);
            this.papyrusStructureView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.papyrusStructureView_NodeMouseDoubleClick);
            // 
            // outputBox
            // 
            resources.ApplyResources(this.outputBox, "outputBox");
            this.outputBox.Name = "outputBox";
            this.outputBox.ReadOnly = true;
            // 
            // textBoxPathToSavegame
            // 
            resources.ApplyResources(this.textBoxPathToSavegame, "textBoxPathToSavegame");
            this.textBoxPathToSavegame.Name = "textBoxPathToSavegame";
            // 
            // textBoxPathToDataFolder
            // 
            resources.ApplyResources(this.textBoxPathToDataFolder, "textBoxPathToDataFolder");
            this.textBoxPathToDataFolder.Name = "textBoxPathToDataFolder";
            this.textBoxPathToDataFolder.TextChanged += new System.EventHandler(this.textBoxPathToDataFolder_TextChanged);
            // 
            // historyChart
            // 
            chartArea1.Name = "ChartArea1";
            this.historyChart.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.historyChart.Legends.Add(legend1);
            resources.ApplyResources(this.historyChart, "historyChart");
            this.historyChart.Name = "historyChart";
            this.historyChart.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.Excel;
            // 
            // totalsGrid
            // 
            this.totalsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.totalsGrid, "totalsGrid");
            this.totalsGrid.Name = "totalsGrid";
            this.totalsGrid.ReadOnly = true;
            this.totalsGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.totalsGrid_CellClick);
            this.totalsGrid.Click += new System.EventHandler(this.totalsGrid_Click);
            // 
            // changeEssPathButton
            // 
            resources.ApplyResources(this.changeEssPathButton, "changeEssPathButton");
            this.changeEssPathButton.Name = "changeEssPathButton";
            this.changeEssPathButton.UseVisualStyleBackColor = true;
            this.changeEssPathButton.Click += new System.EventHandler(this.changeEssPathButton_Click);
            // 
            // changeDataFolder
            // 
            resources.ApplyResources(this.changeDataFolder, "changeDataFolder");
            this.changeDataFolder.Name = "changeDataFolder";
            this.changeDataFolder.UseVisualStyleBackColor = true;
            this.changeDataFolder.Click += new System.EventHandler(this.changeDataFolder_Click);
            // 
            // loadSavegameButton
            // 
            resources.ApplyResources(this.loadSavegameButton, "loadSavegameButton");
            this.loadSavegameButton.Name = "loadSavegameButton";
            this.loadSavegameButton.UseVisualStyleBackColor = true;
            this.loadSavegameButton.Click += new System.EventHandler(this.loadSavegameButton_Click);
            // 
            // transferDataButton
            // 
            resources.ApplyResources(this.transferDataButton, "transferDataButton");
            this.transferDataButton.Name = "transferDataButton";
            this.transferDataButton.UseVisualStyleBackColor = true;
            this.transferDataButton.Click += new System.EventHandler(this.transferDataButton_Click);
            // 
            // stopActiveThreadsButton
            // 
            this.stopActiveThreadsButton.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            resources.ApplyResources(this.stopActiveThreadsButton, "stopActiveThreadsButton");
            this.stopActiveThreadsButton.Name = "stopActiveThreadsButton";
            this.stopActiveThreadsButton.UseVisualStyleBackColor = false;
            this.stopActiveThreadsButton.Click += new System.EventHandler(this.stopActiveThreadsButton_Click);
            // 
            // openESSDialog
            // 
            resources.ApplyResources(this.openESSDialog, "openESSDialog");
            // 
            // classesView
            // 
            this.classesView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.classesView, "classesView");
            this.classesView.Name = "classesView";
            this.classesView.ReadOnly = true;
            // 
            // pathElementsPanel
            // 
            resources.ApplyResources(this.pathElementsPanel, "pathElementsPanel");
            this.pathElementsPanel.Controls.Add(this.removeFolderButton);
            this.pathElementsPanel.Controls.Add(this.listView1);
            this.pathElementsPanel.Controls.Add(this.papyrusLogButton);
            this.pathElementsPanel.Controls.Add(this.textBoxPapyrusLog);
            this.pathElementsPanel.Controls.Add(this.showClassesOnlyCheckbox);
            this.pathElementsPanel.Controls.Add(this.changeDataFolder);
            this.pathElementsPanel.Controls.Add(this.changeEssPathButton);
            this.pathElementsPanel.Controls.Add(this.loadSavegameButton);
            this.pathElementsPanel.Controls.Add(this.textBoxPathToDataFolder);
            this.pathElementsPanel.Controls.Add(this.textBoxPathToSavegame);
            this.pathElementsPanel.Name = "pathElementsPanel";
            this.pathElementsPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.pathElementsPanel_Paint);
            // 
            // removeFolderButton
            // 
            this.removeFolderButton.BackgroundImage = global::PDTWrapper.Properties.Resources.images;
            resources.ApplyResources(this.removeFolderButton, "removeFolderButton");
            this.removeFolderButton.Name = "removeFolderButton";
            this.removeFolderButton.UseVisualStyleBackColor = true;
            this.removeFolderButton.Click += new System.EventHandler(this.removeFolderButton_Click);
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.listView1, "listView1");
            this.listView1.Name = "listView1";
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // papyrusLogButton
            // 
            this.papyrusLogButton.BackgroundImage = global::PDTWrapper.Properties.Resources.images;
            resources.ApplyResources(this.papyrusLogButton, "papyrusLogButton");
            this.papyrusLogButton.Name = "papyrusLogButton";
            this.papyrusLogButton.UseVisualStyleBackColor = true;
            this.papyrusLogButton.Click += new System.EventHandler(this.papyrusLogButton_Click);
            // 
            // textBoxPapyrusLog
            // 
            resources.ApplyResources(this.textBoxPapyrusLog, "textBoxPapyrusLog");
            this.textBoxPapyrusLog.Name = "textBoxPapyrusLog";
            // 
            // showClassesOnlyCheckbox
            // 
            resources.ApplyResources(this.showClassesOnlyCheckbox, "showClassesOnlyCheckbox");
            this.showClassesOnlyCheckbox.BackColor = System.Drawing.Color.Transparent;
            this.showClassesOnlyCheckbox.Name = "showClassesOnlyCheckbox";
            this.showClassesOnlyCheckbox.UseVisualStyleBackColor = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Name = "label3";
            // 
            // filterBox
            // 
            resources.ApplyResources(this.filterBox, "filterBox");
            this.filterBox.Name = "filterBox";
            // 
            // filterButton
            // 
            resources.ApplyResources(this.filterButton, "filterButton");
            this.filterButton.Name = "filterButton";
            this.filterButton.UseVisualStyleBackColor = true;
            this.filterButton.Click += new System.EventHandler(this.filterButton_Click);
            // 
            // setVariableButton
            // 
            resources.ApplyResources(this.setVariableButton, "setVariableButton");
            this.setVariableButton.Name = "setVariableButton";
            this.setVariableButton.UseVisualStyleBackColor = true;
            this.setVariableButton.Click += new System.EventHandler(this.setVariableButton_Click);
            // 
            // zeroSectionButton
            // 
            this.zeroSectionButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            resources.ApplyResources(this.zeroSectionButton, "zeroSectionButton");
            this.zeroSectionButton.Name = "zeroSectionButton";
            this.zeroSectionButton.UseVisualStyleBackColor = false;
            this.zeroSectionButton.Click += new System.EventHandler(this.zeroSectionButton_Click);
            // 
            // removeInstancesButton
            // 
            resources.ApplyResources(this.removeInstancesButton, "removeInstancesButton");
            this.removeInstancesButton.Name = "removeInstancesButton";
            this.removeInstancesButton.UseVisualStyleBackColor = true;
            this.removeInstancesButton.Click += new System.EventHandler(this.removeInstancesButton_Click);
            // 
            // removeUnattachedInstancesButton
            // 
            this.removeUnattachedInstancesButton.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            resources.ApplyResources(this.removeUnattachedInstancesButton, "removeUnattachedInstancesButton");
            this.removeUnattachedInstancesButton.Name = "removeUnattachedInstancesButton";
            this.removeUnattachedInstancesButton.UseVisualStyleBackColor = false;
            this.removeUnattachedInstancesButton.Click += new System.EventHandler(this.removeUnattachedInstancesButton_Click);
            // 
            // createInstanceButton
            // 
            resources.ApplyResources(this.createInstanceButton, "createInstanceButton");
            this.createInstanceButton.Name = "createInstanceButton";
            this.createInstanceButton.UseVisualStyleBackColor = true;
            this.createInstanceButton.Click += new System.EventHandler(this.createInstanceButton_Click);
            // 
            // zeroScriptVariablesButton
            // 
            resources.ApplyResources(this.zeroScriptVariablesButton, "zeroScriptVariablesButton");
            this.zeroScriptVariablesButton.Name = "zeroScriptVariablesButton";
            this.zeroScriptVariablesButton.UseVisualStyleBackColor = true;
            this.zeroScriptVariablesButton.Click += new System.EventHandler(this.zeroScriptVariablesButton_Click);
            // 
            // compareScriptClassesButton
            // 
            resources.ApplyResources(this.compareScriptClassesButton, "compareScriptClassesButton");
            this.compareScriptClassesButton.Name = "compareScriptClassesButton";
            this.compareScriptClassesButton.UseVisualStyleBackColor = true;
            this.compareScriptClassesButton.Click += new System.EventHandler(this.compareScriptClassesButton_Click);
            // 
            // clearFilterButton
            // 
            resources.ApplyResources(this.clearFilterButton, "clearFilterButton");
            this.clearFilterButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.clearFilterButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.clearFilterButton.Name = "clearFilterButton";
            this.clearFilterButton.UseVisualStyleBackColor = false;
            this.clearFilterButton.Click += new System.EventHandler(this.clearFilterButton_Click);
            // 
            // showFilterButton
            // 
            resources.ApplyResources(this.showFilterButton, "showFilterButton");
            this.showFilterButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.showFilterButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.showFilterButton.Name = "showFilterButton";
            this.showFilterButton.UseVisualStyleBackColor = false;
            this.showFilterButton.Click += new System.EventHandler(this.showFilterButton_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.BlueViolet;
            this.label2.Name = "label2";
            // 
            // doNotShowLog
            // 
            resources.ApplyResources(this.doNotShowLog, "doNotShowLog");
            this.doNotShowLog.BackColor = System.Drawing.Color.Transparent;
            this.doNotShowLog.Name = "doNotShowLog";
            this.doNotShowLog.UseVisualStyleBackColor = false;
            // 
            // zeroSectionWarning
            // 
            resources.ApplyResources(this.zeroSectionWarning, "zeroSectionWarning");
            this.zeroSectionWarning.Name = "zeroSectionWarning";
            // 
            // detaisTabs
            // 
            resources.ApplyResources(this.detaisTabs, "detaisTabs");
            this.detaisTabs.Controls.Add(this.analysisPage);
            this.detaisTabs.Controls.Add(this.scriptDataPage);
            this.detaisTabs.Controls.Add(this.resourcesPage);
            this.detaisTabs.Controls.Add(this.historyPage);
            this.detaisTabs.Name = "detaisTabs";
            this.detaisTabs.SelectedIndex = 0;
            // 
            // analysisPage
            // 
            resources.ApplyResources(this.analysisPage, "analysisPage");
            this.analysisPage.Controls.Add(this.warningWrongPointers);
            this.analysisPage.Controls.Add(this.currentThreadsReferencesWarning);
            this.analysisPage.Controls.Add(this.currentThreadsInstancesWarning);
            this.analysisPage.Controls.Add(this.papyrusWarningAnalysis);
            this.analysisPage.Controls.Add(this.threadsPerInstanceWarning);
            this.analysisPage.Controls.Add(this.awaitingDataMessage);
            this.analysisPage.Controls.Add(this.analysisBox);
            this.analysisPage.Name = "analysisPage";
            this.analysisPage.UseVisualStyleBackColor = true;
            // 
            // warningWrongPointers
            // 
            resources.ApplyResources(this.warningWrongPointers, "warningWrongPointers");
            this.warningWrongPointers.Name = "warningWrongPointers";
            // 
            // currentThreadsReferencesWarning
            // 
            resources.ApplyResources(this.currentThreadsReferencesWarning, "currentThreadsReferencesWarning");
            this.currentThreadsReferencesWarning.Name = "currentThreadsReferencesWarning";
            // 
            // currentThreadsInstancesWarning
            // 
            resources.ApplyResources(this.currentThreadsInstancesWarning, "currentThreadsInstancesWarning");
            this.currentThreadsInstancesWarning.Name = "currentThreadsInstancesWarning";
            // 
            // papyrusWarningAnalysis
            // 
            resources.ApplyResources(this.papyrusWarningAnalysis, "papyrusWarningAnalysis");
            this.papyrusWarningAnalysis.Name = "papyrusWarningAnalysis";
            // 
            // threadsPerInstanceWarning
            // 
            resources.ApplyResources(this.threadsPerInstanceWarning, "threadsPerInstanceWarning");
            this.threadsPerInstanceWarning.Name = "threadsPerInstanceWarning";
            // 
            // awaitingDataMessage
            // 
            resources.ApplyResources(this.awaitingDataMessage, "awaitingDataMessage");
            this.awaitingDataMessage.Name = "awaitingDataMessage";
            // 
            // scriptDataPage
            // 
            resources.ApplyResources(this.scriptDataPage, "scriptDataPage");
            this.scriptDataPage.Controls.Add(this.papyrusStructureView);
            this.scriptDataPage.Controls.Add(this.filterBox);
            this.scriptDataPage.Controls.Add(this.filterLabel);
            this.scriptDataPage.Controls.Add(this.label1);
            this.scriptDataPage.Controls.Add(this.filterButton);
            this.scriptDataPage.Name = "scriptDataPage";
            this.scriptDataPage.UseVisualStyleBackColor = true;
            // 
            // filterLabel
            // 
            resources.ApplyResources(this.filterLabel, "filterLabel");
            this.filterLabel.BackColor = System.Drawing.Color.Transparent;
            this.filterLabel.Name = "filterLabel";
            // 
            // resourcesPage
            // 
            resources.ApplyResources(this.resourcesPage, "resourcesPage");
            this.resourcesPage.Controls.Add(this.classesView);
            this.resourcesPage.Name = "resourcesPage";
            this.resourcesPage.UseVisualStyleBackColor = true;
            // 
            // historyPage
            // 
            resources.ApplyResources(this.historyPage, "historyPage");
            this.historyPage.Controls.Add(this.totalsGrid);
            this.historyPage.Controls.Add(this.historyChart);
            this.historyPage.Name = "historyPage";
            this.historyPage.UseVisualStyleBackColor = true;
            // 
            // basicCleaningGroupBox
            // 
            resources.ApplyResources(this.basicCleaningGroupBox, "basicCleaningGroupBox");
            this.basicCleaningGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.basicCleaningGroupBox.Controls.Add(this.removeUnattachedInstancesButton);
            this.basicCleaningGroupBox.Controls.Add(this.stopActiveThreadsButton);
            this.basicCleaningGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.basicCleaningGroupBox.Name = "basicCleaningGroupBox";
            this.basicCleaningGroupBox.TabStop = false;
            // 
            // instanceOperationsGroupBox
            // 
            resources.ApplyResources(this.instanceOperationsGroupBox, "instanceOperationsGroupBox");
            this.instanceOperationsGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.instanceOperationsGroupBox.Controls.Add(this.removeReferenceButton);
            this.instanceOperationsGroupBox.Controls.Add(this.removeInstancesButton);
            this.instanceOperationsGroupBox.Controls.Add(this.createInstanceButton);
            this.instanceOperationsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.instanceOperationsGroupBox.Name = "instanceOperationsGroupBox";
            this.instanceOperationsGroupBox.TabStop = false;
            // 
            // removeReferenceButton
            // 
            this.removeReferenceButton.Image = global::PDTWrapper.Properties.Resources.images;
            resources.ApplyResources(this.removeReferenceButton, "removeReferenceButton");
            this.removeReferenceButton.Name = "removeReferenceButton";
            this.removeReferenceButton.UseVisualStyleBackColor = true;
            this.removeReferenceButton.Click += new System.EventHandler(this.removeReferenceButton_Click);
            // 
            // variablesGroupBox
            // 
            resources.ApplyResources(this.variablesGroupBox, "variablesGroupBox");
            this.variablesGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.variablesGroupBox.Controls.Add(this.transferDataButton);
            this.variablesGroupBox.Controls.Add(this.setVariableButton);
            this.variablesGroupBox.Controls.Add(this.zeroScriptVariablesButton);
            this.variablesGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.variablesGroupBox.Name = "variablesGroupBox";
            this.variablesGroupBox.TabStop = false;
            // 
            // advancedDiagnosticsGroupBox
            // 
            resources.ApplyResources(this.advancedDiagnosticsGroupBox, "advancedDiagnosticsGroupBox");
            this.advancedDiagnosticsGroupBox.BackColor = System.Drawing.Color.Transparent;
            this.advancedDiagnosticsGroupBox.Controls.Add(this.compareScriptClassesButton);
            this.advancedDiagnosticsGroupBox.Controls.Add(this.zeroSectionButton);
            this.advancedDiagnosticsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.advancedDiagnosticsGroupBox.Name = "advancedDiagnosticsGroupBox";
            this.advancedDiagnosticsGroupBox.TabStop = false;
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // removeInstancesWarning
            // 
            resources.ApplyResources(this.removeInstancesWarning, "removeInstancesWarning");
            this.removeInstancesWarning.Name = "removeInstancesWarning";
            // 
            // confirmOperationWarning
            // 
            resources.ApplyResources(this.confirmOperationWarning, "confirmOperationWarning");
            this.confirmOperationWarning.Name = "confirmOperationWarning";
            // 
            // unattachedInstancesWarning
            // 
            resources.ApplyResources(this.unattachedInstancesWarning, "unattachedInstancesWarning");
            this.unattachedInstancesWarning.Name = "unattachedInstancesWarning";
            // 
            // analyseStartedWarning
            // 
            resources.ApplyResources(this.analyseStartedWarning, "analyseStartedWarning");
            this.analyseStartedWarning.Name = "analyseStartedWarning";
            // 
            // analyseCompletedWarning
            // 
            resources.ApplyResources(this.analyseCompletedWarning, "analyseCompletedWarning");
            this.analyseCompletedWarning.Name = "analyseCompletedWarning";
            // 
            // undefinedInstancesWarning
            // 
            resources.ApplyResources(this.undefinedInstancesWarning, "undefinedInstancesWarning");
            this.undefinedInstancesWarning.Name = "undefinedInstancesWarning";
            // 
            // currentThreadsWarning
            // 
            resources.ApplyResources(this.currentThreadsWarning, "currentThreadsWarning");
            this.currentThreadsWarning.Name = "currentThreadsWarning";
            // 
            // threadsGrowWarning
            // 
            resources.ApplyResources(this.threadsGrowWarning, "threadsGrowWarning");
            this.threadsGrowWarning.Name = "threadsGrowWarning";
            // 
            // resourcesActiveWarning
            // 
            resources.ApplyResources(this.resourcesActiveWarning, "resourcesActiveWarning");
            this.resourcesActiveWarning.Name = "resourcesActiveWarning";
            // 
            // openPapyrusLogDialog
            // 
            resources.ApplyResources(this.openPapyrusLogDialog, "openPapyrusLogDialog");
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // analysisBox
            // 
            resources.ApplyResources(this.analysisBox, "analysisBox");
            this.analysisBox.ForeColor = System.Drawing.Color.Red;
            this.analysisBox.Name = "analysisBox";
            this.analysisBox.ReadOnly = true;
            this.analysisBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.analysisBox_LinkClicked);
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.resourcesActiveWarning);
            this.Controls.Add(this.threadsGrowWarning);
            this.Controls.Add(this.showFilterButton);
            this.Controls.Add(this.currentThreadsWarning);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.undefinedInstancesWarning);
            this.Controls.Add(this.analyseCompletedWarning);
            this.Controls.Add(this.analyseStartedWarning);
            this.Controls.Add(this.unattachedInstancesWarning);
            this.Controls.Add(this.confirmOperationWarning);
            this.Controls.Add(this.removeInstancesWarning);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.advancedDiagnosticsGroupBox);
            this.Controls.Add(this.variablesGroupBox);
            this.Controls.Add(this.instanceOperationsGroupBox);
            this.Controls.Add(this.basicCleaningGroupBox);
            this.Controls.Add(this.detaisTabs);
            this.Controls.Add(this.zeroSectionWarning);
            this.Controls.Add(this.doNotShowLog);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.clearFilterButton);
            this.Controls.Add(this.pathElementsPanel);
            this.Controls.Add(this.outputBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.historyChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.totalsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.classesView)).EndInit();
            this.pathElementsPanel.ResumeLayout(false);
            this.pathElementsPanel.PerformLayout();
            this.detaisTabs.ResumeLayout(false);
            this.analysisPage.ResumeLayout(false);
            this.analysisPage.PerformLayout();
            this.scriptDataPage.ResumeLayout(false);
            this.scriptDataPage.PerformLayout();
            this.resourcesPage.ResumeLayout(false);
            this.historyPage.ResumeLayout(false);
            this.basicCleaningGroupBox.ResumeLayout(false);
            this.instanceOperationsGroupBox.ResumeLayout(false);
            this.variablesGroupBox.ResumeLayout(false);
            this.advancedDiagnosticsGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.ResourceLoader.load_resources(this);

        }

        private System.Windows.Forms.TreeView papyrusStructureView;
        private System.Windows.Forms.RichTextBox outputBox;
        private System.Windows.Forms.TextBox textBoxPathToSavegame;
        private System.Windows.Forms.TextBox textBoxPathToDataFolder;
        private System.Windows.Forms.DataVisualization.Charting.Chart historyChart;
        private System.Windows.Forms.DataGridView totalsGrid;
        private System.Windows.Forms.Button changeEssPathButton;
        private System.Windows.Forms.Button changeDataFolder;
        private System.Windows.Forms.Button loadSavegameButton;
        private System.Windows.Forms.Button transferDataButton;
        private System.Windows.Forms.Button stopActiveThreadsButton;
        private System.Windows.Forms.OpenFileDialog openESSDialog;
        private System.Windows.Forms.FolderBrowserDialog openFolderDialog;
        private RichTextBoxEx analysisBox;
        private System.Windows.Forms.DataGridView classesView;
        private System.Windows.Forms.Panel pathElementsPanel;
        private System.Windows.Forms.TextBox filterBox;
        private System.Windows.Forms.Button filterButton;
        private System.Windows.Forms.Button setVariableButton;
        private System.Windows.Forms.Button zeroSectionButton;
        private System.Windows.Forms.Button removeInstancesButton;
        private System.Windows.Forms.Button removeUnattachedInstancesButton;
        private System.Windows.Forms.Button createInstanceButton;
        private System.Windows.Forms.Button zeroScriptVariablesButton;
        private System.Windows.Forms.Button compareScriptClassesButton;
        private System.Windows.Forms.Button clearFilterButton;
        private System.Windows.Forms.Button showFilterButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox doNotShowLog;
        private System.Windows.Forms.Label zeroSectionWarning;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabControl detaisTabs;
        private System.Windows.Forms.TabPage scriptDataPage;
        private System.Windows.Forms.TabPage resourcesPage;
        private System.Windows.Forms.TabPage historyPage;
        private System.Windows.Forms.TabPage analysisPage;
        private System.Windows.Forms.GroupBox basicCleaningGroupBox;
        private System.Windows.Forms.GroupBox instanceOperationsGroupBox;
        private System.Windows.Forms.GroupBox variablesGroupBox;
        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.GroupBox advancedDiagnosticsGroupBox;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label removeInstancesWarning;
        private System.Windows.Forms.Label confirmOperationWarning;
        private System.Windows.Forms.Label unattachedInstancesWarning;
        private System.Windows.Forms.Label analyseStartedWarning;
        private System.Windows.Forms.Label analyseCompletedWarning;
        private System.Windows.Forms.Label undefinedInstancesWarning;
        private System.Windows.Forms.Label currentThreadsWarning;
        private System.Windows.Forms.Label threadsGrowWarning;
        private System.Windows.Forms.Label resourcesActiveWarning;
        private System.Windows.Forms.Label awaitingDataMessage;
        private System.Windows.Forms.CheckBox showClassesOnlyCheckbox;
        private System.Windows.Forms.Label threadsPerInstanceWarning;
        private System.Windows.Forms.Button papyrusLogButton;
        private System.Windows.Forms.TextBox textBoxPapyrusLog;
        private System.Windows.Forms.OpenFileDialog openPapyrusLogDialog;
        private System.Windows.Forms.Label papyrusWarningAnalysis;
        private System.Windows.Forms.Button removeReferenceButton;
        private System.Windows.Forms.Label currentThreadsInstancesWarning;
        private System.Windows.Forms.Label currentThreadsReferencesWarning;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button removeFolderButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label warningWrongPointers;
    }
}
