using System;
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels.Subpaths
{
    using Curve = Rhino.Geometry.Curve;

    /// <summary>
    /// Provides the properties for different derived transition types.
    /// </summary>
    public abstract class TransitionBase : SubpathBase
    {
        protected TransitionBase(Curve rhinoCurve, Point3d startPoint, Point3d endPoint,
            double jumpHeight) : base(rhinoCurve)
        {
            // The base constructor takes start and end from the empty placeholder curve. These
            // assignments must come after it so they replace those values.
            StartPoint = startPoint;
            EndPoint = endPoint;
            JumpHeight = jumpHeight;
        }

        public double JumpHeight { get; set; }

        public abstract void GenerateTransition(PrintOrder printOrder);

        /// <summary>
        /// Generates the pixels for a given transition part.
        /// </summary>
        /// <param name="printSettings">Reference to printSettings to set length much it needs. (Feature)</param>
        /// <param name="pixelType">The PixelType to set the pixel given (CurveTransition | SliceTransition | ToolpathTransition).</param>
        protected void GenerateTransitionPixels(PrintSettings printSettings, PixelType pixelType)
        {
            // RhinoCurve must be a PolyCurve, as set by GenerateTransition. There is one pixel per
            // segment, at its end, so the transition's start point gets none.
            PolyCurve transitionCurve = RhinoCurve as PolyCurve ?? throw new ArgumentException();

            foreach (var currentCurve in transitionCurve.Explode())
            {
                Pixels.Add(GeneratePixelHelper.PointToPixel(currentCurve.PointAtEnd, currentCurve, printSettings.HasRotatingZAxis, pixelType));
            }
        }


    }
}
