using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    class SettingsViewModel : ViewModelBase, ISettingsViewModel
    {
        public SettingsViewModel(ISettingsView generalSettingsView, 
            ILicenseSettingsBlockViewModel generalSettingsBlockViewModel,
            IDefaultSlicingSettingsBlockViewModel defaultSettingsBlockViewModel,
            IDefaultVisualisationSettingsBlockViewModel defaultVisualisationSettingsBlockViewModel, 
            IDefaultExportSettingsBlockViewModel defaultExportSettingsBlockViewModel,
            IAboutBlockViewModel aboutBlockViewModel) : base(generalSettingsView)
        {
            GeneralSettingsBlockViewModel = generalSettingsBlockViewModel;
            DefaultSettingsBlockViewModel = defaultSettingsBlockViewModel;
            DefaultVisualisationSettingsBlockViewModel = defaultVisualisationSettingsBlockViewModel;
            DefaultExportSettingsBlockViewModel = defaultExportSettingsBlockViewModel;
            AboutBlockViewModel = aboutBlockViewModel;
        }

        public IViewModel GeneralSettingsBlockViewModel { get; }

        public IViewModel DefaultSettingsBlockViewModel { get; }

        public IViewModel DefaultVisualisationSettingsBlockViewModel { get; }

        public IViewModel DefaultExportSettingsBlockViewModel { get; }

        public IViewModel AboutBlockViewModel { get; }
    }
}
