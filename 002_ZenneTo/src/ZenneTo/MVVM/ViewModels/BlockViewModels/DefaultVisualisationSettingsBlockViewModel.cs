/*
 * Backs the default visualisation settings block, where each of five layer colours is held twice:
 * as a System.Drawing.Color in the shared VisualisationSettings and as a WPF SolidColorBrush for
 * the view's swatch. Each picker command opens a Windows Forms colour dialog, writes the chosen
 * colour into the settings and then rebuilds the matching brush, so both copies stay in step.
 * Changes live only in memory until SaveDefaultSettingsCommand persists the application settings.
 * The constructor fills the brushes from the stored settings once.
 */
using ZenneTo.Helpers;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class DefaultVisualisationSettingsBlockViewModel : ViewModelBase, IDefaultVisualisationSettingsBlockViewModel
    {
        /// <summary>
        /// Brush fields for the five swatches. They are only assigned through the matching
        /// properties below, which route through SetProperty.
        /// </summary>
        private SolidColorBrush toolpathsLayerColor;
        private SolidColorBrush curvesLayerColor;
        private SolidColorBrush directionsLayerColor;
        private SolidColorBrush transitionsLayerColor;
        private SolidColorBrush pixelsLayerColor;

        public ICommand SaveDefaultSettingsCommand { get; set; }
        public ApplicationSettings ApplicationSettings { get => ApplicationSettingsService.ApplicationSettings; }
        /// <summary>
        /// Looked up through the service on each access, so the colour handlers always write into
        /// the current settings instance.
        /// </summary>
        public VisualisationSettings VisualisationSettings => ApplicationSettingsService.ApplicationSettings.VisualisationSettings;

        public ICommand ToolpathsLayerColorPickerCommand { get; }
        public ICommand CurvesLayerColorPickerCommand { get; }
        public ICommand DirectionsLayerColorPickerCommand { get; }
        public ICommand TransitionsLayerColorPickerCommand { get; }
        public ICommand PixelsLayerColorPickerCommand { get; }

        public SolidColorBrush ToolpathsLayerColor { get => toolpathsLayerColor; set => SetProperty(value, ref toolpathsLayerColor); }
        public SolidColorBrush CurvesLayerColor { get => curvesLayerColor; set => SetProperty(value, ref curvesLayerColor); }
        public SolidColorBrush DirectionsLayerColor { get => directionsLayerColor; set => SetProperty(value, ref directionsLayerColor); }
        public SolidColorBrush TransitionsLayerColor { get => transitionsLayerColor; set => SetProperty(value, ref transitionsLayerColor); }
        public SolidColorBrush PixelsLayerColor { get => pixelsLayerColor; set => SetProperty(value, ref pixelsLayerColor); }

        private IApplicationSettingsService ApplicationSettingsService { get; }

        public DefaultVisualisationSettingsBlockViewModel(IDefaultVisualisationSettingsBlockView defaultVisualisationSettingsBlockView,
                                                          IApplicationSettingsService applicationSettingsService) : base(defaultVisualisationSettingsBlockView)
        {
            this.ApplicationSettingsService = applicationSettingsService;

            SaveDefaultSettingsCommand = new RelayCommand(SaveDefaultSettings, CanDefaultSettingsBeSaved);

            ToolpathsLayerColorPickerCommand = new RelayCommand(ChangeToolpathsLayerColor, CanLayerColorPickerBeShown);
            CurvesLayerColorPickerCommand = new RelayCommand(ChangeCurvesLayerColor, CanLayerColorPickerBeShown);
            DirectionsLayerColorPickerCommand = new RelayCommand(ChangeDirectionsLayerColor, CanLayerColorPickerBeShown);
            TransitionsLayerColorPickerCommand = new RelayCommand(ChangeTransitionsLayerColor, CanLayerColorPickerBeShown);
            PixelsLayerColorPickerCommand = new RelayCommand(ChangePixelsLayerColor, CanLayerColorPickerBeShown);

            // Must run after ApplicationSettingsService is assigned, since it reads
            // VisualisationSettings through that service. Until it runs, the brush fields are
            // null.
            InitializeColorPickers(VisualisationSettings);
        }

        private void ChangeToolpathsLayerColor(object value)
        {
            // When the dialog is cancelled it returns the existing colour, so the setting and the
            // brush are reassigned to the same value.
            Color selectedColor = ShowColorPickerDialog(VisualisationSettings.ToolpathsLayerColor);
            // The setting is written first and the brush is derived from the same colour, keeping
            // the swatch and the stored value identical.
            VisualisationSettings.ToolpathsLayerColor = selectedColor;

            ToolpathsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(selectedColor);
        }

        private void ChangeCurvesLayerColor(object value)
        {
            Color selectedColor = ShowColorPickerDialog(VisualisationSettings.CurvesLayerColor);
            VisualisationSettings.CurvesLayerColor = selectedColor;

            CurvesLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(selectedColor);
        }

        private void ChangeDirectionsLayerColor(object value)
        {
            Color selectedColor = ShowColorPickerDialog(VisualisationSettings.DirectionsLayerColor);
            VisualisationSettings.DirectionsLayerColor = selectedColor;

            DirectionsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(selectedColor);
        }

        private void ChangeTransitionsLayerColor(object value)
        {
            Color selectedColor = ShowColorPickerDialog(VisualisationSettings.TransitionsLayerColor);
            VisualisationSettings.TransitionsLayerColor = selectedColor;

            TransitionsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(selectedColor);
        }

        private void ChangePixelsLayerColor(object value)
        {
            Color selectedColor = ShowColorPickerDialog(VisualisationSettings.PixelsLayerColor);
            VisualisationSettings.PixelsLayerColor = selectedColor;

            PixelsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(selectedColor);
        }

        /// <summary>
        /// Always true, so the five picker commands are never disabled.
        /// </summary>
        private bool CanLayerColorPickerBeShown(object value)
        {
            return true;
        }

        private void SaveDefaultSettings(object value)
        {
            // Writes the colours chosen since the last save along with the rest of the application
            // settings; until then they exist only in memory.
            ApplicationSettingsService.PersistApplicationSettings();
            RhinoApp.WriteLine("Saved default settings.");
        }
        private bool CanDefaultSettingsBeSaved(object value)
        {
            return true;
        }

        /// <summary>
        /// Opens a modal Windows Forms colour dialog and returns the picked colour. currentColor is
        /// not loaded into the dialog; it is used only as the result when the dialog ends with
        /// anything other than OK.
        /// </summary>
        private Color ShowColorPickerDialog(Color currentColor)
        {
            using ColorDialog colorPicker = new()
            {
                AllowFullOpen = true, // Show custom color picker
                SolidColorOnly = true, // Only show solid colors
            };

            // ShowDialog blocks until the user closes the dialog, and the using declaration
            // disposes it when the method returns.
            if (colorPicker.ShowDialog() == DialogResult.OK)
            {
                return colorPicker.Color; // Return selected color
            }

            return currentColor; // Return current color if no change
        }

        /// <summary>
        /// Converts each stored System.Drawing colour to a brush with ColorConversionHelpers. The
        /// assignments go through the property setters, and so through SetProperty, rather than
        /// straight into the fields.
        /// </summary>
        private void InitializeColorPickers(VisualisationSettings visualisationSettings)
        {
            ToolpathsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(visualisationSettings.ToolpathsLayerColor);
            CurvesLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(visualisationSettings.CurvesLayerColor);
            DirectionsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(visualisationSettings.DirectionsLayerColor);
            TransitionsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(visualisationSettings.TransitionsLayerColor);
            PixelsLayerColor = ColorConversionHelpers.DColorToSolidColorBrush(visualisationSettings.PixelsLayerColor);
        }
    }
}
