// Stand-in for Rhino's RhinoCommon (Rhino 8, a CAD system): plug-ins and their panels. Rhino itself loads
// plug-ins and raises Idle; here the public Load, Shutdown and RaiseIdle let a program play that part.
using System;
using System.Collections.Generic;

namespace Rhino.PlugIns
{
    public enum PlugInLoadTime
    {
        Disabled = 0,
        AtStartup = 1,
        WhenNeeded = 2
    }

    public enum LoadReturnCode
    {
        Success = 1,
        ErrorShowDialog = 0,
        ErrorNoDialog = -1
    }

    public abstract class PlugIn
    {
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;

        /// <summary>The host's side: loads the plug-in, as Rhino does.</summary>
        public LoadReturnCode Load(ref string errorMessage) => OnLoad(ref errorMessage);

        /// <summary>The host's side: shuts the plug-in down, as Rhino does when it closes.</summary>
        public void Shutdown() => OnShutdown();

        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;

        protected virtual void OnShutdown()
        {
        }
    }
}

namespace Rhino.UI
{
    using Rhino.PlugIns;

    /// <summary>The panels plug-ins register; opening one creates the registered class whose Guid it is.</summary>
    public static class Panels
    {
        private static readonly Dictionary<Guid, Type> registeredPanels = new Dictionary<Guid, Type>();
        private static readonly Dictionary<Guid, object> openPanels = new Dictionary<Guid, object>();

        /// <summary>Registers a panel; its icon (a System.Drawing.Icon in Rhino) is not shown here.</summary>
        public static void RegisterPanel(PlugIn plugIn, Type panelType, string caption, object icon)
        {
            registeredPanels[panelType.GUID] = panelType;
        }

        public static void OpenPanel(Guid panelId)
        {
            if (!openPanels.ContainsKey(panelId))
            {
                openPanels[panelId] = Activator.CreateInstance(registeredPanels[panelId]);
            }
        }

        public static void ClosePanel(Guid panelId)
        {
            openPanels.Remove(panelId);
        }

        /// <summary>The open panel of that Guid; null when it is not open.</summary>
        public static object GetPanel(Guid panelId)
        {
            return openPanels.TryGetValue(panelId, out var panel) ? panel : null;
        }
    }
}
