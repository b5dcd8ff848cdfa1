using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the export file types block.
    /// </summary>
    public interface IExportFileTypesBlockView : IView
    {
    }
}
