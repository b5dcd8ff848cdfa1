using BrimeNex.Models.Helpers;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents the settings for a toolpath, including the layer height.
    /// </summary>
    public class ToolpathSettings : ValidationBase
    {
        private double layerHeight;
        private double layerWidth;

        /// <summary>
        /// Initializes a new instance of the ToolpathSettings class with the specified layer height and layer width.
        /// </summary>
        /// <param name="layerHeight">The layer height of the toolpath.</param>
        /// <param name="layerWidth">The layer width of the toolpath.</param>
        public ToolpathSettings(double layerHeight, double layerWidth)
        {
            // The backing fields are set directly, so no change notification is raised during
            // construction. Later LayerHeight changes notify Toolpath, which then recomputes its
            // layer count.
            this.layerHeight = layerHeight;
            this.layerWidth = layerWidth;
        }

        /// <summary>
        /// Gets or sets the layer height of the toolpath.
        /// </summary>
        public double LayerHeight
        {
            get { return layerHeight; }
            set { SetField(ref layerHeight, value, nameof(LayerHeight)); }
        }

        /// <summary>
        /// Gets or sets the layer width of the toolpath.
        /// </summary>
        public double LayerWidth
        {
            get { return layerWidth; }
            set { SetField(ref layerWidth, value, nameof(LayerWidth)); }
        }
    }
}
