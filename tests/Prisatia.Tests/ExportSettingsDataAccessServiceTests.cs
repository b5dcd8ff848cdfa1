/*
 * Checks that the export settings service lists each enabled file type and adds Mpf only when its
 * flag is passed as true. A small settings service hands over an ApplicationSettings built around
 * a plain ExportSettings.
 */
using BrimeNex.Enumerations;
using Xunit;
using ZenneTo.MVVM.Models;
using ZenneTo.Services;
using ZenneTo.Services.Interfaces;

namespace Prisatia.Tests
{
    public class ExportSettingsDataAccessServiceTests
    {
        [Fact]
        public void GetFilesToExport_GivesTheChosenTypesAndMpfOnlyWhenItsFeatureIsOn()
        {
            var exportSettings = new ExportSettings("exports", sysIsEnabled: true, jsonIsEnabled: false, gcodeIsEnabled: true);
            var service = new ExportSettingsDataAccessService(new SettingsWithExportSettings(exportSettings));

            // Json is off, so only Sys and Gcode come back, in that order, and the false flag adds
            // no Mpf.
            Assert.Equal(new[] { FileType.Sys, FileType.Gcode }, service.GetFilesToExport(false));
            Assert.Equal(new[] { FileType.Sys, FileType.Gcode, FileType.Mpf }, service.GetFilesToExport(true));
        }

        // Application settings over plain models: the print and toolpath settings need WPF to validate.
        private class SettingsWithExportSettings : IApplicationSettingsService
        {
            public SettingsWithExportSettings(ExportSettings exportSettings)
            {
                ApplicationSettings = new ApplicationSettings(null, null, null, exportSettings, 0.1, string.Empty, 0, 0);
            }

            public ApplicationSettings ApplicationSettings { get; }

            /// <summary>
            /// Persisting does nothing here, so the test leaves no settings behind.
            /// </summary>
            public void PersistApplicationSettings()
            {
            }
        }
    }
}
