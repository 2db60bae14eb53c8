/*
 * Lets the user pick a language and stores the matching MainForm backup folder name in
 * backupFolderName. Either button closes the dialog, and closing it any other way leaves the
 * English default.
 */
namespace PDTWrapper
{
    using System;
    using System.Windows.Forms;

    public partial class LanguageBox : Form
    {
        public string backupFolderName = MainForm.BackupFolderNameEN;

        public LanguageBox()
        {
            InitializeComponent();
        }

        private void englishButton_Click(object sender, EventArgs e)
        {
            backupFolderName = MainForm.BackupFolderNameEN;
            Close();
        }

        private void russianButton_Click(object sender, EventArgs e)
        {
            backupFolderName = MainForm.BackupFolderNameRU;
            Close();
        }
    }
}
