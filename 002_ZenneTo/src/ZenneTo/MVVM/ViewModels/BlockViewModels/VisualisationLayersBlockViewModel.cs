/*
 * Lets the user recolor the five visualisation layers of the current print order and redraw the
 * Rhino document. At construction it builds WPF brushes from the System.Drawing colors saved in
 * the application settings. After that, each layer's color command opens a Windows Forms
 * ColorDialog. A chosen color is written onto the matching Rhino layer, the views are redrawn, and
 * the bound brush is replaced with one made from that layer's color. The saved settings colors are
 * only read here. Picked colors go to the Rhino layers only.
 */
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.Helpers;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels
{
    internal class VisualisationLayersBlockViewModel : ViewModelBase, IVisualisationLayersBlockViewModel
    {
        public VisualisationLayersBlockViewModel(IVisualisationLayersBlockView visualisationLayersBlockView, IPrintOrderDataAccessService printOrderDataAccessService, IRhinoInteractionService rhinoInteractionService, IApplicationSettingsService applicationSettingsService) : base(visualisationLayersBlockView)
        {
            PrintOrderDataAccessService = printOrderDataAccessService;
            RhinoInteractionService = rhinoInteractionService;
            ApplicationSettingsService = applicationSettingsService;

            // InitLayerColors reads ApplicationSettings through ApplicationSettingsService, so the
            // services must be assigned above before this call.
            InitLayerColors();

            // All five color commands share one CanExecute that always returns true, so the
            // buttons are never disabled.
            ToolpathsLayerColorPickerCommand = new RelayCommand(ChangeToolpathsLayerColor, CanLayerColorPickerBeShown);
            CurvesLayerColorPickerCommand = new RelayCommand(ChangeCurvesLayerColor, CanLayerColorPickerBeShown);
            DirectionsLayerColorPickerCommand = new RelayCommand(ChangeDirectionsLayerColor, CanLayerColorPickerBeShown);
            TransitionsLayerColorPickerCommand = new RelayCommand(ChangeTransitionsLayerColor, CanLayerColorPickerBeShown);
            PixelsLayerColorPickerCommand = new RelayCommand(ChangePixelsLayerColor, CanLayerColorPickerBeShown);

            RedrawRhinoDocumentCommand = new RelayCommand(RedrawRhinoDocument, CanRhinoDocumentBeRedrawn);
        }

        /// <summary>
        /// This is read through the service on every access, so a settings object the service
        /// replaces is picked up the next time.
        /// </summary>
        public ApplicationSettings ApplicationSettings => ApplicationSettingsService.ApplicationSettings;
        public ICommand ToolpathsLayerColorPickerCommand { get; }
        public ICommand CurvesLayerColorPickerCommand { get; }
        public ICommand DirectionsLayerColorPickerCommand { get; }
        public ICommand TransitionsLayerColorPickerCommand { get; }
        public ICommand PixelsLayerColorPickerCommand { get; }
        public ICommand RedrawRhinoDocumentCommand { get; }


        /// <summary>
        /// This is resolved on every access, so the color commands act on whichever print order the
        /// service holds when a button is pressed.
        /// </summary>
        public PrintOrder PrintOrder => PrintOrderDataAccessService.PrintOrder;

        private SolidColorBrush toolpathsLayerColor;
        public SolidColorBrush ToolpathsLayerColor
        {
            get => toolpathsLayerColor;
            set => SetProperty(value, ref toolpathsLayerColor);
        }

        private SolidColorBrush curvesLayerColor;
        public SolidColorBrush CurvesLayerColor
        {
            get => curvesLayerColor;
            set => SetProperty(value, ref curvesLayerColor);
        }

        private SolidColorBrush directionsLayerColor;
        public SolidColorBrush DirectionsLayerColor
        {
            get => directionsLayerColor;
            set => SetProperty(value, ref directionsLayerColor);
        }

        private SolidColorBrush transitionsLayerColor;
        public SolidColorBrush TransitionsLayerColor
        {
            get => transitionsLayerColor;
            set => SetProperty(value, ref transitionsLayerColor);
        }

        private SolidColorBrush pixelsLayerColor;
        public SolidColorBrush PixelsLayerColor
        {
            get => pixelsLayerColor;
            set => SetProperty(value, ref pixelsLayerColor);
        }

        private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }
        private IRhinoInteractionService RhinoInteractionService { get; }
        private IApplicationSettingsService ApplicationSettingsService { get; }


        private void ChangeToolpathsLayerColor(object value)
        {
            // Runs while the modal dialog is open. The brush is assigned only after the dialog
            // closes.
            ToolpathsLayerColor = SetLayerColor(PrintOrder.VisualisationLayers.ToolpathLayer);
        }
        private void ChangeCurvesLayerColor(object value)
        {
            CurvesLayerColor = SetLayerColor(PrintOrder.VisualisationLayers.CurvesLayer);
        }
        private void ChangeDirectionsLayerColor(object value)
        {
            DirectionsLayerColor = SetLayerColor(PrintOrder.VisualisationLayers.DirectionsLayer);
        }
        private void ChangeTransitionsLayerColor(object value)
        {
            TransitionsLayerColor = SetLayerColor(PrintOrder.VisualisationLayers.TransitionsLayer);
        }
        private void ChangePixelsLayerColor(object value)
        {
            PixelsLayerColor = SetLayerColor(PrintOrder.VisualisationLayers.PixelsLayer);
        }

        private void RedrawRhinoDocument(object value)
        {
            // Redraws all views of the document held by the interaction service, without changing
            // any layer.
            RhinoInteractionService.RhinoDocument.Views.Redraw();
        }
        private bool CanLayerColorPickerBeShown(object value)
        {
            return true;
        }
        private bool CanRhinoDocumentBeRedrawn(object value)
        {
            return true;
        }

        /// <summary>
        /// Show Color dialog and return user's choice or an empty color
        /// </summary>
        /// <returns>User's choice or Color.Empty.</returns>
        private Color ShowColorPickerDialog()
        {
            using ColorDialog colorDialog = new ColorDialog
            {
                AllowFullOpen = true,
                SolidColorOnly = true
            };

            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                return colorDialog.Color;
            }
            return Color.Empty;
        }
        private void InitLayerColors()
        {
            // Each brush is made once here. Later edits to VisualisationSettings colors are not
            // reflected in these brushes.
            ToolpathsLayerColor = ApplicationSettings.VisualisationSettings.ToolpathsLayerColor.DColorToSolidColorBrush();
            CurvesLayerColor = ApplicationSettings.VisualisationSettings.CurvesLayerColor.DColorToSolidColorBrush();
            DirectionsLayerColor = ApplicationSettings.VisualisationSettings.DirectionsLayerColor.DColorToSolidColorBrush();
            TransitionsLayerColor = ApplicationSettings.VisualisationSettings.TransitionsLayerColor.DColorToSolidColorBrush();
            PixelsLayerColor = ApplicationSettings.VisualisationSettings.PixelsLayerColor.DColorToSolidColorBrush();
        }
        private SolidColorBrush SetLayerColor(Rhino.DocObjects.Layer layer)
        {
            Color colorToSet = ShowColorPickerDialog();
            // Color.Empty marks a cancelled dialog. A real pick such as black is not empty, so
            // black is still applied.
            if (!colorToSet.IsEmpty)
            {
                layer.Color = colorToSet;
                // The redraw makes the viewports show the new layer color right away, not at the
                // next redraw.
                RhinoInteractionService.RhinoDocument.Views.Redraw();
            }

            // The brush is always rebuilt from the layer's own color. After a cancel it therefore
            // shows the layer's current color, which can differ from the color loaded from
            // settings at startup.
            return new SolidColorBrush(layer.Color.ToMediaColor());
        }
    }
}
