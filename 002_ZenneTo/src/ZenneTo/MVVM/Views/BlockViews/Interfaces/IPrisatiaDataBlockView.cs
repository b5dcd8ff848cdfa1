using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the Prisatia data block.
    /// </summary>
    public interface IPrisatiaDataBlockView : IView
    {
    }
}
