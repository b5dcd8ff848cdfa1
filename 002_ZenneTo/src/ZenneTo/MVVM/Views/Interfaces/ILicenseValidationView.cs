namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the license validation.
    /// </summary>
    public interface ILicenseValidationView : IView
    {
    }
}
