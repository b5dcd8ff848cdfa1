/*
 * Decides whether a program feature is unlocked by the current license and signals when that set
 * changes. Each feature maps to a feature group; group 0 is always on, and any other group n is
 * read from the license key's boolean property Fn by reflection. It listens to the license
 * validation service and raises EnabledFeaturesChanged when any of the F1 to F8 flags differ from
 * the last license it recorded.
 */
using BrimeNex.Models.Helpers;
using System;
using SKM.V3.Models;
using System.ComponentModel;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.Services.Interfaces;
using System.Collections.Generic;
using SKM.V3;

namespace ZenneTo.Services
{
    internal class FeatureAvailibilityService : NotifyPropertyChangedBase, IFeatureAvailibilityService
    {
        /// <summary>
        /// Null until the first non-null license arrives, so that first license always raises the
        /// event.
        /// </summary>
        private LicenseKey CachedLicense { get; set; }
        private ILicenseValidationService LicenseValidationService { get; }
        /// <summary>
        /// Several features share one group and are unlocked together; a feature missing from this
        /// table makes IsFeatureEnabled throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Feature, FeatureGroup> groupFromFeature;
        public event EventHandler EnabledFeaturesChanged;

        public FeatureAvailibilityService(ILicenseValidationService licenseValidationService)
        {
            LicenseValidationService = licenseValidationService;
            groupFromFeature = new Dictionary<Feature, FeatureGroup>() {
                { Feature.PrintingOnAnAngle, FeatureGroup.Standard },
                { Feature.MPF, FeatureGroup.MPF },
                { Feature.LegExtension, FeatureGroup.LegExtension },
                { Feature.TransitionTweaker, FeatureGroup.Beta },
                { Feature.Remesh, FeatureGroup.Beta},
                { Feature.GantryRobot, FeatureGroup.Beta },
                { Feature.ManualPrintSequenceMode, FeatureGroup.Beta},
                { Feature.Track, FeatureGroup.Beta },
            };
            LicenseValidationService.PropertyChanged += LicenseValidationService_PropertyChanged;
        }

        public bool IsFeatureEnabled(Feature feature)
        {
            int featureGroup = (int)groupFromFeature[feature];
            return IsFeatureGroupEnabled(featureGroup);
        }

        private bool IsFeatureGroupEnabled(int groupId)
        {
            if (groupId == 0)
            {
                return true;
            }

            // For example, group 3 reads the F3 property of the license key; with no validated
            // license every group except 0 is off.
            var propertyName = "F" + groupId.ToString();
            LicenseKey licenseKey = LicenseValidationService.LicenseValidationStatus.License;

            return licenseKey != null &&
            (bool)licenseKey
            .GetType()
            .GetProperty(propertyName)
            .GetValue(licenseKey, null);
        }

        private void LicenseValidationService_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            LicenseKey licenseKey = LicenseValidationService.LicenseValidationStatus.License;
            // Any property change on the validation service lands here; a null license returns
            // early, leaving the cache and listeners untouched.
            if (licenseKey == null) return;
            if (CachedLicense == null || licenseKey.F1 != CachedLicense.F1 || licenseKey.F2 != CachedLicense.F2 || licenseKey.F3 != CachedLicense.F3 ||
                licenseKey.F4 != CachedLicense.F4 || licenseKey.F5 != CachedLicense.F5 || licenseKey.F6 != CachedLicense.F6 || licenseKey.F7 != CachedLicense.F7 ||
                licenseKey.F8 != CachedLicense.F8)
            {
                EnabledFeaturesChanged?.Invoke(this, new EventArgs());
                CachedLicense = licenseKey;
            }
        }
    }
}
