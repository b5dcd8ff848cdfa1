using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the object manager block.
    /// </summary>
    internal interface IObjectManagerBlockViewModel : IViewModel
    {
    }
}
