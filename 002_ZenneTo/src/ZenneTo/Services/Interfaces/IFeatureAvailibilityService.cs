using System;
using ZenneTo.MVVM.Enumerations;

namespace ZenneTo.Services.Interfaces
{
    /// <summary>
    /// Tells which features the license enables.
    /// </summary>
    internal interface IFeatureAvailibilityService
    {
        event EventHandler EnabledFeaturesChanged;

        bool IsFeatureEnabled(Feature feature);
    }
}
