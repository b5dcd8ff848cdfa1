using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the default export settings block.
    /// </summary>
    public interface IDefaultExportSettingsBlockView : IView
    {
    }
}
