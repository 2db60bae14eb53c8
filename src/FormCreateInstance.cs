/*
 * Configures the shared form to send -createinstance to the main form with the filter and a
 * prefilled RefID.
 */
namespace PDTWrapper
{
    public class FormCreateInstance : FormPDTCommand
    {
        public FormCreateInstance(string scriptsFilter, string refID, MainForm main)
            : base("Create instance", "-createinstance", scriptsFilter, main, "RefID:", refID)
        {
        }
    }
}
