/*
 * Configures the shared form to send -zerovariables to the main form using only the scripts
 * filter.
 */
namespace PDTWrapper
{
    public class FormZeroScriptVariables : FormPDTCommand
    {
        public FormZeroScriptVariables(string scriptsFilter, MainForm main)
            : base("Zero script variables", "-zerovariables", scriptsFilter, main)
        {
        }
    }
}
