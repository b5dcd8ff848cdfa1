using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the leg extension feature block.
    /// </summary>
    internal interface ILegExtensionBlockViewModel : IViewModel
    {
    }
}
