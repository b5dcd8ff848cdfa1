/*
 * Holds the license text the user types and offers a command that passes it to the license
 * service. The command is enabled only while the base validation reports no errors.
 */
using System.Windows.Input;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;
using ZenneTo.Services.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    /// <inheritdoc />
    class LicenseValidationViewModel : ValidationViewModelBase, ILicenseValidationViewModel
    {
        private string license;

        /// <inheritdoc />
        public LicenseValidationViewModel(ILicenseValidationView licenseValidationView, 
            ILicenseValidationService licenseValidationService) : base(licenseValidationView)
        {
            LicenseValidationService = licenseValidationService;
            ValidateLicenseCommand = new RelayCommand(ValidateLicense, CanLicenseBeValidated);

            // Set through the property rather than the field, so the change notification is raised
            // and the view shows this prompt from the start.
            License = "Please enter a license.";
        }

        public ILicenseValidationService LicenseValidationService { get; }

        public string License
        {
            get => license;
            set => SetProperty(value, ref license, nameof(License));
        }

        /// <inheritdoc />
        public ICommand ValidateLicenseCommand { get; set; }

        private void ValidateLicense(object value)
        {
            // Passes the current License value, whatever the user last typed, to the service.
            LicenseValidationService.UpdateLicenseInformation(License, true);
        }

        /// <summary>
        /// HasErrors comes from ValidationViewModelBase and is read each time the command is
        /// queried, so the enabled state follows the base class's current errors.
        /// </summary>
        private bool CanLicenseBeValidated(object value)
        {
            return !HasErrors;
        }
    }
}
