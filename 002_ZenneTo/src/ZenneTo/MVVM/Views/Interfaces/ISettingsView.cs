namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the settings.
    /// </summary>
    public interface ISettingsView : IView
    {
    }
}
