/*
 * Configures the shared form to send -transfer to the main form with the filter and a browsable
 * source savegame.
 */
namespace PDTWrapper
{
    public class FormTransferData : FormPDTCommand
    {
        public FormTransferData(string scriptsFilter, MainForm main)
            : base("Transfer data", "-transfer", scriptsFilter, main, "Source savegame:", "", true)
        {
        }
    }
}
