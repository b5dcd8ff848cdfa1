namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the license validation view.
    /// </summary>
    internal interface ILicenseValidationViewModel : IViewModel
    {
    }
}
