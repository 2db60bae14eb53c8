namespace PDTWrapper
{
    partial class FormPDTCommand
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
            this.filterLabel = new System.Windows.Forms.Label();
            this.filterBox = new System.Windows.Forms.TextBox();
            this.valueLabel = new System.Windows.Forms.Label();
            this.valueBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.runButton = new System.Windows.Forms.Button();
            this.openSavegameDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // filterLabel
            // 
            this.filterLabel.AutoSize = true;
            this.filterLabel.Location = new System.Drawing.Point(12, 9);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Text = "Scripts filter:";
            // 
            // filterBox
            // 
            this.filterBox.Location = new System.Drawing.Point(12, 27);
            this.filterBox.Multiline = true;
            this.filterBox.Name = "filterBox";
            this.filterBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.filterBox.Size = new System.Drawing.Size(436, 120);
            // 
            // valueLabel
            // 
            this.valueLabel.AutoSize = true;
            this.valueLabel.Location = new System.Drawing.Point(12, 156);
            this.valueLabel.Name = "valueLabel";
            // 
            // valueBox
            // 
            this.valueBox.Location = new System.Drawing.Point(12, 174);
            this.valueBox.Name = "valueBox";
            this.valueBox.Size = new System.Drawing.Size(350, 20);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(368, 172);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(80, 24);
            this.browseButton.Text = "Browse...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // runButton
            // 
            this.runButton.Location = new System.Drawing.Point(348, 215);
            this.runButton.Name = "runButton";
            this.runButton.Size = new System.Drawing.Size(100, 28);
            this.runButton.Text = "Run";
            this.runButton.UseVisualStyleBackColor = true;
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // openSavegameDialog
            // 
            this.openSavegameDialog.Filter = "Savegame (*.ess)|*.ess|All files (*.*)|*.*";
            // 
            // FormPDTCommand
            // 
            this.ClientSize = new System.Drawing.Size(460, 255);
            this.Controls.Add(this.filterLabel);
            this.Controls.Add(this.filterBox);
            this.Controls.Add(this.valueLabel);
            this.Controls.Add(this.valueBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.runButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FormPDTCommand";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label filterLabel;
        private System.Windows.Forms.TextBox filterBox;
        private System.Windows.Forms.Label valueLabel;
        private System.Windows.Forms.TextBox valueBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.OpenFileDialog openSavegameDialog;
    }
}
