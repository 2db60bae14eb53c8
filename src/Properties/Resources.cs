namespace PDTWrapper.Properties
{
    using System.Drawing;

    // The buttons' art is missing: a blank placeholder image stands in for it
    internal class Resources
    {
        internal static Bitmap images
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
