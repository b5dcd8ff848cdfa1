using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrimeNex.Models.Helpers;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents the toolpath for 3D printing, including the toolpath settings, slices, and object reference.
    /// This documents a desired object for the toolpath generator.
    /// </summary>
    public class Toolpath : ValidationBase
    {
        private double objectHeight;
        private int layerCount;
        private ToolpathSettings toolpathSettings;

        /// <summary>
        /// Initializes a new instance of the Toolpath class with the specified settings and object reference.
        /// </summary>
        /// <param name="toolpathSettings">The settings for the toolpath.</param>
        /// <param name="rhinoObjectReference">The object reference.</param>
        public Toolpath(ToolpathSettings toolpathSettings, ObjRef rhinoObjectReference)
        {
            // Null settings are rejected before the setter runs, because the setter subscribes to
            // the value unconditionally.
            ToolpathSettings = toolpathSettings ?? throw new ArgumentNullException(nameof(toolpathSettings));
            RhinoObjectReference = rhinoObjectReference ?? throw new ArgumentNullException(nameof(rhinoObjectReference));
            // The value is written to the field directly because ObjectHeight has no setter. It is
            // computed once and not updated if the object changes.
            objectHeight = CalcObjectHeight(rhinoObjectReference);
            // The quotient is truncated toward zero. Example: height 10.37 and layer height 0.5
            // give 20.74, so 20 layers.
            LayerCount = (int)(ObjectHeight / toolpathSettings.LayerHeight);
        }

        /// <summary>
        /// Gets or sets the toolpath settings.
        /// </summary>
        public ToolpathSettings ToolpathSettings
        {
            get { return toolpathSettings; }
            set
            {
                // The old instance is unsubscribed first, so a replaced settings object no longer
                // changes this layer count. Replacing the settings does not recompute LayerCount;
                // only a LayerHeight change on the current instance does.
                if (toolpathSettings != null)
                {
                    toolpathSettings.PropertyChanged -= ToolpathSettings_PropertyChanged;
                }

                toolpathSettings = value;
                toolpathSettings.PropertyChanged += ToolpathSettings_PropertyChanged;
            }
        }

        /// <summary>
        /// Gets or sets the list of slices.
        /// </summary>
        public List<Slice> Slices { get; set; }

        /// <summary>
        /// Gets or sets the object reference.
        /// </summary>
        public ObjRef RhinoObjectReference { get; set; }

        /// <summary>
        /// Gets the object height.
        /// </summary>
        public double ObjectHeight
        {
            get { return objectHeight; }
        }

        /// <summary>
        /// Gets the total layer count.
        /// </summary>
        public int LayerCount
        {
            get { return layerCount; }
            private set { SetField(ref layerCount, value, nameof(LayerCount)); }
        }

        /// <summary>
        /// Retrieves the pixels associated with the toolpath's slices and curves/subpaths.
        /// </summary>
        /// <returns>A list of pixels representing the toolpath.</returns>
        public List<Pixel> GetPixelsForToolpath()
        {
            // Slices must be assigned first; while it is null, this method throws. Pixels are
            // gathered in slice, curve, subpath order.
            List<Pixel> pixels = new List<Pixel>();

            foreach (var slice in Slices)
            {
                foreach (var curve in slice.Curves)
                {
                    foreach (var subpath in curve.Subpaths)
                    {
                        pixels.AddRange(subpath.Pixels);
                    }
                }
            }

            return pixels;
        }

        /// <summary>
        /// Calculates the height of the object.
        /// </summary>
        /// <param name="objectReference">The object reference.</param>
        /// <returns>The object height.</returns>
        private static double CalcObjectHeight(ObjRef objectReference)
        {
            int decimalPlaces = 2;
            // The bounding box is computed accurately, and the height is its Z extent rounded to
            // two decimals.
            BoundingBox boundingBox = objectReference.Geometry().GetBoundingBox(true);

            if (!boundingBox.IsValid)
            {
                throw new InvalidOperationException();
            }

            return Math.Round(boundingBox.Max.Z - boundingBox.Min.Z, decimalPlaces);
        }

        /// <summary>
        /// Collects the property changed event from the underlying ToolpathSettings and updates the layer count.
        /// </summary>
        private void ToolpathSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This name must match the one ToolpathSettings raises for LayerHeight. If the two
            // differ, LayerCount silently stops updating.
            if (e.PropertyName == "LayerHeight")
            {
                LayerCount = (int)(ObjectHeight / ToolpathSettings.LayerHeight);
            }
        }
    }
}
