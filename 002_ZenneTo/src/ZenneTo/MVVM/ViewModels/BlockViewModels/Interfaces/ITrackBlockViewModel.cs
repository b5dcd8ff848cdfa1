using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the track feature block.
    /// </summary>
    internal interface ITrackBlockViewModel : IViewModel
    {
    }
}
