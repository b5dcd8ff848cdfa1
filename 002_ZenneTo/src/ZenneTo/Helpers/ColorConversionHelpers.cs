using System.Windows.Media;

namespace ZenneTo.Helpers
{
    /// <summary>
    /// Converts the colours of the settings and of Rhino's layers to WPF colours.
    /// </summary>
    public static class ColorConversionHelpers
    {
        public static Color ToMediaColor(this System.Drawing.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static SolidColorBrush DColorToSolidColorBrush(this System.Drawing.Color color)
        {
            return new SolidColorBrush(color.ToMediaColor());
        }
    }
}
