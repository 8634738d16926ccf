/*
 * Plain holder for a System.Drawing font description: family, size, style flags and text colour.
 */
using System.Drawing;

namespace EngineBase.Converters
{
    public class Win32FontStyle
    {
        public FontFamily Family { get; set; }
        public float Size { get; set; }
        public FontStyle Style { get; set; }
        public Color FontColor { get; set; }
    }
}
