using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the printing on an angle feature block.
    /// </summary>
    public interface IPrintingOnAnAngleBlockView : IView
    {
    }
}
