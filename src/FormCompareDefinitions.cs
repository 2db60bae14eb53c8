/*
 * Configures the shared form to send -compare to the main form with a second savegame and no
 * filter.
 */
namespace PDTWrapper
{
    public class FormCompareDefinitions : FormPDTCommand
    {
        public FormCompareDefinitions(MainForm main)
            : base("Compare script definitions", "-compare", "", main, "Other savegame:", "", true, false)
        {
        }
    }
}
