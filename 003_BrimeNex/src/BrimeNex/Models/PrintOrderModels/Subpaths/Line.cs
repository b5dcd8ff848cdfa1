/*
 * A straight-line subpath whose pixels come from the base routine, spaced by the line slice
 * length.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino.Geometry;
using System;

namespace BrimeNex.Models.PrintOrderModels.Subpaths
{
    using Curve = Rhino.Geometry.Curve;

    /// <summary>
    /// Represents a line subpath in the print order.
    /// </summary>
    public class Line : SubpathBase
    {
        public Line(Curve rhinoCurve) : base(rhinoCurve)
        {
        }

        public override void GeneratePixels(PrintSettings printSettings)
        {
            // Here null settings raise an ArgumentNullException before any pixel is added, whereas
            // the arc and NURBS variants read the settings directly.
            if (printSettings is null)
            {
                throw new ArgumentNullException(nameof(printSettings));
            }
            GeneratePixelsForSubPath(printSettings.LineSliceLength, printSettings.HasRotatingZAxis);
        }
    }
}
