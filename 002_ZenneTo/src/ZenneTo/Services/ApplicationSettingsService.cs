/*
 * Keeps the application's settings in a JSON file under the roaming application data folder and
 * exposes them as a change-notifying property. On construction it ensures the folder exists,
 * builds a full set of defaults, overlays whatever the saved file holds onto those defaults, and
 * writes the merged result straight back, so the file exists after the first start.
 * PersistApplicationSettings can be called later to save the current object again, replacing the
 * whole file with indented JSON.
 */
using BrimeNex.Models.Helpers;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.MVVM.Models;
using ZenneTo.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.IO;

namespace ZenneTo.Services
{
    internal class ApplicationSettingsService : NotifyPropertyChangedBase, IApplicationSettingsService
    {
        private ApplicationSettings applicationSettings;
        public ApplicationSettings ApplicationSettings
        {
            get
            {
                return applicationSettings;
            }
            set
            {
                SetField(ref applicationSettings, value);
            }
        }

        /// <summary>
        /// Both paths are built from the same folder; the file must stay inside settingsFolderPath
        /// because only that folder is created before the first write.
        /// </summary>
        private string settingsFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Prisatia";
        private string settingsFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\" + "Prisatia" + "\\" +  "PrisatiaSettings.json";

        public ApplicationSettingsService()
        {
            // Must run before LoadSettings, which always ends by writing the file, and
            // File.WriteAllText does not create missing directories.
            Directory.CreateDirectory(settingsFolderPath);
            // Defaults are set first so PopulateObject has a complete object to fill.
            ApplicationSettings = CreateNewApplicationSettings();
            LoadSettings();
        }

        public void PersistApplicationSettings()
        {
            PersistApplicationSettingsToFilePath(ApplicationSettings, settingsFilePath);
        }

        private void PersistApplicationSettingsToFilePath(ApplicationSettings applicationSettings, string applicationSettingsFilePath)
        {
            string json = JsonConvert.SerializeObject(applicationSettings, Formatting.Indented);
            File.WriteAllText(applicationSettingsFilePath, json);
        }

        private void LoadSettings()
        {
            if (File.Exists(settingsFilePath))
            {
                // PopulateObject writes only the values present in the JSON onto the existing
                // defaults, so settings missing from an older file keep their default value.
                JsonConvert.PopulateObject(File.ReadAllText(settingsFilePath), ApplicationSettings);
            }
            // Runs even when no file was found, writing the defaults out on first start and
            // rewriting an existing file in the current shape.
            PersistApplicationSettings();
        }

        private ApplicationSettings CreateNewApplicationSettings()
        {
            ToolpathSettings toolpathSettings = new ToolpathSettings(12.5, 40);
            PrintSettings printSettings = new PrintSettings(BrimeNex.Enumerations.PrintMode.SplitLevel, 40, 40, 40, 40, false, false);
            VisualisationSettings visualisationSettings = new VisualisationSettings
            {
                ToolpathsLayerColor = System.Drawing.Color.Green,
                CurvesLayerColor = System.Drawing.Color.Blue,
                DirectionsLayerColor = System.Drawing.Color.Yellow,
                TransitionsLayerColor = System.Drawing.Color.Red,
                PixelsLayerColor = System.Drawing.Color.Orange,
                ToolpathsLayerIsEnabled = true,
                CurvesLayerIsEnabled = true,
                DirectionLayerIsEnabled = true,
                TransitionLayerIsEnabled = true,
                PixelsLayerIsEnabled = true
            };
            // Exports go to the user's desktop by default, using the timestamp method that
            // ExportFileService uses to name the output folder.
            ExportSettings exportSettings = new ExportSettings(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), true, true, true, BrimeNex.Enumerations.ExportMethod.Timestamp);
            double defaultStepSize = 0.1;
            // No license key is stored by default.
            string activeLicenseKey = string.Empty;
            return new ApplicationSettings(toolpathSettings, printSettings, visualisationSettings, exportSettings, defaultStepSize, activeLicenseKey, 0, 0);
        }
    }
}
