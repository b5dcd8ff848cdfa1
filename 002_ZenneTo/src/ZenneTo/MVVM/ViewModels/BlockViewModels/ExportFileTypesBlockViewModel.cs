/*
 * Backs the export file types block. The view binds to the ExportSettings object taken from the
 * data access service. SetSaveLocationCommand lets the user pick a folder, stores it as
 * SaveLocation and persists the application settings at once.
 */
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;
using System.Windows.Forms;
using System.Windows.Input;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class ExportFileTypesBlockViewModel : ViewModelBase, IExportFileTypesBlockViewModel
    {
        public ExportSettings ExportSettings { get; private set; }
        public ICommand SetSaveLocationCommand { get; }

        private IApplicationSettingsService ApplicationSettingsService { get; }

        public ExportFileTypesBlockViewModel(IExportFileTypesBlockView exportFileTypesBlockView,
                                             IExportSettingsDataAccessService exportSettingsDataAccessService,
                                             IApplicationSettingsService applicationSettingsService) : base(exportFileTypesBlockView)
        {
            // Captured once here. If the data access service later exposes a different
            // ExportSettings object, this block keeps editing the old one.
            this.ExportSettings = exportSettingsDataAccessService.ExportSettings;
            this.ApplicationSettingsService = applicationSettingsService;

            SetSaveLocationCommand = new RelayCommand(SetSaveLocation, CanSaveLocationBeSet);
        }

        private void SetSaveLocation(object value)
        {
            // Preselects the current save location, so the browser opens there.
            using var folderDialog = new FolderBrowserDialog
            {
                SelectedPath = ExportSettings.SaveLocation
            };

            // Only an OK result changes anything; on cancel SaveLocation and the stored settings
            // stay as they were.
            if (folderDialog.ShowDialog() is DialogResult.OK)
            {
                RhinoApp.WriteLine($"SaveLocation set to: {folderDialog.SelectedPath}");
                ExportSettings.SaveLocation = folderDialog.SelectedPath;
                // Persists immediately, unlike the default settings blocks, which wait for their
                // save command.
                ApplicationSettingsService.PersistApplicationSettings();
            }
        }
        private bool CanSaveLocationBeSet(object value)
        {
            return true;
        }
    }
}
