/*
 * Adds a radial tilt to pixels around a center point. For each pixel it finds the angle and
 * distance of its XY offset from the center. It scales the configured X and Y offset angles by a
 * radial weight and by a vertical weight, then adds the result to the pixel's Rx and Ry. The
 * radial weight is 0 inside the inner circle, 1 beyond the outer circle and linear between them,
 * and can be inverted. The vertical weight comes from Gradient.CalculateVerticalGradient using the
 * outer circle's bounding box. Offsets are rotated by the pixel's Rz.
 */
using Rhino.Commands;
using Rhino.Geometry;
using System.Collections.Generic;

using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Services;
using System;

namespace BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature
{
  public class CircularGradient : Gradient
  {
    private Circle innerCircle;
    private Circle outerCircle;
    private Point3d centerPoint;
    private bool inversion;

    public CircularGradient(Circle innerCircle, Circle outerCircle, IEnumerable<Guid> gradientGuids, double offsetX, double offsetY, double startVerticalGradient, double endVerticalGradient, bool inversion, Point3d centerPoint) : base(offsetX, offsetY, startVerticalGradient, endVerticalGradient, gradientGuids)
    {
      this.outerCircle = outerCircle;
      this.innerCircle = innerCircle;
      this.Inversion = inversion;
      this.centerPoint = centerPoint;
    }

    public bool Inversion
    { get => inversion;
      set => SetField(ref inversion, value);
    }

    public override Guid[] Dispose()
    {
      return gradientGuids;
    }

    public override void CalculateGradientForPixels(IEnumerable<Pixel> pixels)
    {
      foreach (var pixel in pixels)
      {
        // Only X and Y offsets are used for the angle and radius; Z matters only to the vertical
        // weight.
        var deltaX = pixel.X - this.centerPoint.X;
        var deltaY = pixel.Y - this.centerPoint.Y;
        var angle = CalculateVectorAngle(pixel, deltaX, deltaY);
        var sin = Math.Sin(angle);
        var cos = Math.Cos(angle);
        var gradient = CalculateGradient(deltaX, deltaY);
        if (this.Inversion)
        {
          gradient = 1.0 - gradient;
        }
        var zGradient = this.CalculateVerticalGradient(pixel, this.outerCircle.BoundingBox);
        // Degrees are converted to radians here, and the offset is rotated by Rz the same way as
        // in Gradient.CalculateRxAddition. Example: a pixel due east of the center has angle 0, so
        // sin is 0 and Rx is unchanged, while Ry receives the whole rotated Y term.
        pixel.Rx += sin * gradient * (Math.Cos(pixel.Rz) * MathService.DegreeToRadian(this.OffsetXDegrees) + Math.Sin(pixel.Rz) * MathService.DegreeToRadian(this.OffsetYDegrees)) * zGradient;
        pixel.Ry += cos * gradient * (Math.Cos(pixel.Rz) * MathService.DegreeToRadian(this.OffsetYDegrees) - Math.Sin(pixel.Rz) * MathService.DegreeToRadian(this.OffsetXDegrees)) * zGradient;
      }
    }
    /// <summary>
    /// The result matches Math.Atan2(deltaY, deltaX) up to float precision. Example: (-1, 1) has a
    /// negative product, so the angle becomes π/2 - π/4 = π/4, plus π/2 gives 3π/4. At the center
    /// itself the pixel's Rx and Ry are reset to zero as a side effect.
    /// </summary>
    private double CalculateVectorAngle(Pixel pixel, double deltaX, double deltaY)
    {
      if (deltaX == 0 && deltaY == 0)
      {
        pixel.Rx = 0;
        pixel.Ry = 0;
        return 0;
      }
      if (deltaX == 0 || deltaY == 0)
      {
        return CalculateVectorAngleForExceptions(deltaX, deltaY);
      }

      var quadrantFactor = CalculateQuadrantFactor(deltaX, deltaY);

      var angle = (float)Math.Atan((float)Math.Abs(deltaY / deltaX));
      // In the second and fourth quadrants the angle to the axis is mirrored before the quadrant factor is added
      if (deltaX * deltaY < 0)
      {
        angle = (float)(Math.PI / 2) - angle;
      }
      return angle + quadrantFactor;
    }

    /// <summary>
    /// With deltaX = 0 the division gives ±infinity, so Atan returns ±π/2; on the negative X axis π
    /// is returned instead of atan(-0).
    /// </summary>
    private double CalculateVectorAngleForExceptions(double deltaX, double deltaY)
    {
      var angle = Math.Atan(deltaY / deltaX);
      if (deltaX < 0)
      {
        return Math.PI;
      }
      return angle;
    }

    /// <summary>
    /// The offset added to the folded angle: 0 for the first quadrant, π/2 for the second, -π for
    /// the third and -π/2 for the fourth.
    /// </summary>
    private double CalculateQuadrantFactor(double deltaX, double deltaY)
    {
      if (deltaX > 0 && deltaY > 0)
      {
        return 0;
      }
      if (deltaX < 0 && deltaY > 0)
      {
        return Math.PI / 2;
      }
      if (deltaX < 0 && deltaY < 0)
      {
        return -Math.PI;
      }
      return -Math.PI / 2;
    }

    private double CalculateGradient(double deltaX, double deltaY)
    {
      double gradient;
      var distanceFromCenterPoint = (float)Math.Sqrt((float)Math.Pow(deltaX, 2) + (float)Math.Pow(deltaY, 2));
      if (distanceFromCenterPoint <= innerCircle.Radius)
      {
        gradient = 0;
      }
      else if (distanceFromCenterPoint >= outerCircle.Radius)
      {
        gradient = 1;
      }
      else
      {
        // Example: inner radius 10, outer radius 20, distance 15 gives (15 - 10) / 10 = 0.5.
        gradient = (distanceFromCenterPoint - innerCircle.Radius) / (outerCircle.Radius - innerCircle.Radius);
      }
      return gradient;
    }
  }
}
