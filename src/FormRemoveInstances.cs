/*
 * Configures the shared form to send -remove to the main form with only the scripts filter.
 */
namespace PDTWrapper
{
    public class FormRemoveInstances : FormPDTCommand
    {
        public FormRemoveInstances(string scriptsFilter, MainForm main)
            : base("Remove instances", "-remove", scriptsFilter, main)
        {
        }
    }
}
