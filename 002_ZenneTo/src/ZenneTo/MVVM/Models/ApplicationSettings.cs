/*
 * Holds the application's settings as one object that raises change notifications. It carries the
 * toolpath, print, visualisation and export groups, plus a step size, a cached license key, and
 * default print bed height and tool length. Each setter goes through SetField, so bindings are
 * told when a value or a whole group object is replaced. Edits inside ExportSettings or
 * VisualisationSettings are raised by those objects, not by this one.
 */
using BrimeNex.Models.Helpers;
using BrimeNex.Models.PrintOrderModels;

namespace ZenneTo.MVVM.Models
{
    internal class ApplicationSettings : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The constructor assigns through the property setters, so SetField runs for each value.
        /// Values, including nulls, are stored exactly as passed.
        /// </summary>
        public ApplicationSettings(ToolpathSettings toolpathSettings, PrintSettings printSettings,
            VisualisationSettings visualisationSettings, ExportSettings exportSettings, double stepSize,
            string cachedLicenseKey, float defaultPrintbedHeight, float defaultToolLength)
        {
            ToolpathSettings = toolpathSettings;
            PrintSettings = printSettings;
            VisualisationSettings = visualisationSettings;
            ExportSettings = exportSettings;
            StepSize = stepSize;
            CachedLicenseKey = cachedLicenseKey;
            DefaultPrintbedHeight = defaultPrintbedHeight;
            DefaultToolLength = defaultToolLength;
        }

        private ToolpathSettings toolpathSettings;
        public ToolpathSettings ToolpathSettings
        {
            get => toolpathSettings;
            // SetField gets the backing field by ref, so it can write the field and raise the
            // notification together. Every property below follows the same pattern.
            set => SetField(ref toolpathSettings, value);
        }

        private PrintSettings printSettings;
        public PrintSettings PrintSettings
        {
            get => printSettings;
            set => SetField(ref printSettings, value);
        }

        private VisualisationSettings visualisationSettings;
        public VisualisationSettings VisualisationSettings
        {
            get => visualisationSettings;
            set => SetField(ref visualisationSettings, value);
        }

        private ExportSettings exportSettings;
        public ExportSettings ExportSettings
        {
            get => exportSettings;
            set => SetField(ref exportSettings, value);
        }

        private double stepSize;
        public double StepSize
        {
            get => stepSize;
            set => SetField(ref stepSize, value);
        }

        private string cachedLicenseKey;
        public string CachedLicenseKey
        {
            get => cachedLicenseKey;
            set => SetField(ref cachedLicenseKey, value);
        }


        private float defaultPrintbedHeight;
        public float DefaultPrintbedHeight
        {
            get => defaultPrintbedHeight;
            set => SetField(ref defaultPrintbedHeight, value);
        }

        private float defaultToolLength;
        public float DefaultToolLength
        {
            get => defaultToolLength;
            set => SetField(ref defaultToolLength, value);
        }
    }
}
