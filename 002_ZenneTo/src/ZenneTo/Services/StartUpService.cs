/*
 * Builds the plugin's WPF root element for Rhino. A dependency-injection lifetime scope is created
 * on the first start and reused; a shell view and view model are resolved from it and bound, and a
 * dispatcher exception logger is attached once. Start and shutdown share one lock and the scope
 * field, and Shutdown disposes the scope so the next start builds a new container. Failures come
 * back as a text fallback element instead of an exception.
 */
using ZenneTo.IoC;
using ZenneTo.MVVM.ViewModels;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views;
using Rhino;
using System;
using Autofac;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZenneTo.Services
{
    public static class StartUpService
    {
        /// <summary>
        /// Serialises StartApplication and Shutdown so the scope cannot be created and disposed at
        /// the same time.
        /// </summary>
        private static readonly object Sync = new object();

        private static ILifetimeScope scope;

        public static FrameworkElement StartApplication()
        {
            lock (Sync)
            {
                try
                {
                    LogDebug("StartApplication: start");

                    // Create DI scope once per Rhino session
                    if (scope == null)
                    {
                        LogDebug("StartApplication: creating DI lifetime scope...");
                        // The container is configured only when no scope exists, that is on the
                        // first start or after Shutdown.
                        scope = IocContainerConfig.Configure().BeginLifetimeScope();
                    }

                    // Resolve ONE consistent pair: ViewModel + View
                    var viewModel = scope.ResolveOptional<IShellViewModel>();
                    var view      = scope.ResolveOptional<ShellView>();

                    // ResolveOptional returns null for an unregistered type, so a missing
                    // registration produces the fallback instead of an exception.
                    if (viewModel == null || view == null)
                        return CreateFallback("Failed to resolve View or ViewModel.");

                    // Bind the exact ViewModel instance used by this view
                    var root = view as FrameworkElement;
                    if (root != null)
                        root.DataContext = viewModel;

                    LogDebug("StartApplication: Shellview type = " + view.GetType().FullName);
                    object dc = (root == null) ? null : root.DataContext;
                    LogDebug("StartApplication: DataContext = " + ((dc == null) ? "null" : dc.GetType().FullName));

                    // Force visible/stretch to avoid odd child layouts in Rhino docks
                    if (root != null)
                    {
                        try
                        {
                            root.Visibility = Visibility.Visible;
                            root.HorizontalAlignment = HorizontalAlignment.Stretch;
                            root.VerticalAlignment   = VerticalAlignment.Stretch;
                        }
                        catch (Exception exVisibility)
                        {
                            LogDebug("StartApplication: error forcing visibility/alignment: " + exVisibility);
                        }
                    }

                    AttachDispatcherHandler();
                    LogDebug("StartApplication: returning brand new shell view.");
                    return view ?? CreateFallback("ShellView is not a FrameworkElement");
                }
                catch (Exception ex)
                {
                    // Any failure in the steps above, including container configuration, ends in a
                    // fallback element. The scope field keeps whatever state it had reached.
                    LogDebug("StartApplication exception: " + ex);
                    LogInfo("StartApplication exception — see debug logs.");
                    return CreateFallback("StartApplication exception (see logs)");
                }
            }
        }

        public static void Shutdown()
        {
            lock (Sync)
            {
                LogDebug("StartUpService.Shutdown: disposing DI scope and clearing root view...");
                try
                {
                    scope?.Dispose();
                }
                catch (Exception ex)
                {
                    LogDebug("StartUpService.Shutdown exception: " + ex);
                }
                finally
                {
                    // Cleared in finally, so a failed dispose still lets the next start build a
                    // fresh scope.
                    scope = null;
                }
            }
        }

        private static void LogDebug(string message)
        {
        }

        private static void LogInfo(string message)
        {
            // Writes to the Rhino command line with a prefix. Errors while writing are swallowed
            // so logging cannot break startup.
            try { Rhino.RhinoApp.WriteLine("[Prisatia] " + message); }
            catch { }
        }

        private static void AttachDispatcherHandler()
        {
            try
            {
                var dispatcher = Dispatcher.CurrentDispatcher;
                string key = typeof(StartUpService).FullName + ".DispatcherHandlerAttached";
                // The flag is kept in the AppDomain's data, so repeated starts attach the handler
                // only once. The handler goes on the calling thread's dispatcher; it only logs and
                // does not mark the exception handled.
                if (AppDomain.CurrentDomain.GetData(key) as bool? == true) return;

                dispatcher.UnhandledException += (s, e) =>
                {
                    try { Rhino.RhinoApp.WriteLine("WPF Dispatcher unhandled exception: " + e.Exception); } catch { }
                };
                AppDomain.CurrentDomain.SetData(key, true);
                LogDebug("Dispatcher handler attached.");
            }
            catch (Exception ex)
            {
                LogDebug("AttachDispatcherHandler failed: " + ex);
            }
        }

        private static FrameworkElement CreateFallback(string message)
        {
            // A wrapping text block that names the failure, returned in place of the shell view.
            return new TextBlock { Text = "Prisatia: " + message, Padding = new Thickness(8), TextWrapping = TextWrapping.Wrap };
        }
    }
}
