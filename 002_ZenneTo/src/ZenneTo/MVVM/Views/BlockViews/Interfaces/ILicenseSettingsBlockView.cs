using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the license settings block.
    /// </summary>
    public interface ILicenseSettingsBlockView : IView
    {
    }
}
