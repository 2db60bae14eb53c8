namespace PDTWrapper
{
    partial class LanguageBox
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
            this.chooseLanguageLabel = new System.Windows.Forms.Label();
            this.englishButton = new System.Windows.Forms.Button();
            this.russianButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chooseLanguageLabel
            // 
            this.chooseLanguageLabel.AutoSize = true;
            this.chooseLanguageLabel.Location = new System.Drawing.Point(12, 15);
            this.chooseLanguageLabel.Name = "chooseLanguageLabel";
            this.chooseLanguageLabel.Text = "Choose the language / Выберите язык";
            // 
            // englishButton
            // 
            this.englishButton.Location = new System.Drawing.Point(12, 45);
            this.englishButton.Name = "englishButton";
            this.englishButton.Size = new System.Drawing.Size(120, 28);
            this.englishButton.Text = "English";
            this.englishButton.UseVisualStyleBackColor = true;
            this.englishButton.Click += new System.EventHandler(this.englishButton_Click);
            // 
            // russianButton
            // 
            this.russianButton.Location = new System.Drawing.Point(150, 45);
            this.russianButton.Name = "russianButton";
            this.russianButton.Size = new System.Drawing.Size(120, 28);
            this.russianButton.Text = "Русский";
            this.russianButton.UseVisualStyleBackColor = true;
            this.russianButton.Click += new System.EventHandler(this.russianButton_Click);
            // 
            // LanguageBox
            // 
            this.ClientSize = new System.Drawing.Size(284, 90);
            this.Controls.Add(this.chooseLanguageLabel);
            this.Controls.Add(this.englishButton);
            this.Controls.Add(this.russianButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LanguageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PDTWrapper";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label chooseLanguageLabel;
        private System.Windows.Forms.Button englishButton;
        private System.Windows.Forms.Button russianButton;
    }
}
