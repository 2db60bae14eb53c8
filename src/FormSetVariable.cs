/*
 * Configures the shared form to send -setvariable to the main form with the filter and a prefilled
 * Value field.
 */
namespace PDTWrapper
{
    public class FormSetVariable : FormPDTCommand
    {
        public FormSetVariable(string scriptsFilter, string value, MainForm main)
            : base("Set variable", "-setvariable", scriptsFilter, main, "Value:", value)
        {
        }
    }
}
