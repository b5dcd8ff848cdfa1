/*
 * Acts as the plugin's top-level view model: it creates the ShellView, holds the child view models
 * and switches ActiveView between them, starting on the license screen. License status changes
 * drive navigation: a valid license is cached and moves the user from the license screen to the
 * object manager, while any other status forces the license screen. StartSlicingPrintOrder runs
 * the whole pipeline: confirmation, clearing old results, background slicing, file export and
 * redrawing the layers. PrintOrder_PropertyChanged logs slicing progress to the Rhino command
 * line, and both commands are gated on license status and on the modal dialog being closed.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Services;
using ZenneTo.Exceptions;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views;
using ZenneTo.Services;
using ZenneTo.Services.Interfaces;
using Rhino;
using Rhino.UI;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ZenneTo.MVVM.ViewModels
{
    internal class ShellViewModel : ViewModel, IShellViewModel
    {
        /// <summary>
        /// Re-read from the service on each access. The PropertyChanged subscription in the
        /// constructor is made on the instance held at that moment.
        /// </summary>
        private PrintOrder PrintOrder => PrintOrderDataAccessService.PrintOrder;
        private ExportSettings ExportSettings => ExportSettingsDataAccessService.ExportSettings;

        private IRhinoInteractionService RhinoInteractionService { get; set; }

        private ILicenseValidationService LicenseValidationService { get; }
        private IExportSettingsDataAccessService ExportSettingsDataAccessService { get; set; }
        private IApplicationSettingsService ApplicationSettingsService { get; }
        private IPrintOrderDataAccessService PrintOrderDataAccessService { get; set; }
        private IModalDialogService ModalDialogService { get; }
        public ShellView ShellView { get; }

        public IViewModel ActiveView
        {
            get
            {
                return activeView;
            }
            private set
            {
                SetProperty(value, ref activeView);
            }
        }

        public IViewModel LicenseValidationViewModel { get; }
        public IViewModel ObjectManagerViewModel { get; }
        public IViewModel FeaturesViewModel { get; }
        public IViewModel PrintConfigurationViewModel { get; }
        public IViewModel PostPrisatiaViewModel { get; }
        public IViewModel SettingsViewModel { get; }
        /// <summary>
        /// Taken from the modal dialog service; its Visibility gates both commands.
        /// </summary>
        public IModalDialogViewModel ModalDialogViewModel { get => ModalDialogService.ModalDialogViewModel; }
        public ICommand ChangeActiveViewCommand { get; }
        public ICommand StartSlicingCommand { get; }

        private IViewModel activeView;

        public ShellViewModel(IObjectManagerViewModel objectManagerViewModel,
                              ILicenseValidationViewModel licenseValidationViewModel,
                              IFeaturesViewModel featuresViewModel,
                              IPrintConfigurationViewModel printConfigurationViewModel,
                              IPostPrisatiaViewModel postPrisatiaViewModel,
                              ISettingsViewModel settingsViewModel,
                              IPrintOrderDataAccessService printOrderDataAccessService,
                              IRhinoInteractionService rhinoInteractionService,
                              ILicenseValidationService licenseValidationService,
                              IExportSettingsDataAccessService exportSettingsDataAccessService,
                              IApplicationSettingsService applicationSettingsService,
                              IModalDialogService modalDialogService)
        {
            // The shell creates its own view and sets itself as the data context, whereas the
            // block view models receive their view.
            this.ShellView = new ShellView();
            this.ShellView.SetDataContext(this);

            this.LicenseValidationViewModel = licenseValidationViewModel;
            this.ObjectManagerViewModel = objectManagerViewModel;
            this.FeaturesViewModel = featuresViewModel;
            this.PrintConfigurationViewModel = printConfigurationViewModel;
            this.PostPrisatiaViewModel = postPrisatiaViewModel;
            this.SettingsViewModel = settingsViewModel;

            this.PrintOrderDataAccessService = printOrderDataAccessService;
            this.RhinoInteractionService = rhinoInteractionService;
            this.LicenseValidationService = licenseValidationService;
            this.ExportSettingsDataAccessService = exportSettingsDataAccessService;
            this.ApplicationSettingsService = applicationSettingsService;
            this.ModalDialogService = modalDialogService;

            this.ChangeActiveViewCommand = new RelayCommand(ChangeActiveView, CanActiveViewBeChanged);
            this.StartSlicingCommand = new RelayCommand(StartSlicingPrintOrder, CanPrintOrderBeSliced);

            // The license screen is showing when the check below runs. The license handler moves
            // away from it only on SUCCESS_OK.
            this.ActiveView = this.LicenseValidationViewModel;

            // Handlers are attached before UpdateLicenseInformation, so if that call raises
            // PropertyChanged, the handler receives it.
            LicenseValidationService.PropertyChanged += LicenseValidationService_PropertyChanged;
            this.PrintOrder.PropertyChanged += PrintOrder_PropertyChanged;
            // Checks the license key cached in the application settings, which the license handler
            // writes after each successful validation.
            LicenseValidationService.UpdateLicenseInformation(ApplicationSettingsService.ApplicationSettings!.CachedLicenseKey!, checkForCachedLicense: true);

            // Set the default view to the ObjectManagerView
            this.ObjectManagerViewModel.IsSelected = true;
        }

        /// <summary>
        /// value is the view model passed as the command parameter. A value that is not an
        /// IViewModel ends in the InvalidCastException branch with a message box.
        /// </summary>
        private void ChangeActiveView(object value)
        {
            try
            {
                this.ActiveView = (IViewModel)value;
                RaisePropertyChanged(nameof(ActiveView));
            }
            catch (InvalidCastException)
            {
                MessageBox.Show("Current screen could not be found, Please contact the developer.");
            }
        }

        private async void StartSlicingPrintOrder(object value)
        {
            // Gantry mode asks for confirmation first. Only Cancel stops here, before any state is
            // cleared.
            if (PrintOrder.PrintSettings.PrintMode == PrintMode.Gantry)
            {
                MessageBoxResult dialogResult = await ModalDialogService.ShowDialog("For gantry printing all objects must have the same layer height, if you continue the layerheight of the first toolpath will be used.\nDo you want to continue?",
                                                                                    MessageBoxButton.OKCancel);

                if (dialogResult == MessageBoxResult.Cancel)
                {
                    return;
                }
            }

            // Visualisation layers and print order data from the previous run are cleared before
            // the new run. After the loading dialog appears, the print order's Rhino object
            // references are refreshed.
            RhinoInteractionService.ClearVisualisationLayers(PrintOrder);

            PrintOrderDataAccessService.ClearData();

            // Show loading screen
            ModalDialogService.ShowLoadingDialog("Slicing in progress. Please wait...");

            RhinoInteractionService.UpdateRhinoObjectReferencesInPrintOrder(PrintOrder);

            try
            {
                PrintOrder.SliceStatus = SliceStatus.StartingProcess;
                // The tolerance is read from the document on this thread and passed in as a plain
                // double, so the background task does not touch the document for it.
                double tolerance = RhinoInteractionService.RhinoDocument.ModelAbsoluteTolerance;
                // Task.Run moves slicing onto a thread pool thread. Exceptions thrown there are
                // rethrown at this await and caught below.
                await Task.Run(() => SlicingService.SlicePrintOrder(PrintOrder, tolerance));
            }
            catch (InvalidRhinoObjectException ex)
            {
                // Both catch branches show the message and return before export and visualisation.
                // Only the generic branch adds a prefix.
                await ModalDialogService.ShowDialog(ex.Message, MessageBoxButton.OK);
                RhinoApp.WriteLine(ex.Message);
                return;
            }
            catch (Exception ex)
            {
                await ModalDialogService.ShowDialog($"A generic error occurred during slicing:\n{ex.Message}", MessageBoxButton.OK);
                RhinoApp.WriteLine($"Exception during slicing: {ex.Message}");
                return;
            }

            bool isMpfEnabled = PrintOrder.PrintSettings.Features.Mpf.IsEnabled;

            bool exportSuccess = false;

            try
            {
                // A missing folder triggers an offer to fall back to the desktop. If the user
                // declines, the failure is only logged, the existence check below skips the export
                // and exportSuccess stays false.
                if (!Directory.Exists(ExportSettings.SaveLocation))
                {
                    MessageBoxResult result = await ModalDialogService.ShowDialog("Invalid save location, do you want to save to the desktop?", MessageBoxButton.OKCancel);

                    if (result == MessageBoxResult.OK)
                    {
                        ExportSettings.SaveLocation = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    }
                    else
                    {
                        RhinoApp.WriteLine("Saving files failled.");
                    }
                }

                if (Directory.Exists(ExportSettings.SaveLocation))
                {
                    // Receives the Rhino document name and the chosen ExportMethod. exportSuccess
                    // is set only if SaveFiles returns without throwing.
                    ExportFileService.SaveFiles(ExportSettingsDataAccessService.GetFilesToExport(isMpfEnabled), PrintOrder, ExportSettings.SaveLocation, RhinoInteractionService.RhinoDocument.Name, ExportSettings.ExportMethod);
                    RhinoApp.WriteLine($"Saved the files to " + ExportSettings.SaveLocation);
                    exportSuccess = true; // mark export as successful
                }

            }
            catch (Exception ex)
            {
                // Export exceptions are logged but not rethrown, so the visualisation update and
                // the final dialog still run.
                RhinoApp.WriteLine($"Saving files failled. Exception: {ex.Message}");
            }

            // Update the visualisation layers
            RhinoInteractionService.ClearVisualisationLayers(PrintOrder);
            // Visualisation is redrawn from the sliced print order whether or not the export
            // succeeded.
            VisualisationService.UpdateVisualisationLayers(PrintOrder, RhinoInteractionService.RhinoDocument);

            if (exportSuccess)
            {
                await ModalDialogService.ShowDialog("Slicing and export completed successfully!", MessageBoxButton.OK);
            }
            else
            {
                await ModalDialogService.ShowDialog("Slicing completed, but saving the files failed. Check Rhino history for details.", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Navigation is blocked only when validation has explicitly failed or a modal dialog is
        /// visible; other non-success statuses still allow changing view.
        /// </summary>
        private bool CanActiveViewBeChanged(object value)
        {
            if (LicenseValidationService.LicenseValidationStatus.Status == KeyValidationResultStatus.FAIL || ModalDialogViewModel.Visibility == Visibility.Visible)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// All four conditions must hold: at least one unsliced toolpath, a SUCCESS_OK license, a
        /// modal Visibility of exactly Hidden and HasErrors false on the print order.
        /// </summary>
        private bool CanPrintOrderBeSliced(object value)
        {
            return
                PrintOrder.UnslicedToolpaths.Count > 0 &&
                LicenseValidationService.LicenseValidationStatus.Status == KeyValidationResultStatus.SUCCESS_OK &&
                ModalDialogViewModel.Visibility == Visibility.Hidden &&
                !PrintOrder.HasErrors;
        }

        private void PrintOrder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Progress splits 100% evenly over the number of SliceStatus names. With seven names
            // each step is about 14.29%, so a status whose underlying value is 2 prints (1 + 2) ×
            // 14.29 ≈ 43%.
            float percentPerStatus = 100f / Enum.GetNames(typeof(SliceStatus)).Length;

            if (e.PropertyName == nameof(PrintOrder.SliceStatus))
            {
                // If slicing is completed (SliceStatus.SlicingCompleted), show 100%
                if (PrintOrder.SliceStatus == SliceStatus.SlicingCompleted)
                {
                    // SlicingCompleted is reported as 100% directly instead of through the
                    // formula.
                    RhinoApp.WriteLine($"Slicing: 100% - slicing completed, saving files.");
                    return;
                }

                float progress = (1 + (int)PrintOrder.SliceStatus) * percentPerStatus;
                RhinoApp.WriteLine($"Slicing: {progress:F0}% - {GetSliceStatusMessage(PrintOrder.SliceStatus)}");
            }
        }

        /// <summary>
        /// Maps each slicing stage to a log message; unlisted statuses fall back to the enum name.
        /// </summary>
        private string GetSliceStatusMessage(SliceStatus sliceStatus)
        {
            return sliceStatus switch
            {
                SliceStatus.StartingProcess => "preparing slicing input",
                SliceStatus.GeneratedSlices => "generated slices",
                SliceStatus.ProcessedPrintSequence => "ordered print sequence",
                SliceStatus.GeneratedTransitions => "generated transitions",
                SliceStatus.GeneratedSubpaths => "generated subpaths",
                SliceStatus.GeneratedPixels => "generated pixels",
                _ => sliceStatus.ToString(),
            };
        }

        /// <summary>
        /// If the license changes automatically change the viewmodel based on its state
        /// </summary>
        private void LicenseValidationService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The view is identified by its runtime type name. Renaming LicenseValidationViewModel
            // would stop the automatic move to the object manager.
            string currentViewType = ActiveView.GetType().Name;

            // Runs on every property change of the license service, not only on status changes. A
            // valid license therefore re-caches and re-persists the key each time.
            if (LicenseValidationService.LicenseValidationStatus.Status == KeyValidationResultStatus.SUCCESS_OK)
            {
                ApplicationSettingsService.ApplicationSettings.CachedLicenseKey = LicenseValidationService.LicenseValidationStatus.License.Key;
                ApplicationSettingsService.PersistApplicationSettings();

                if (currentViewType == "LicenseValidationViewModel")
                {
                    ChangeActiveView(ObjectManagerViewModel);
                }
            }
            else
            {
                // Any status other than SUCCESS_OK forces the license screen, whichever view is
                // active.
                ChangeActiveView(LicenseValidationViewModel);
            }
        }
    }
}
