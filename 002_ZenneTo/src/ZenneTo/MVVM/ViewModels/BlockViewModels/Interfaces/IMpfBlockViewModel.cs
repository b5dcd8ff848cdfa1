using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the MPF feature block.
    /// </summary>
    internal interface IMpfBlockViewModel : IViewModel
    {
    }
}
