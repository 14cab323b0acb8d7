using System.Drawing;

namespace Potential_UI.Properties
{
    /// <summary>
    /// The library's pictures, embedded in the assembly. The original art is missing: each is a
    /// blank placeholder image.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap Transparency
        {
            get { return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Potential_UI.Properties.Transparency.png")); }
        }
    }
}
