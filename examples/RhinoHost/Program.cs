using System;
using System.Windows;
using Prisatia;
using Rhino;
using Rhino.UI;
using RhinoWindows.Controls;

namespace RhinoHost
{
    /// <summary>
    /// Plays Rhino's part for the Prisatia plug-in: loads it, lets it open its panel on the first idle,
    /// shows the panel in a window and shuts the plug-in down when the window closes.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var application = new Application();
            var plugIn = new PrisatiaPlugin();
            var errorMessage = string.Empty;

            if (plugIn.Load(ref errorMessage) != Rhino.PlugIns.LoadReturnCode.Success)
            {
                Console.WriteLine("Prisatia did not load: " + errorMessage);
                return;
            }

            RhinoApp.RaiseIdle();

            var panel = (WpfElementHost)Panels.GetPanel(typeof(WpfPanelHost).GUID);
            var window = new Window { Title = "Prisatia", Width = 420, Height = 800, Content = panel.Child };
            window.Closed += (sender, e) => plugIn.Shutdown();

            application.Run(window);
        }
    }
}
