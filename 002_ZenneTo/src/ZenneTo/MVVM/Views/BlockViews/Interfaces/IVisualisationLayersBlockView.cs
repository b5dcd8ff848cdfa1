using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the visualisation layers block.
    /// </summary>
    public interface IVisualisationLayersBlockView : IView
    {
    }
}
