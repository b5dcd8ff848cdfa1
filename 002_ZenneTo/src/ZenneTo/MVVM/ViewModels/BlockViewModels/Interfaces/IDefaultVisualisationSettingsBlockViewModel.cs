using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the default visualisation settings block.
    /// </summary>
    internal interface IDefaultVisualisationSettingsBlockViewModel : IViewModel
    {
    }
}
