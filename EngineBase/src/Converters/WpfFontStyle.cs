/*
 * Plain holder for a WPF font description: family, size and colour, with style, weight and text
 * decorations kept as separate values.
 */
using System.Windows;
using System.Windows.Media;

namespace EngineBase.Converters
{
    public class WpfFontStyle
    {
        public FontFamily Family { get; set; }
        public double Size { get; set; }
        public Color FontColor { get; set; }

        public FontStyle Style { get; set; }
        public FontWeight Weight { get; set; }
        public TextDecorationCollection TDC { get; set; }
    }
}
