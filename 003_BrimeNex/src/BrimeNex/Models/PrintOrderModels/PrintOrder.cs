using System.Collections.Generic;
using System.Collections.ObjectModel;
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents a print order, managing the collection of toolpaths (both sliced and unsliced) and other related print information.
    /// Inherits from ValidationBase to provide property change notifications.
    /// </summary>
    public class PrintOrder : ValidationBase
    {
        private SliceStatus sliceStatus;
        private PrintSettings printSettings;
        private PrintOrderStatistics printOrderStatistics;
        private VisualisationLayers visualisationLayers;
        private ObservableCollection<Toolpath> toolpaths;
        private ObservableCollection<Toolpath> unslicedToolpaths;

        /// <summary>
        /// Initializes a new instance of the PrintOrder class.
        /// </summary>
        public PrintOrder()
        {
            // The collections are created here and kept for the object's lifetime. Their setters
            // are private, and ResetPrintOrder clears them in place, so bound views keep the same
            // instances.
            Toolpaths = new ObservableCollection<Toolpath>();
            UnslicedToolpaths = new ObservableCollection<Toolpath>();
            Pixels = new List<Pixel>();
            SliceStatus = SliceStatus.StartingProcess;
            // The statistics hold a reference back to this order and read its collections when
            // updated.
            PrintOrderStatistics = new PrintOrderStatistics(this);
            VisualisationLayers = new VisualisationLayers();
        }

        /// <summary>
        /// Initializes a new instance of the PrintOrder class with specified Rhino document and toolpath settings.
        /// </summary>
        /// <param name="doc">The Rhino document to use.</param>
        /// <param name="toolpathSettings">The settings for the toolpath.</param>
        /// <param name="settings">The print settings.</param>
        /// <remarks>
        /// Initializes a new instance of the PrintOrder class with the specified Rhino document, toolpath settings, and print settings.
        /// </remarks>
        public PrintOrder(RhinoDoc doc, ToolpathSettings toolpathSettings, PrintSettings settings) : this()
        {
            // All unsliced toolpaths share the one toolpathSettings instance, so a later change to
            // it, such as a new layer height, reaches every toolpath.
            PrintSettings = settings;

            // There is one toolpath per document object, in document enumeration order. Toolpath's
            // constructor throws for an object with an invalid bounding box, and that aborts this
            // whole constructor.
            foreach (var currentObject in doc.Objects)
            {
                UnslicedToolpaths.Add(new Toolpath(toolpathSettings, new ObjRef(currentObject)));
            }
        }

        /// <summary>
        /// Gets or sets the collection of sliced toolpaths.
        /// </summary>
        public ObservableCollection<Toolpath> Toolpaths
        {
            get { return toolpaths; }
            private set { SetField(ref toolpaths, value, nameof(Toolpaths)); }
        }

        /// <summary>
        /// Gets or sets the collection of unsliced toolpaths.
        /// </summary>
        public ObservableCollection<Toolpath> UnslicedToolpaths
        {
            get { return unslicedToolpaths; }
            private set { SetField(ref unslicedToolpaths, value, nameof(UnslicedToolpaths)); }
        }

        /// <summary>
        /// Gets the list of pixels in the print order.
        /// </summary>
        public List<Pixel> Pixels { get; }

        /// <summary>
        /// Gets or sets the current slice status.
        /// </summary>
        public SliceStatus SliceStatus
        {
            get { return sliceStatus; }
            set { SetField(ref sliceStatus, value, nameof(SliceStatus)); }
        }

        /// <summary>
        /// Gets or sets the print settings for the print order.
        /// </summary>
        public PrintSettings PrintSettings
        {
            get { return printSettings; }
            set { SetField(ref printSettings, value, nameof(PrintSettings)); }
        }

        /// <summary>
        /// Gets or sets the print order statistics.
        /// </summary>
        public PrintOrderStatistics PrintOrderStatistics
        {
            get { return printOrderStatistics; }
            set { SetField(ref printOrderStatistics, value, nameof(PrintOrderStatistics)); }
        }

        /// <summary>
        /// Gets or sets the visualization layers in Rhino.
        /// </summary>
        public VisualisationLayers VisualisationLayers
        {
            get { return visualisationLayers; }
            set { SetField(ref visualisationLayers, value, nameof(VisualisationLayers)); }
        }

        /// <summary>
        /// Adds a range of toolpaths to the print order.
        /// </summary>
        /// <param name="collection">The collection of toolpaths to add.</param>
        public void AddRangeToolpaths(IEnumerable<Toolpath> collection)
        {
            // Items are added one by one, so each one raises its own collection change
            // notification.
            foreach (var toolpath in collection)
            {
                Toolpaths.Add(toolpath);
            }
        }

        /// <summary>
        /// Resets the print order to its initial state using the provided new print settings.
        /// </summary>
        /// <param name="newPrintSettings">The new print settings to apply.</param>
        public void ResetPrintOrder(PrintSettings newPrintSettings)
        {
            // The collections are cleared in place instead of being replaced, which keeps the same
            // instances for anything bound to them.
            Toolpaths.Clear();
            UnslicedToolpaths.Clear();
            Pixels.Clear();

            // The settings are copied so later edits to the caller's object do not change this
            // order. The copy has fresh features and is detached from the starting point object.
            // Its starting point is then reset to the origin.
            PrintSettings = newPrintSettings.DeepCopy();
            PrintSettings.StartingPoint = new Point3d();
            // The statistics are recreated after the collections are cleared, so counts and
            // per-step times start from zero.
            PrintOrderStatistics = new PrintOrderStatistics(this);
        }

    }
}
