using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the default visualisation settings block.
    /// </summary>
    public interface IDefaultVisualisationSettingsBlockView : IView
    {
    }
}
