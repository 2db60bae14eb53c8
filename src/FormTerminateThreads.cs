/*
 * Configures the shared form to send -terminate to the main form using only the scripts filter.
 */
namespace PDTWrapper
{
    public class FormTerminateThreads : FormPDTCommand
    {
        public FormTerminateThreads(string scriptsFilter, MainForm main)
            : base("Terminate threads", "-terminate", scriptsFilter, main)
        {
        }
    }
}
