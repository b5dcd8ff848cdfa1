using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the print configuration block.
    /// </summary>
    internal interface IPrintConfigurationBlockViewModel : IViewModel
    {
    }
}
