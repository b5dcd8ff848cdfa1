using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the print configuration block.
    /// </summary>
    public interface IPrintConfigurationBlockView : IView
    {
    }
}
