/*
 * Owns the current print order and keeps it in line with the application settings. At construction
 * it builds a new order from a deep copy of the saved print settings, applies the default gantry
 * robot print bed height and tool length, and colours and shows the visualisation layers as the
 * settings say. ClearData either resets the whole order the same way or only drops generated
 * slices and pixels, keeping the toolpaths. New toolpaths are added only when no toolpath in the
 * target collection refers to the same Rhino object id.
 */
using Rhino;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Services;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;
using ZenneTo.Services.Interfaces;
using ZenneTo.MVVM.Enumerations;
using System.Drawing;
using Rhino.DocObjects;
using BrimeNex.PrisatiaFeatures;
using Rhino.Geometry;

namespace ZenneTo.Services
{
    class PrintOrderDataAccessService : NotifyPropertyChangedBase, IPrintOrderDataAccessService
    {
        private PrintOrder printOrder;
        public PrintOrder PrintOrder
        {
            get
            {
                return printOrder;
            }
            private set
            {
                SetField(ref printOrder, value);
            }
        }
        public bool PrintingOnAnAngleFeatureIsEnabled { get; set; }
        public IApplicationSettingsService ApplicationSettingsService { get; }
        /// <summary>
        /// Both shortcuts are read through PrintOrder on every use, so they follow a replaced print
        /// order.
        /// </summary>
        private VisualisationLayers VisualisationLayers => PrintOrder.VisualisationLayers;
        private Features Features => PrintOrder.PrintSettings.Features;
        private bool isAddToolpathsCommandExecuting = false;

        public PrintOrderDataAccessService(IApplicationSettingsService applicationSettingsService)
        {
            this.ApplicationSettingsService = applicationSettingsService;
            InitializeNewPrintOrder(this.ApplicationSettingsService.ApplicationSettings.PrintSettings);
        }

        public void ClearData(bool clearAll = false)
        {

            if (clearAll)
            {
                // Full reset: the order is reset from the saved print settings, then all features,
                // and the gantry defaults are written after the feature reset so they end up as
                // the final values.
                PrintOrder.ResetPrintOrder(this.ApplicationSettingsService.ApplicationSettings.PrintSettings);
                Features.ResetAllFeatures();
                Features.GantryRobot.PrintbedHeight = this.ApplicationSettingsService.ApplicationSettings.DefaultPrintbedHeight;
                Features.GantryRobot.ToolLength = this.ApplicationSettingsService.ApplicationSettings.DefaultToolLength;
                // Layers are recoloured from the settings, dropping any colour or visibility
                // changed since.
                InitializeVisualisationLayers(this.ApplicationSettingsService.ApplicationSettings.VisualisationSettings);

            }
            else
            {
                // Partial clear: toolpaths stay, and only their slices and the order's pixels are
                // removed; a toolpath whose Slices is null is skipped.
                foreach (Toolpath toolpath in PrintOrder.Toolpaths)
                {
                    if (toolpath.Slices != null)
                    {
                        toolpath.Slices.Clear();
                    }
                }
                PrintOrder.Pixels.Clear();
            }
        }

        /// <summary>
        /// Command guard that refuses while isAddToolpathsCommandExecuting is true; the argument is
        /// not read.
        /// </summary>
        public bool CanToolpathsBeAdded(object value)
        {
            if (isAddToolpathsCommandExecuting)
                return false;
            return true;
        }

        /// <summary>
        /// Mutates the collection passed in and returns only the toolpaths actually added. Each
        /// accepted toolpath is added at once, so duplicates inside toolpathsToBeAdded are caught
        /// too: two toolpaths on the same object id add just the first.
        /// </summary>
        public List<Toolpath> AddNewToolpathsToPrintOrder(ObservableCollection<Toolpath> printOrderToolpaths, List<Toolpath> toolpathsToBeAdded)
        {
            List<Toolpath> toolpathsSuccessfullyAdded = new List<Toolpath>();
            foreach (Toolpath toolpath in toolpathsToBeAdded)
            {
                if (!IsRhinoObjectAlreadyInList(toolpath.RhinoObjectReference, printOrderToolpaths))
                {
                    printOrderToolpaths.Add(toolpath);
                    toolpathsSuccessfullyAdded.Add(toolpath);
                }
            }
            return toolpathsSuccessfullyAdded;
        }

