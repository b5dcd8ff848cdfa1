using System.Globalization;

namespace ZenneTo.Helpers
{
    /// <summary>
    /// The culture the panel shows numbers in.
    /// </summary>
    public static class AppCulture
    {
        public static CultureInfo Culture { get; } = CultureInfo.InvariantCulture;
    }
}
