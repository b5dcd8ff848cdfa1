/*
 * An arc subpath whose curve is split into pixels by the shared base routine, spaced by the
 * arc-specific slice length.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels.Subpaths
{
    using Curve = Rhino.Geometry.Curve;

    /// <summary>
    /// Represents an arc subpath in the print order.
    /// </summary>
    public class Arc : SubpathBase
    {
        public Arc(Curve rhinoCurve) : base(rhinoCurve)
        {
        }

        public override void GeneratePixels(PrintSettings printSettings)
        {
            // No pixel type is passed, so the base default NormalPixel applies.
            GeneratePixelsForSubPath(printSettings.ArcSliceLength, printSettings.HasRotatingZAxis);
        }
    }
}
