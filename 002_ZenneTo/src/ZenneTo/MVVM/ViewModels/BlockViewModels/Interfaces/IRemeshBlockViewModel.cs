using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the remesh feature block.
    /// </summary>
    internal interface IRemeshBlockViewModel : IViewModel
    {
    }
}
