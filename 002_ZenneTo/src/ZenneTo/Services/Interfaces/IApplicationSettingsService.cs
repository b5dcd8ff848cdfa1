using ZenneTo.MVVM.Models;

namespace ZenneTo.Services.Interfaces
{
    /// <summary>
    /// Holds the application settings and saves them to the settings file.
    /// </summary>
    internal interface IApplicationSettingsService
    {
        ApplicationSettings ApplicationSettings { get; }

        void PersistApplicationSettings();
    }
}
