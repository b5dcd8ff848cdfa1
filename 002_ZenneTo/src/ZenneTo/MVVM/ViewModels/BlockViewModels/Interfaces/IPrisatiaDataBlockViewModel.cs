using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the Prisatia data block.
    /// </summary>
    internal interface IPrisatiaDataBlockViewModel : IViewModel
    {
    }
}
