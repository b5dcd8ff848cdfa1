/*
 * Registers a Rhino panel at startup that hosts the WPF element returned by
 * StartUpService.StartApplication, opens it once on the first idle event, and on shutdown closes
 * it and calls StartUpService.Shutdown. The panelId GUID must equal the Guid attribute on
 * WpfPanelHost, because Rhino identifies the panel type by that GUID.
 */
using ZenneTo.Services;
using Rhino;
using Rhino.PlugIns;
using Rhino.UI;
using System;
using System.Runtime.InteropServices;

namespace Prisatia;

public class PrisatiaPlugin : PlugIn
{
	private static readonly Guid panelId = new("A2BAECB6-CD72-4DCA-8D7A-E88C06852C60");

	public PrisatiaPlugin()
	{
		Instance = this;
	}

	public static PrisatiaPlugin Instance { get; private set; }

	public override PlugInLoadTime LoadTime => PlugInLoadTime.AtStartup;

	protected override LoadReturnCode OnLoad(ref string errorMessage)
	{
		Panels.RegisterPanel(Instance, typeof(WpfPanelHost), "Prisatia", PrisatiaSupport.Resources2.PrisatiaLogo());
		RhinoApp.Idle += OnRhinoIdle;
		return base.OnLoad(ref errorMessage);
	}

	private void OnRhinoIdle(object sender, EventArgs e)
	{
		// Unsubscribing first makes the open attempt run only once, even if OpenPanel throws.
		RhinoApp.Idle -= OnRhinoIdle;
		try
		{
			Panels.OpenPanel(panelId);
		}
		catch (Exception ex)
		{
			RhinoApp.WriteLine("Failed to open Prisatia panel: " + ex);
		}
	}

	protected override void OnShutdown()
	{
		try
		{
			Panels.ClosePanel(panelId);
		}
		catch (Exception ex)
		{
			RhinoApp.WriteLine("Error closing Prisatia panel: " + ex);
		}
		// A separate try lets the service shut down even when closing the panel fails.
		try
		{
			StartUpService.Shutdown();
		}
		catch (Exception ex)
		{
			RhinoApp.WriteLine("Error shutting down StartUpService: " + ex);
		}
		base.OnShutdown();
	}
}

[Guid("A2BAECB6-CD72-4DCA-8D7A-E88C06852C60")]
public class WpfPanelHost : RhinoWindows.Controls.WpfElementHost
{
	public WpfPanelHost()
	: base(StartUpService.StartApplication(), null)
	{
	}
}
