using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the printing on an angle feature block.
    /// </summary>
    internal interface IPrintingOnAnAngleBlockViewModel : IViewModel
    {
    }
}
