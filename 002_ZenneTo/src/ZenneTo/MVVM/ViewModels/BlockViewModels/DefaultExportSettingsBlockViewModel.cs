/*
 * Backs the default export settings block. The view binds to the shared ApplicationSettings object
 * and the ExportMethods list, and edits change that object in memory. SaveDefaultSettingsCommand
 * then writes it out through the settings service and logs a line to the Rhino command line.
 */
using BrimeNex.Enumerations;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class DefaultExportSettingsBlockViewModel : ViewModelBase, IDefaultExportSettingsBlockViewModel
    {
        public ICommand SaveDefaultSettingsCommand { get; set; }
        /// <summary>
        /// Reads through to the service on every access, so the view always sees the service's
        /// current settings instance.
        /// </summary>
        public ApplicationSettings ApplicationSettings { get => ApplicationSettingsService.ApplicationSettings; }
        /// <summary>
        /// Builds a new list of every ExportMethod value each time it is read.
        /// </summary>
        public List<ExportMethod> ExportMethods { get => Enum.GetValues(typeof(ExportMethod)).Cast<ExportMethod>().ToList(); }

        private IApplicationSettingsService ApplicationSettingsService { get; }

        public DefaultExportSettingsBlockViewModel(IDefaultExportSettingsBlockView defaultExportSettingsBlockView,
                                                   IApplicationSettingsService applicationSettingsService) : base(defaultExportSettingsBlockView)
        {
            this.ApplicationSettingsService = applicationSettingsService;

            SaveDefaultSettingsCommand = new RelayCommand(SaveDefaultSettings, CanDefaultSettingsBeSaved);
        }

        private void SaveDefaultSettings(object value)
        {
            ApplicationSettingsService.PersistApplicationSettings();
            RhinoApp.WriteLine("Saved default settings.");
        }
        /// <summary>
        /// Always true, so the save command is never disabled.
        /// </summary>
        private bool CanDefaultSettingsBeSaved(object value)
        {
            return true;
        }
    }
}
