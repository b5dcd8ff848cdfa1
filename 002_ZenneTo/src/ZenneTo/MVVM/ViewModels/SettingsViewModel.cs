/*
 * Builds the settings screen from five blocks: license settings, default slicing settings, default
 * visualisation settings, default export settings and about. The constructor stores each block
 * unchanged and passes only the view to the base class. The properties are get-only, so the set of
 * blocks is fixed for the lifetime of the view model.
 */
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    class SettingsViewModel : ViewModelBase, ISettingsViewModel
    {
        public SettingsViewModel(ISettingsView settingsView, 
            ILicenseSettingsBlockViewModel licenseSettingsBlockViewModel,
            IDefaultSlicingSettingsBlockViewModel defaultSlicingSettingsBlockViewModel,
            IDefaultVisualisationSettingsBlockViewModel defaultVisualisationSettingsBlockViewModel, 
            IDefaultExportSettingsBlockViewModel defaultExportSettingsBlockViewModel,
            IAboutBlockViewModel aboutBlockViewModel) : base(settingsView)
        {
            LicenseSettingsBlockViewModel = licenseSettingsBlockViewModel;
            DefaultSlicingSettingsBlockViewModel = defaultSlicingSettingsBlockViewModel;
            DefaultVisualisationSettingsBlockViewModel = defaultVisualisationSettingsBlockViewModel;
            DefaultExportSettingsBlockViewModel = defaultExportSettingsBlockViewModel;
            AboutBlockViewModel = aboutBlockViewModel;
        }

        /// <summary>
        /// Exposed as IViewModel, so a block's specific interface members cannot be reached through
        /// these properties without a cast.
        /// </summary>
        public IViewModel LicenseSettingsBlockViewModel { get; }

        public IViewModel DefaultSlicingSettingsBlockViewModel { get; }

        public IViewModel DefaultVisualisationSettingsBlockViewModel { get; }

        public IViewModel DefaultExportSettingsBlockViewModel { get; }

        public IViewModel AboutBlockViewModel { get; }
    }
}
