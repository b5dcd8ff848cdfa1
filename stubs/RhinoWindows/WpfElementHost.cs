// Stand-in for Rhino's RhinoWindows (Rhino 8, a CAD system): the host of a WPF element in a Rhino panel.
// Rhino puts the element in its panel; here the host only keeps it for whoever shows the panel.
using System.Windows;

namespace RhinoWindows.Controls
{
    public class WpfElementHost
    {
        public WpfElementHost(FrameworkElement wpfElement, object owner)
        {
            Child = wpfElement;
        }

        /// <summary>The WPF element the panel shows.</summary>
        public FrameworkElement Child { get; }
    }
}
