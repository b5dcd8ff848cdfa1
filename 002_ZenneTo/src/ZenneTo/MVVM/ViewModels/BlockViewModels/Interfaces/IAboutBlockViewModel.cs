using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the about block.
    /// </summary>
    internal interface IAboutBlockViewModel : IViewModel
    {
    }
}