        /// <summary>
        /// Compares by ObjectId only, so two references to the same Rhino object count as equal;
        /// each lookup scans the whole collection.
        /// </summary>
        private bool IsRhinoObjectAlreadyInList(Rhino.DocObjects.ObjRef rhinoObject, ObservableCollection<Toolpath> toolpaths)
        {
            foreach (Toolpath toolpath in toolpaths)
            {
                if (rhinoObject.ObjectId == toolpath.RhinoObjectReference.ObjectId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The gantry defaults come from ApplicationSettings directly and replace the values held
        /// in the copied print settings.
        /// </summary>
        private void InitializeNewPrintOrder(PrintSettings printSettings)
        {
            PrintOrder = new PrintOrder();
            //clones print settings, if this is not done, every change will be persisted to local file
            PrintOrder.PrintSettings = printSettings.DeepCopy();
            PrintOrder.PrintSettings.Features.GantryRobot.PrintbedHeight = ApplicationSettingsService.ApplicationSettings.DefaultPrintbedHeight;
            PrintOrder.PrintSettings.Features.GantryRobot.ToolLength = ApplicationSettingsService.ApplicationSettings.DefaultToolLength;
            InitializeVisualisationLayers(ApplicationSettingsService.ApplicationSettings.VisualisationSettings);
        }

        /// <summary>
        /// Copies colour and visibility for each of the five layers from the saved settings onto
        /// the current order's layers.
        /// </summary>
        private void InitializeVisualisationLayers(VisualisationSettings visualisationSettings)
        {
            VisualisationLayers.ToolpathLayer.Color = visualisationSettings.ToolpathsLayerColor;
            VisualisationLayers.ToolpathLayer.IsVisible = visualisationSettings.ToolpathsLayerIsEnabled;
            VisualisationLayers.CurvesLayer.Color = visualisationSettings.CurvesLayerColor;
            VisualisationLayers.CurvesLayer.IsVisible = visualisationSettings.CurvesLayerIsEnabled;
            VisualisationLayers.DirectionsLayer.Color = visualisationSettings.DirectionsLayerColor;
            VisualisationLayers.DirectionsLayer.IsVisible = visualisationSettings.DirectionLayerIsEnabled;
            VisualisationLayers.TransitionsLayer.Color = visualisationSettings.TransitionsLayerColor;
            VisualisationLayers.TransitionsLayer.IsVisible = visualisationSettings.TransitionLayerIsEnabled;
            VisualisationLayers.PixelsLayer.Color = visualisationSettings.PixelsLayerColor;
            VisualisationLayers.PixelsLayer.IsVisible = visualisationSettings.PixelsLayerIsEnabled;
        }

        /// <summary>
        /// Copies colour and visibility of each layer from another VisualisationLayers onto the
        /// current order's layers; the argument's layer objects themselves are not adopted.
        /// </summary>
        private void ResetVisualisationLayers(VisualisationLayers currentVisualisationLayers)
        {
            VisualisationLayers.ToolpathLayer.Color = currentVisualisationLayers.ToolpathLayer.Color;
            VisualisationLayers.ToolpathLayer.IsVisible = currentVisualisationLayers.ToolpathLayer.IsVisible;
            VisualisationLayers.CurvesLayer.Color = currentVisualisationLayers.CurvesLayer.Color;
            VisualisationLayers.CurvesLayer.IsVisible = currentVisualisationLayers.CurvesLayer.IsVisible;
            VisualisationLayers.DirectionsLayer.Color = currentVisualisationLayers.DirectionsLayer.Color;
            VisualisationLayers.DirectionsLayer.IsVisible = currentVisualisationLayers.DirectionsLayer.IsVisible;
            VisualisationLayers.TransitionsLayer.Color = currentVisualisationLayers.TransitionsLayer.Color;
            VisualisationLayers.TransitionsLayer.IsVisible = currentVisualisationLayers.TransitionsLayer.IsVisible;
            VisualisationLayers.PixelsLayer.Color = currentVisualisationLayers.PixelsLayer.Color;
            VisualisationLayers.PixelsLayer.IsVisible = currentVisualisationLayers.PixelsLayer.IsVisible;
        }
    }
}
