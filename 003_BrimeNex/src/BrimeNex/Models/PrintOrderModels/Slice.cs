using System;
using System.Collections.Generic;
using BrimeNex.Models.PrintOrderModels.Subpaths;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents a slice of a 3D model including its associated toolpath and curves.
    /// </summary>
    public class Slice
    {
        /// <summary>
        /// Initializes a new instance of the Slice class with the specified Z value and parent toolpath.
        /// </summary>
        /// <param name="zValue">The Z value of the slice.</param>
        /// <param name="parentToolpath">The parent toolpath of the slice.</param>
        public Slice(double zValue, Toolpath parentToolpath)
        {
            // A slice always has a parent; a null parent throws before any other member is set.
            ParentToolpath = parentToolpath ?? throw new ArgumentNullException(nameof(parentToolpath));
            Curves = new List<Curve>();
            // LayerIndex and TotalLayerCount are not set here and stay zero until they are
            // assigned.
            ZValue = zValue;
        }

        /// <summary>
        /// Gets or sets the parent toolpath of the slice.
        /// </summary>
        public Toolpath ParentToolpath { get; set; }

        /// <summary>
        /// Gets the collection of curves in the slice.
        /// </summary>
        public List<Curve> Curves { get; }

        /// <summary>
        /// Gets or sets the Z value of the slice.
        /// </summary>
        public double ZValue { get; set; }

        /// <summary>
        /// Gets or sets the layer index of the slice.
        /// </summary>
        public int LayerIndex { get; set; }

        /// <summary>
        /// Gets or sets the total count of layers in the slice's parent toolpath.
        /// </summary>
        public int TotalLayerCount { get; set; }

        /// <summary>
        /// Calculates the total length of all the curves.
        /// </summary>
        /// <returns>The total length of all the curves in the slice.</returns>
        public float GetCurvesLengthInMM()
        {
            // Lengths are summed in float, casting each curve's length. An empty slice returns 0.
            float length = 0;
            foreach (var curve in Curves)
            {
                length += (float)curve.RhinoCurve.GetLength();
            }
            return length;
        }
    }
}
