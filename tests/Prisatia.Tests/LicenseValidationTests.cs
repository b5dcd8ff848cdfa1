/*
 * Resolves the license and feature services from the app's own container and passes them a key of
 * the right shape that no license backs. The test expects a failed status, a PropertyChanged for
 * that status, and only the standard features left enabled.
 */
using Autofac;
using System.Collections.Generic;
using Xunit;
using ZenneTo.IoC;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Models;
using ZenneTo.Services.Interfaces;

namespace Prisatia.Tests
{
    public class LicenseValidationTests
    {
        [Fact]
        public void UpdateLicenseInformation_WellFormedKeyThatNoServerConfirms_FailsAndEnablesOnlyTheStandardFeatures()
        {
            // The using declaration disposes the container, and the services it built, when the
            // test ends.
            using var container = IocContainerConfig.Configure();
            var licenseValidationService = container.Resolve<ILicenseValidationService>();
            var featureAvailibilityService = container.Resolve<IFeatureAvailibilityService>();
            var changedProperties = new List<string>();
            // Collects the name of every property change raised, so the status change can be
            // checked afterwards.
            licenseValidationService.PropertyChanged += (sender, e) => changedProperties.Add(e.PropertyName);

            licenseValidationService.UpdateLicenseInformation("ABCDE-FGHIJ-KLMNO-PQRST", true);

            var status = licenseValidationService.LicenseValidationStatus;
            Assert.Equal(KeyValidationResultStatus.FAIL, status.Status);
            Assert.StartsWith("No license could be found", status.Message);
            // A failed check carries no license object.
            Assert.Null(status.License);
            Assert.Contains(nameof(ILicenseValidationService.LicenseValidationStatus), changedProperties);
            // Printing on an angle stays enabled without a license, while every listed extra
            // feature stays off.
            Assert.True(featureAvailibilityService.IsFeatureEnabled(Feature.PrintingOnAnAngle));
            Assert.All(new[] { Feature.MPF, Feature.LegExtension, Feature.TransitionTweaker, Feature.Remesh, Feature.GantryRobot, Feature.ManualPrintSequenceMode, Feature.Track },
                feature => Assert.False(featureAvailibilityService.IsFeatureEnabled(feature)));
        }
    }
}
