using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace BrimeNex.Models.PrintOrderModels.Subpaths
{
    using Curve = Rhino.Geometry.Curve;

    /// <summary>
    /// Represents the base class for all different subpaths in the print order.
    /// </summary>
    public abstract class SubpathBase
    {
        protected SubpathBase(Curve rhinoCurve)
        {
            // A null curve is rejected before PointAtStart and PointAtEnd are read from it.
            RhinoCurve = rhinoCurve ?? throw new ArgumentNullException(nameof(rhinoCurve));
            Pixels = new List<Pixel>();
            StartPoint = rhinoCurve.PointAtStart;
            EndPoint = rhinoCurve.PointAtEnd;
        }

        /// <summary>
        /// Gets or sets the RhinoCommon curve.
        /// </summary>
        public Curve RhinoCurve { get; set; }

        /// <summary>
        /// Gets or sets the list of pixels representing the subpath.
        /// </summary>
        public List<Pixel> Pixels { get; set; }

        /// <summary>
        /// Gets or sets the starting point of the subpath.
        /// </summary>
        public Point3d StartPoint { get; set; }

        /// <summary>
        /// Gets or sets the end point of the subpath.
        /// </summary>
        public Point3d EndPoint { get; set; }

        /// <summary>
        /// Gets the PrintSettings dependent pixel generation process.
        /// </summary>
        /// <param name="printSettings">The PrintSettings to consider at the generation process.</param>
        public abstract void GeneratePixels(PrintSettings printSettings);

        /// <summary>
        /// Generates the pixels of the subpath depending on the PrintSettings.
        /// </summary>
        /// <param name="sliceLength">The maximum slice length to consider at the generation process.</param>
        /// <param name="rotatingZAxis">Whether the manipulator rotates around the Z axis.</param>
        /// <param name="pixelType">The pixel type to set at the generated pixels (Normal | CurveTransition |
        /// SliceTransition | ToolpathTransition | NoObject)</param>
        protected void GeneratePixelsForSubPath(double sliceLength, bool rotatingZAxis, PixelType pixelType = PixelType.NormalPixel)
        {
            List<Point3d> pointsOnCurve = new List<Point3d>();

            // The segment length is derived from the curve length and the maximum slice length.
            double segmentLength = GeneratePixelHelper.CalculateSegmentLength(RhinoCurve.GetLength(), sliceLength);

            // If the curve cannot be divided, points stays null, and only the end point added
            // below produces a pixel.
            RhinoCurve.DivideByLength(segmentLength, false, out Point3d[] points);
            if (points != null)
            {
                pointsOnCurve.AddRange(points);
            }

            // The end point is always appended, so the curve's end always gets a pixel.
            pointsOnCurve.Add(RhinoCurve.PointAtEnd);

            // Pixels are appended, not replaced. Calling this again on the same subpath adds a
            // second set.
            Pixels.AddRange(GeneratePixelHelper.PointsToPixels(RhinoCurve, pointsOnCurve.ToArray(), rotatingZAxis, pixelType));
        }
    }
}
