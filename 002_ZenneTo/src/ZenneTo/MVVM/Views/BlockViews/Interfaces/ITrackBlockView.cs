using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the track feature block.
    /// </summary>
    public interface ITrackBlockView : IView
    {
    }
}
