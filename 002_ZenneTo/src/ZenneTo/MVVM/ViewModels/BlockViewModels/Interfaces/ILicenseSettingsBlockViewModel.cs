using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the license settings block.
    /// </summary>
    internal interface ILicenseSettingsBlockViewModel : IViewModel
    {
    }
}
