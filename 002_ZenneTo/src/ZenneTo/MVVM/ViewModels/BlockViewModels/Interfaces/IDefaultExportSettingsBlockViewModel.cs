using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the default export settings block.
    /// </summary>
    internal interface IDefaultExportSettingsBlockViewModel : IViewModel
    {
    }
}
