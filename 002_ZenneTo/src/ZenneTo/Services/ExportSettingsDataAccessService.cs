/*
 * Holds the export settings the UI works with and turns them into the list of file types to
 * export. At construction it builds its own ExportSettings instance from the export section of the
 * application settings service, so later property edits go to this instance rather than to the
 * ApplicationSettings object.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using ZenneTo.MVVM.Models;
using ZenneTo.Services.Interfaces;
using System.Collections.Generic;

namespace ZenneTo.Services
{
    internal class ExportSettingsDataAccessService : NotifyPropertyChangedBase, IExportSettingsDataAccessService
    {
        private ExportSettings exportSettings;
        public ExportSettings ExportSettings
        {
            get
            {
                return exportSettings;
            }
            set
            {
                SetField(ref exportSettings, value);
            }
        }
        private IApplicationSettingsService ApplicationSettingsService { get; }

        public ExportSettingsDataAccessService(IApplicationSettingsService applicationSettingsService)
        {
            this.ApplicationSettingsService = applicationSettingsService;
            ExportSettings = new ExportSettings(ApplicationSettingsService.ApplicationSettings.ExportSettings);
        }

        /// <summary>
        /// The list keeps a fixed order, Sys, Json, Gcode, then Mpf, and is empty when nothing is
        /// enabled. Mpf depends only on the caller's flag, not on any export setting: with only
        /// Json enabled and the flag set, the result is Json, Mpf.
        /// </summary>
        public List<FileType> GetFilesToExport(bool isMpfFeatureEnabled)
        {
            List<FileType> filesToExport = new List<FileType>();
            if (ExportSettings.SysIsEnabled)
            {
                filesToExport.Add(FileType.Sys);
            }
            if (ExportSettings.JsonIsEnabled)
            {
                filesToExport.Add(FileType.Json);
            }
            if (ExportSettings.GcodeIsEnabled)
            {
                filesToExport.Add(FileType.Gcode);
            }
            if (isMpfFeatureEnabled)
            {
                filesToExport.Add(FileType.Mpf);
            }
            return filesToExport;
        }
    }
}
