/*
 * Activates and checks a license key through the SKM.V3 library and publishes the outcome as a
 * change-notifying status message that carries the license on success. UpdateLicenseInformation
 * tries online activation first and can fall back to a license cached on disk, then checks
 * signature age, machine binding and, for licenses with feature 1, expiry; each success writes the
 * key to the cache file again. RemoveLicense deactivates the current key for this machine, resets
 * the status and deletes the cache. The feature availability service reacts to the status property
 * changing.
 */
using BrimeNex.Models.Helpers;
using ZenneTo.MVVM.Models;
using ZenneTo.Services.Interfaces;
using SKM.V3;
using SKM.V3.Methods;
using SKM.V3.Models;
using System;
using System.IO;
using Newtonsoft.Json;

namespace ZenneTo.Services
{
    using Helpers = SKM.V3.Methods.Helpers;

    internal class LicenseValidationService : NotifyPropertyChangedBase, ILicenseValidationService
    {
        private KeyValidationResultMessage licenseValidationStatus;
        public KeyValidationResultMessage LicenseValidationStatus
        {
            get
            {
                return licenseValidationStatus;
            }
            private set
            {
                SetField(ref licenseValidationStatus, value);
            }
        }
        private string Token { get; set; }
        private string RsaPublicKey { get; set; }
        private int ProductId { get; set; }
        private string CachedLicenseName { get; set; }
        /// <summary>
        /// Maximum age in days of a signed license before HasValidSignature rejects it, which is
        /// what limits use of the cached file without going online.
        /// </summary>
        private int OfflineValidationTimeLimitInDays { get; set; }

        public LicenseValidationService()
        {
            Token = "YOUR_CRYPTOLENS_ACCESS_TOKEN"; //Consumer Token
            RsaPublicKey = "<RSAKeyValue><Modulus>YOUR_RSA_PUBLIC_KEY_MODULUS</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            ProductId = 0;
            // Set on the field directly, so no change notification is raised for the initial
            // failed status.
            licenseValidationStatus = new KeyValidationResultMessage("License has not been validated yet", KeyValidationResultStatus.FAIL, null);
            CachedLicenseName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Prisatia\\CachedLicenseFile.skm";
            OfflineValidationTimeLimitInDays = 30; //30 days
        }

        public void UpdateLicenseInformation(string license, bool checkForCachedLicense = true)
        {
            ActivateModel model = new ActivateModel();
            model.Key = license;
            model.ProductId = ProductId;
            model.Sign = true;
            // The same machine code call is used for activation, the machine check and
            // deactivation, so all three must stay in step.
            model.MachineCode = Helpers.GetMachineCodePI(2);
            KeyInfoResult result = Key.Activate(Token, model);
            LicenseKey licenseKey;
            // The cache is used only when online activation gives no result or an error and the
            // caller allows it; with checkForCachedLicense false, a failed activation leaves
            // licenseKey null.
            if ((result == null || result.Result == ResultType.Error) && checkForCachedLicense)
            {
                licenseKey = GetCachedKey();
            }
            else
            {
                licenseKey = result?.LicenseKey;
            }
            if (licenseKey == null)
            {
                LicenseValidationStatus = new KeyValidationResultMessage("No license could be found, please connect to the internet to validate your key", KeyValidationResultStatus.FAIL, null);
                return;
            }
            // Checks the signature against the public key and rejects a license signed longer ago
            // than the offline limit.
            var HasValidSignature = licenseKey.HasValidSignature(RsaPublicKey, OfflineValidationTimeLimitInDays);
            if (HasValidSignature.IsValid())
            {
                // The inner if has no braces, so the else further down belongs to this machine
                // check.
                if (IsLicenseKeyOnRightMachine(licenseKey))
                    if (licenseKey.HasFeature(1).IsValid())
                    {
                        // Expiry is enforced only for licenses with feature 1; others go to the
                        // plain Validated branch below.
                        if (licenseKey.HasNotExpired(false, true).IsValid())
                        {
                            // Each successful check rewrites the cache file that GetCachedKey
                            // reads when activation later fails.
                            licenseKey.SaveToFile(CachedLicenseName);
                            LicenseValidationStatus = new KeyValidationResultMessage(GetSuccesMessageForKey(licenseKey), KeyValidationResultStatus.SUCCESS_OK, licenseKey);
                            return;
                        }
                        else
                        {
                            LicenseValidationStatus = new KeyValidationResultMessage("The license has expired, contact MilaZa to extend your license", KeyValidationResultStatus.FAIL, null);
                        }
                    }
                    else
                    {
                        // Licenses without feature 1 are accepted without an expiry check and get
                        // the fixed Validated message.
                        licenseKey.SaveToFile(CachedLicenseName);
                        LicenseValidationStatus = new KeyValidationResultMessage("Validated", KeyValidationResultStatus.SUCCESS_OK, licenseKey);
                        return;
                    }
                else
                {
                    LicenseValidationStatus = new KeyValidationResultMessage("The license given is not valid for this machine", KeyValidationResultStatus.FAIL, null);
                }
            }
            else
            {
                LicenseValidationStatus = new KeyValidationResultMessage("The license has been offline for more than 30 days, please connect to the internet to validate the license.", KeyValidationResultStatus.FAIL, null);
            }
        }
        public void RemoveLicense()
        {
            // Reads Key and ProductId from the current status, so a license must be present;
            // deactivation is sent to the server before the local status and cache are cleared.
            LicenseKey licenseKey = licenseValidationStatus.License;
            DeactivateModel model = new DeactivateModel() { Key = licenseKey.Key, ProductId = licenseKey.ProductId, MachineCode = Helpers.GetMachineCodePI(2) };
            Key.Deactivate(Token, model);
            LicenseValidationStatus = new KeyValidationResultMessage("License has not been validated yet", KeyValidationResultStatus.FAIL, null);
            File.Delete(CachedLicenseName);
        }

        private static string GetSuccesMessageForKey(LicenseKey licenseKey)
        {
            // For example 400 days gives More than a year remaining, while 42 gives 42 days
            // remaining.
            if (licenseKey.DaysLeft(false) > 365)
            {
                return "More than a year remaining";
            }
            else
            {
                return $"{licenseKey.DaysLeft(false)} days remaining";
            }
        }

        private static bool IsLicenseKeyOnRightMachine(LicenseKey licenseKey)
        {
            string machinecode = Helpers.GetMachineCodePI(2);
            // Passes only if this machine's code appears among the key's activated machines.
            foreach (var machines in licenseKey.ActivatedMachines)
            {
                if (machinecode == machines.Mid)
                {
                    return true;
                }
            }
            return false;
        }

        private LicenseKey GetCachedKey()
        {
            // Reads the file written by the last successful validation.
            return new LicenseKey().LoadFromFile(CachedLicenseName);
        }
    }
}
