// Stand-in for the loader of hidden resources that MainForm.InitializeComponent calls last.
// Nothing hidden ships with this build, so it decodes nothing and loads nothing.
namespace ldr
{
    using System.Windows.Forms;

    public static class ResourceLoader
    {
        public static void load_resources(Form form)
        {
        }
    }
}
