using System.ComponentModel;
using ZenneTo.MVVM.Models;

namespace ZenneTo.Services.Interfaces
{
    /// <summary>
    /// Validates the license key and keeps the result.
    /// </summary>
    internal interface ILicenseValidationService : INotifyPropertyChanged
    {
        KeyValidationResultMessage LicenseValidationStatus { get; }

        void UpdateLicenseInformation(string license, bool checkForCachedLicense = true);

        void RemoveLicense();
    }
}
