/*
 * Bundles the result of a license key check for display. It holds a message text, a
 * KeyValidationResultStatus and the SKM.V3 LicenseKey object. Each of these can be changed later,
 * with change notification through SetField.
 */
using BrimeNex.Models.Helpers;
using SKM.V3;
using SKM.V3.Methods;

namespace ZenneTo.MVVM.Models
{
    internal class KeyValidationResultMessage : NotifyPropertyChangedBase
    {
        public KeyValidationResultMessage(string message, KeyValidationResultStatus status, LicenseKey license)
        {
            Message = message;
            Status = status;
            License = license;
        }

        private string message;
        public string Message
        {
            get => message;
            set => SetField(ref message, value);
        }

        private KeyValidationResultStatus status;
        public KeyValidationResultStatus Status
        {
            get => status;
            set => SetField(ref status, value);
        }

        private LicenseKey license;
        public LicenseKey License
        {
            get => license;
            set => SetField(ref license, value);
        }
    }
}
