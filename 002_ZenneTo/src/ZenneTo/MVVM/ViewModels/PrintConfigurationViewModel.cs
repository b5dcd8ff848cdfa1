/*
 * Builds the print configuration screen from a print configuration block and an export file types
 * block. Both are stored once at construction and exposed as IViewModel properties for the view to
 * bind to, and the view itself goes to the base class.
 */
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    class PrintConfigurationViewModel : ViewModelBase, IPrintConfigurationViewModel
    {
        public PrintConfigurationViewModel(IPrintConfigurationView printConfigurationView, IPrintConfigurationBlockViewModel printConfigurationBlockViewModel,
            IExportFileTypesBlockViewModel exportFileTypesBlockViewModel) : base(printConfigurationView)
        {
            PrintConfigurationBlockViewModel = printConfigurationBlockViewModel;
            ExportFileTypesBlockViewModel = exportFileTypesBlockViewModel;
        }

        public IViewModel PrintConfigurationBlockViewModel { get; }

        public IViewModel ExportFileTypesBlockViewModel { get; }
    }
}
