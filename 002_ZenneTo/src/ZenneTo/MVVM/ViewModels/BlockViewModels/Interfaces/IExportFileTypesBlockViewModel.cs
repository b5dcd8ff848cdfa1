using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the export file types block.
    /// </summary>
    internal interface IExportFileTypesBlockViewModel : IViewModel
    {
    }
}
