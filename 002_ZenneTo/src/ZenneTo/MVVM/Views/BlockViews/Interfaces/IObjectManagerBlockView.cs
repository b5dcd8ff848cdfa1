using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the object manager block.
    /// </summary>
    public interface IObjectManagerBlockView : IView
    {
    }
}
