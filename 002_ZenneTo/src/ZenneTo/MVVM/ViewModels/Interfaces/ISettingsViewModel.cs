namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the settings view.
    /// </summary>
    internal interface ISettingsViewModel : IViewModel
    {
    }
}
