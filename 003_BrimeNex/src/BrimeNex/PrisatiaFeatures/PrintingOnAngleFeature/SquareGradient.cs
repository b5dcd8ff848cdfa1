/*
 * Tilts the pixels that lie inside a rectangle by an amount that grows along a line. The
 * constructor keeps the line and the rectangle object's bounding box. CalculateGradientForPixels
 * projects each pixel in that box onto the line to get a factor from 0 to 1. The base Gradient
 * helpers turn that factor into added X and Y rotations. Any change that leaves a pixel's angles
 * out of range is undone.
 */
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Collections.Generic;

using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Services;
using System;

namespace BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature
{
  public class SquareGradient : Gradient
  {
    private readonly Line line;
    private readonly BoundingBox rectangleBox;

    public SquareGradient(double offsetX, double offsetY, double startVerticalGradient, double endVerticalGradient, IEnumerable<Guid> gradientGuids, Line line, RhinoObject rectangle, DrawArrowHead arrowHead) : base(offsetX, offsetY, startVerticalGradient, endVerticalGradient, gradientGuids)
    {
      this.line = line;
      this.rectangleBox = rectangle.Geometry.GetBoundingBox(true);
      this.ArrowHead = arrowHead;
    }

    public DrawArrowHead ArrowHead { get; }

    public override Guid[] Dispose()
    {
      return gradientGuids;
    }

    /// <summary>
    /// Tilts the pixels inside the rectangle (in plan), from nothing at the start of the line to the full offsets at its end.
    /// </summary>
    public override void CalculateGradientForPixels(IEnumerable<Pixel> pixels)
    {
      var directionX = this.line.ToX - this.line.FromX;
      var directionY = this.line.ToY - this.line.FromY;
      var squaredLength = directionX * directionX + directionY * directionY;
      var offsetX = MathService.DegreeToRadian(this.OffsetXDegrees);
      var offsetY = MathService.DegreeToRadian(this.OffsetYDegrees);

      foreach (var pixel in pixels)
      {
        // The test uses X and Y only, so Z is ignored, and pixels exactly on an edge count as
        // inside.
        if (pixel.X < this.rectangleBox.Min.X || pixel.X > this.rectangleBox.Max.X || pixel.Y < this.rectangleBox.Min.Y || pixel.Y > this.rectangleBox.Max.Y)
        {
          continue;
        }

        // The factor is the projection onto the line, clamped. For a line from (0,0) to (10,0),
        // the squared length is 100. A pixel at (4,3) gives 40/100 = 0.4, one at X = -2 gives 0,
        // and one at X = 15 gives 1.
        var gradient = Math.Clamp(((pixel.X - this.line.FromX) * directionX + (pixel.Y - this.line.FromY) * directionY) / squaredLength, 0, 1);
        var zGradient = this.CalculateVerticalGradient(pixel, this.rectangleBox);
        var oldRx = pixel.Rx;
        var oldRy = pixel.Ry;

        pixel.Rx += this.CalculateRxAddition(pixel, offsetX, offsetY, gradient, zGradient);
        pixel.Ry += this.CalculateRyAddition(pixel, offsetX, offsetY, gradient, zGradient);

        if (!this.AreAnglesInRange(pixel))
        {
          pixel.Rx = oldRx;
          pixel.Ry = oldRy;
        }
      }
    }
  }
}
