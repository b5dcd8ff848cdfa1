using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the remesh feature block.
    /// </summary>
    public interface IRemeshBlockView : IView
    {
    }
}
