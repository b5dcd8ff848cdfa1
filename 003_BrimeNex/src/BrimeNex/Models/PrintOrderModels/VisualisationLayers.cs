using BrimeNex.Models.Helpers;
using Rhino.DocObjects;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents the visualization layers used for displaying toolpaths and curves, directions, pixels and transitions in Rhino.
    /// </summary>
    public class VisualisationLayers : NotifyPropertyChangedBase
    {
        private Layer toolpathsLayer;
        private Layer curvesLayer;
        private Layer directionsLayer;
        private Layer transitionsLayer;
        private Layer pixelsLayer;

        /// <summary>
        /// Initializes a new instance of the VisualisationLayers class.
        /// </summary>
        public VisualisationLayers()
        {
            // Each layer starts as a new Layer with default properties. This class does not add
            // any of them to a document.
            ToolpathLayer = new Layer();
            CurvesLayer = new Layer();
            DirectionsLayer = new Layer();
            TransitionsLayer = new Layer();
            PixelsLayer = new Layer();
        }

        /// <summary>
        /// Gets or sets the toolpath layer in Rhino.
        /// </summary>
        public Layer ToolpathLayer
        {
            // The field is named toolpathsLayer, but notifications carry the property name
            // ToolpathLayer, and that is the name bindings must use.
            get { return toolpathsLayer; }
            set { SetField(ref toolpathsLayer, value, nameof(ToolpathLayer)); }
        }

        /// <summary>
        /// Gets or sets the curves layer in Rhino.
        /// </summary>
        public Layer CurvesLayer
        {
            get { return curvesLayer; }
            set { SetField(ref curvesLayer, value, nameof(CurvesLayer)); }
        }

        /// <summary>
        /// Gets or sets the directions layer in Rhino.
        /// </summary>
        public Layer DirectionsLayer
        {
            get { return directionsLayer; }
            set { SetField(ref directionsLayer, value, nameof(DirectionsLayer)); }
        }

        /// <summary>
        /// Gets or sets the transitions layer in Rhino.
        /// </summary>
        public Layer TransitionsLayer
        {
            get { return transitionsLayer; }
            set { SetField(ref transitionsLayer, value, nameof(TransitionsLayer)); }
        }

        /// <summary>
        /// Gets or sets the pixels layer in Rhino.
        /// </summary>
        public Layer PixelsLayer
        {
            get { return pixelsLayer; }
            set { SetField(ref pixelsLayer, value, nameof(PixelsLayer)); }
        }
    }
}
