// Stand-in for the Cryptolens licence client (SKM.V3), which is not served here. Its server can never be
// reached from this stand-in, and a key read from the cache never has a valid signature: the licence check
// always refuses. No key is made here.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using SKM.V3.Models;

namespace SKM.V3.Methods
{
    /// <summary>The calls to the licence server.</summary>
    public static class Key
    {
        /// <summary>The licence server cannot be reached: activation answers an error.</summary>
        public static KeyInfoResult Activate(string token, ActivateModel parameters)
        {
            return new KeyInfoResult { Result = ResultType.Error, Message = "The licence server could not be reached." };
        }

        /// <summary>The licence server cannot be reached: deactivation answers an error.</summary>
        public static BasicResult Deactivate(string token, DeactivateModel parameters)
        {
            return new BasicResult { Result = ResultType.Error, Message = "The licence server could not be reached." };
        }
    }

    public static class Helpers
    {
        /// <summary>A code that identifies this machine: a SHA-256 hash of its name, processor count and system.</summary>
        public static string GetMachineCodePI(int v)
        {
            var machine = $"{Environment.MachineName}|{Environment.ProcessorCount}|{RuntimeInformation.OSDescription}|{v}";
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(machine))).ToLowerInvariant();
        }
    }

    /// <summary>The checks on a key. Each returns the key when it passes and null when it fails.</summary>
    public static class ExtensionMethods
    {
        /// <summary>The signature is made with the vendor's private key, which is not here: it never checks out.</summary>
        public static LicenseKey HasValidSignature(this LicenseKey licenseKey, string rsaPublicKey, int signatureExpirationInterval = 0)
        {
            return null;
        }

        public static bool IsValid(this LicenseKey licenseKey)
        {
            return licenseKey != null;
        }

        public static LicenseKey HasFeature(this LicenseKey licenseKey, int feature)
        {
            return licenseKey != null && (bool)typeof(LicenseKey).GetProperty("F" + feature).GetValue(licenseKey) ? licenseKey : null;
        }

        public static LicenseKey HasNotExpired(this LicenseKey licenseKey, bool checkWithInternetTime = false, bool allowUsageOnNoInternet = false)
        {
            return licenseKey != null && licenseKey.Expires >= DateTime.Now ? licenseKey : null;
        }

        public static int DaysLeft(this LicenseKey licenseKey, bool zeroIfExpired = false)
        {
            var days = (licenseKey.Expires - DateTime.Today).Days;
            return zeroIfExpired ? Math.Max(0, days) : days;
        }

        public static LicenseKey SaveToFile(this LicenseKey licenseKey, string file)
        {
            File.WriteAllText(file, JsonSerializer.Serialize(licenseKey));
            return licenseKey;
        }
    }
}
