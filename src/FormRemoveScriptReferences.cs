/*
 * Configures the shared form to send -removereferences to the main form; only the scripts filter
 * is asked for.
 */
namespace PDTWrapper
{
    public class FormRemoveScriptReferences : FormPDTCommand
    {
        public FormRemoveScriptReferences(string scriptsFilter, MainForm main)
            : base("Remove script references", "-removereferences", scriptsFilter, main)
        {
        }
    }
}
