using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the default slicing settings block.
    /// </summary>
    internal interface IDefaultSlicingSettingsBlockViewModel : IViewModel
    {
    }
}
