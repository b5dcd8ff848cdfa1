/*
 * A NURBS subpath whose curve is split into pixels by the base routine, using the NURBS slice
 * length.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels.Subpaths
{
    using Curve = Rhino.Geometry.Curve;

    /// <summary>
    /// Represents a NURBS curve subpath in the print order.
    /// </summary>
    public class NurbsCurve : SubpathBase
    {
        public NurbsCurve(Curve rhinoCurve) : base(rhinoCurve)
        {
        }

        public override void GeneratePixels(PrintSettings printSettings)
        {
            // The explicit NormalPixel matches the base default, so this behaves like the other
            // curve subpaths.
            GeneratePixelsForSubPath(printSettings.NurbSliceLength, printSettings.HasRotatingZAxis,
                PixelType.NormalPixel);
        }
    }
}
