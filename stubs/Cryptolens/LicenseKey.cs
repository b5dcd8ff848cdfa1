// Stand-in for the Cryptolens licence client (SKM.V3), which is not served here. Its server can never be
// reached from this stand-in, and a key read from the cache never has a valid signature: the licence check
// always refuses. No key is made here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace SKM.V3
{
    /// <summary>A licence key with its eight feature flags.</summary>
    public class LicenseKey
    {
        public string Key { get; set; }
        public int ProductId { get; set; }
        public DateTime Expires { get; set; }
        public bool F1 { get; set; }
        public bool F2 { get; set; }
        public bool F3 { get; set; }
        public bool F4 { get; set; }
        public bool F5 { get; set; }
        public bool F6 { get; set; }
        public bool F7 { get; set; }
        public bool F8 { get; set; }
        public List<ActivationData> ActivatedMachines { get; set; } = new List<ActivationData>();

        /// <summary>Reads a cached key; null when there is none.</summary>
        public LicenseKey LoadFromFile(string file)
        {
            return File.Exists(file) ? JsonSerializer.Deserialize<LicenseKey>(File.ReadAllText(file)) : null;
        }
    }

    /// <summary>A machine a key is activated on.</summary>
    public class ActivationData
    {
        public string Mid { get; set; }
    }
}

namespace SKM.V3.Models
{
    public enum ResultType
    {
        Success,
        Error
    }

    public class ActivateModel
    {
        public string Key { get; set; }
        public int ProductId { get; set; }
        public bool Sign { get; set; }
        public string MachineCode { get; set; }
    }

    public class DeactivateModel
    {
        public string Key { get; set; }
        public int ProductId { get; set; }
        public string MachineCode { get; set; }
    }

    public class BasicResult
    {
        public ResultType Result { get; set; }
        public string Message { get; set; }
    }

    public class KeyInfoResult : BasicResult
    {
        public LicenseKey LicenseKey { get; set; }
    }
}
