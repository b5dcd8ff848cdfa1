using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the default slicing settings block.
    /// </summary>
    public interface IDefaultSlicingSettingsBlockView : IView
    {
    }
}
