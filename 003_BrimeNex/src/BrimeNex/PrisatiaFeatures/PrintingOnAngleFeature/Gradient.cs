/*
 * Base for tilt gradients that add to pixel Rx and Ry. It holds X and Y offset angles in degrees,
 * a vertical start and end height, and the guids tied to the gradient. Subclasses implement
 * CalculateGradientForPixels and combine their own horizontal weight with
 * CalculateVerticalGradient. The helpers rotate the offsets by the pixel's Rz and test angles
 * against a ±30 degree window. Setters that go through SetField raise notifications and
 * validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Models.Helpers;
using BrimeNex.Services;


namespace BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature
{
  public abstract class Gradient : ValidationBase
  {   
    /// <summary>
    /// Copied into an array in the constructor; CircularGradient.Dispose hands these guids back to
    /// its caller.
    /// </summary>
    protected readonly Guid[] gradientGuids;
    private double offsetXDegrees;
    private double offsetYDegrees;
    private double startVerticalGradientValue;
    private double endVerticalGradientValue;
    private string gradientID;
    public abstract void CalculateGradientForPixels(IEnumerable<Pixel> pixels);

    public abstract Guid[] Dispose();
    public Gradient(double offsetX, double offsetY, double startVerticalGradient,
      double endVerticalGradient, IEnumerable<Guid> gradientGuids)
    {
      this.OffsetXDegrees = offsetX;
      this.OffsetYDegrees = offsetY;
      this.StartVerticalGradientValue = startVerticalGradient;
      this.EndVerticalGradientValue = endVerticalGradient;

      if (gradientGuids == null)
      {
        throw new NullReferenceException();
      }

      // First() throws on an empty sequence, so at least one guid is required; ToString relies on
      // this too.
      this.gradientGuids = gradientGuids.ToArray();
      // The ID is the short type name, a tab and the first guid, for example "CircularGradient\t
      // ID: " followed by the guid.
      var gradientType = GetType().ToString().Split('.');
      gradientID = $"{gradientType.Last()}\t ID: {gradientGuids.First()}";
    }

    public string GradientID { get => gradientID; set => gradientID = value; }
    public double OffsetXDegrees { get => offsetXDegrees; set => SetField(ref offsetXDegrees, value); }
    public double OffsetYDegrees { get => offsetYDegrees; set => SetField(ref offsetYDegrees, value); }
    public double StartVerticalGradientValue { get => startVerticalGradientValue; set => SetField(ref startVerticalGradientValue, value); }
    public double EndVerticalGradientValue { get => endVerticalGradientValue; set => SetField(ref endVerticalGradientValue, value); }

    public override string ToString()
    {
      return gradientGuids.First().ToString();
    }

    /// <summary>
    /// Both angles are converted to degrees and must lie within -30 to 30 inclusive.
    /// </summary>
    protected bool AreAnglesInRange(Pixel pixel)
    {
      var rx = MathService.RadianToDegree(pixel.Rx);
      var ry = MathService.RadianToDegree(pixel.Ry);

      if (rx < -30d || rx > 30d || ry < -30d || ry > 30d)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Rotates the offset pair by Rz: at Rz = 0, Rx gets offsetX; at Rz = π/2, Rx gets offsetY and
    /// Ry gets -offsetX.
    /// </summary>
    protected double CalculateRxAddition(Pixel pixel, double offsetX, double offsetY, double gradient, double zGradient)
    {
      return (Math.Cos(pixel.Rz) * offsetX + Math.Sin(pixel.Rz) * offsetY) * gradient * zGradient;
    }

    protected double CalculateRyAddition(Pixel pixel, double offsetX, double offsetY, double gradient, double zGradient)
    {
      return (Math.Cos(pixel.Rz) * offsetY - Math.Sin(pixel.Rz) * offsetX) * gradient * zGradient;
    }

    protected double CalculateVerticalGradient(Pixel pixel, BoundingBox bbox)
    {
      if (pixel is null)
      {
        throw new ArgumentNullException(nameof(pixel));
      }
      double zGradient = 0;

      // Equal start and end give full weight everywhere, as does any height past the end in the
      // direction from start to end.
      if (startVerticalGradientValue == endVerticalGradientValue ||
        (startVerticalGradientValue < endVerticalGradientValue && pixel.Z > endVerticalGradientValue) ||
        (startVerticalGradientValue > endVerticalGradientValue && pixel.Z < endVerticalGradientValue))
      {
        zGradient = 1;
      }
      else if ((pixel.Z >= startVerticalGradientValue && pixel.Z <= endVerticalGradientValue) ||
        (pixel.Z <= startVerticalGradientValue && pixel.Z >= endVerticalGradientValue))
      {
        // p0 and p1 share X and Y, so their distance is just |end - start|. Example: start 0, end
        // 10, Z 4 gives weight 0.4. Heights before the start keep weight 0.
        var deltaPixel = Math.Abs(pixel.Z - startVerticalGradientValue);
        var p0 = new Point3d(bbox.Max.X, bbox.Max.Y, startVerticalGradientValue);
        var p1 = new Point3d(bbox.Max.X, bbox.Max.Y, endVerticalGradientValue);
        var distance = (float)p0.DistanceTo(p1);
        zGradient = Math.Abs(deltaPixel / distance);
      }
      return zGradient;
    }
  }
}
