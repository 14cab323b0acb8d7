using System.Drawing;

namespace Nova.Properties
{
    /// <summary>
    /// The program's pictures, embedded in the assembly. The original art is missing: each is a
    /// blank placeholder image.
    /// </summary>
    internal class Resources
    {
        private static Bitmap Load(string Name)
        {
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("Nova.Properties." + Name + ".png"));
        }

        /// <summary>The message box's information icon.</summary>
        internal static Bitmap _30 { get { return Load("30"); } }

        /// <summary>The message box's warning icon.</summary>
        internal static Bitmap _45 { get { return Load("45"); } }

        /// <summary>The message box's error icon.</summary>
        internal static Bitmap _49 { get { return Load("49"); } }

        /// <summary>Shown in place of a bitmap whose format can't be shown.</summary>
        internal static Bitmap Not_Supported { get { return Load("Not_Supported"); } }

        /// <summary>Shown in place of a bitmap whose data is missing.</summary>
        internal static Bitmap Nulled_Buffer { get { return Load("Nulled_Buffer"); } }
    }
}
