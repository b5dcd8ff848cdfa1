/*
 * Backs the default slicing settings block. The view edits the shared ApplicationSettings in
 * memory and picks from PrintModes. It shows the manual print sequence controls only when the
 * feature service enables that feature. SaveDefaultSettingsCommand persists the settings and logs
 * a line to Rhino.
 */
using BrimeNex.Enumerations;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class DefaultSlicingSettingsBlockViewModel : ViewModelBase, IDefaultSlicingSettingsBlockViewModel
    {
        public ICommand SaveDefaultSettingsCommand { get; set; }
        public ApplicationSettings ApplicationSettings { get => ApplicationSettingsService.ApplicationSettings; }
        /// <summary>
        /// Built once at construction and lists every PrintMode value in enum order.
        /// </summary>
        public List<PrintMode> PrintModes { get; } = Enum.GetValues(typeof(PrintMode)).Cast<PrintMode>().ToList();
        /// <summary>
        /// Evaluated on each read. Nothing in this class raises a change notification for it, so a
        /// feature toggled later shows only when the binding reads the property again.
        /// </summary>
        public Visibility ManualPrintSequenceVisibility
        {
            get
            {
                if (!FeatureAvailibilityService.IsFeatureEnabled(Feature.ManualPrintSequenceMode))
                {
                    // Collapsed rather than Hidden, so the controls take no layout space when the
                    // feature is off.
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        private IApplicationSettingsService ApplicationSettingsService { get; }
        private IFeatureAvailibilityService FeatureAvailibilityService { get; }


        public DefaultSlicingSettingsBlockViewModel(IDefaultSlicingSettingsBlockView defaultSlicingSettingsBlockView,
                                                    IApplicationSettingsService applicationSettingsService,
                                                    IFeatureAvailibilityService featureAvailibilityService) : base(defaultSlicingSettingsBlockView)
        {
            this.ApplicationSettingsService = applicationSettingsService;
            this.FeatureAvailibilityService = featureAvailibilityService;

            SaveDefaultSettingsCommand = new RelayCommand(SaveDefaultSettings, CanDefaultSettingsBeSaved);
        }

        private void SaveDefaultSettings(object value)
        {
            // Persists whatever the bound controls have already written into ApplicationSettings;
            // there is no separate copy to apply first.
            ApplicationSettingsService.PersistApplicationSettings();
            RhinoApp.WriteLine("Saved default settings.");
        }
        private bool CanDefaultSettingsBeSaved(object value)
        {
            return true;
        }
    }
}
