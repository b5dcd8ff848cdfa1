using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the MPF feature block.
    /// </summary>
    public interface IMpfBlockView : IView
    {
    }
}
