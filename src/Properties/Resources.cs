using System.Drawing;

namespace SoutezVProgramovani.Properties
{
    /// <summary>
    /// The game's pictures, read from the PNG files embedded beside this class. The art is
    /// missing, so each file is a blank one-colour placeholder.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap bomb32 { get { return new Bitmap(typeof(Resources), "bomb32.png"); } }
        internal static Bitmap cake32 { get { return new Bitmap(typeof(Resources), "cake32.png"); } }
        internal static Bitmap blackwall32 { get { return new Bitmap(typeof(Resources), "blackwall32.png"); } }
        internal static Bitmap finish32 { get { return new Bitmap(typeof(Resources), "finish32.png"); } }
    }
}
