/*
 * Gathers the input for one savegame command and passes it to the main form. Subclasses call the
 * protected constructor with the command switch and choose which of the filter box, value box and
 * browse button appear. The Run click refuses to go on while any visible box is blank, then calls
 * mainForm.UpdatePathExecutePDTCommand and closes the dialog.
 */
namespace PDTWrapper
{
    using System;
    using System.Windows.Forms;

    // The form every savegame operation shares: the scripts filter, one optional value and a run button
    public partial class FormPDTCommand : Form
    {
        private string toolCommand;
        private MainForm mainForm;

        public FormPDTCommand()
        {
            InitializeComponent();
        }

        protected FormPDTCommand(string title, string command, string scriptsFilter, MainForm main, string valueCaption = "", string value = "", bool browseSavegame = false, bool useFilter = true) : this()
        {
            this.Text = title;
            this.toolCommand = command;
            this.mainForm = main;
            this.filterBox.Text = scriptsFilter;
            this.filterLabel.Visible = this.filterBox.Visible = useFilter;
            this.valueLabel.Text = valueCaption;
            this.valueBox.Text = value;
            // An empty caption hides the value row, which then neither blocks Run nor gets sent.
            this.valueLabel.Visible = this.valueBox.Visible = valueCaption.Length > 0;
            this.browseButton.Visible = browseSavegame;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            if (openSavegameDialog.ShowDialog() == DialogResult.OK)
            {
                valueBox.Text = openSavegameDialog.FileName;
            }
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            if ((filterBox.Visible && filterBox.Text.Trim().Length == 0) || (valueBox.Visible && valueBox.Text.Trim().Length == 0))
            {
                MessageBox.Show("Fill in every field before running the operation.");
                return;
            }

            // Hidden boxes go out as empty strings; the value is trimmed, but the filter keeps its
            // whitespace.
            mainForm.UpdatePathExecutePDTCommand(toolCommand, valueBox.Visible ? valueBox.Text.Trim() : "", filterBox.Visible ? filterBox.Text : "");
            Close();
        }
    }
}
