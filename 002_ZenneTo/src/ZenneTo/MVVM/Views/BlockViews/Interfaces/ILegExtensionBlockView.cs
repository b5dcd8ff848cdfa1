using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the leg extension feature block.
    /// </summary>
    public interface ILegExtensionBlockView : IView
    {
    }
}
