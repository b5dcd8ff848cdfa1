/*
 * Turns points sampled on a Rhino curve into Pixel records whose rotation angles come from the
 * curve's tangent at each point. PointsToPixels maps each point through PointToPixel, which gets
 * angles from CalculateTangents. CalculateTangents takes the tangent at the nearest curve
 * parameter, rounds it and turns component pairs into arctangent angles. CalculateSegmentLength is
 * independent of the rest and picks a slice length that splits a curve into near-equal pieces.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Enumerations;
using Curve = Rhino.Geometry.Curve;

namespace BrimeNex.Models.Helpers
{
  public class GeneratePixelHelper
  {
    /// <summary>
    /// Returns one pixel per input point, in input order; an empty points array gives an empty
    /// list.
    /// </summary>
    public static List<Pixel> PointsToPixels(Curve polycurveSegment, Point3d[] points, bool rotatingZAxis, PixelType pixelType)
    {
      if (polycurveSegment == null)
      {
        throw new ArgumentNullException(nameof(polycurveSegment));
      }

      List<Pixel> pixels = new();
      foreach (Point3d point in points)
      {
        pixels.Add(PointToPixel(point, polycurveSegment, rotatingZAxis, pixelType));
      }
      return pixels;
    }

    public static Pixel PointToPixel(Point3d point, Curve polycurveSegment, bool rotatingZAxis, PixelType pixelType)
    {
      if (polycurveSegment == null)
      {
        throw new ArgumentNullException(nameof(polycurveSegment));
      }

      double rotationZ = 0;
      (double tx, double ty, double tz) = CalculateTangents(point, polycurveSegment);

      // Transition pixels keep only the heading tz; their X and Y tilts are cleared to zero.
      if (pixelType == PixelType.ToolpathTransitionPixel)
      {
        tx = 0;
        ty = 0;
      }
      // rotationZ mirrors tz only when rotatingZAxis is set, otherwise it stays 0.
      if (rotatingZAxis)
      {
        rotationZ = tz;
      }
      return new Pixel(pixelType, (float)point.X, (float)point.Y, (float)point.Z, tx, ty, tz, rotationZ, 0, 0);
    }

    /// <summary>
    /// When the leftover is at least half a slice, the slice is kept; otherwise the leftover is
    /// spread over the whole slices. Example: length 10, slice 3 gives remainder 1 &lt; 1.5,
    /// division 3, result 3 + 1/3 ≈ 3.333, which splits 10 into three equal parts. Length 11, slice
    /// 3 gives remainder 2 &gt;= 1.5, so 3 is returned. Length 1, slice 3 gives division 0, so 3 is
    /// returned.
    /// </summary>
    public static double CalculateSegmentLength(double curveLength, double sliceLength)
    {
      double remainder = curveLength % sliceLength;
      if (remainder >= sliceLength / 2)
      {
        return sliceLength;
      }
      else
      {
        var division = (int)(curveLength / sliceLength);
        var adjustedLength = division == 0 ? 0 : remainder / division;
        return sliceLength + adjustedLength;
      }
    }

    private static (double tx, double ty, double tz) CalculateTangents(Point3d point, Curve polycurveSegment)
    {
      if (polycurveSegment == null)
      {
        throw new ArgumentNullException(nameof(polycurveSegment));
      }

      double tx, ty, tz;
      // The bool result of ClosestPoint is discarded; only the parameter t of the nearest curve
      // point is used.
      _ = polycurveSegment.ClosestPoint(point, out double t);
      Vector3d tangent = polycurveSegment.TangentAt(t);
      // Rounding to four decimals turns tiny components into exact zeros, so the zero checks in
      // the angle helpers catch tangents that lie almost on an axis.
      double vectorX = Math.Round(tangent.X, 4);
      double vectorY = Math.Round(tangent.Y, 4);
      double vectorZ = Math.Round(tangent.Z, 4);

      tx = CalculateTX(vectorY, vectorZ);
      ty = CalculateTY(vectorX, vectorZ);
      tz = CalculateTZ(vectorX, vectorY);

      return (tx, ty, tz);
    }

    private static double CalculateTX(double vectorY, double vectorZ)
    {
      double tanX;
      // Atan of a ratio stays within (-π/2, π/2); if either component is zero the angle is 0.
      // Example: Y = 1, Z = 1 gives π/4.
      if (vectorZ != 0 && vectorY != 0)
      {
        tanX = Math.Atan(vectorZ / vectorY);
      }
      else
      {
        tanX = 0;
      }
      return tanX;
    }

    private static double CalculateTY(double vectorX, double vectorZ)
    {
      double tanY;
      if (vectorZ != 0 && vectorX != 0)
      {
        // Same ratio rule as CalculateTX, but the sign is flipped.
        tanY = Math.Atan(vectorZ / vectorX) * -1;

      }
      else
      {
        tanY = 0;
      }
      return tanY;
    }

    private static double CalculateTZ(double vectorX, double vectorY)
    {
      // Gives a heading over the full circle. Example: (-1, 1) gives atan(-1) = -π/4, then π is
      // added for X < 0 and Y > 0, giving 3π/4. (-1, -1) gives π/4 - π = -3π/4. A zero vector
      // matches no branch and returns 0.
      double tanZ = 0;
      if (vectorY != 0 && vectorX != 0)
      {
        tanZ = Math.Atan(vectorY / vectorX);
      }
      // Vectors lying on an axis get exact angles here, because the division above was skipped for
      // them.
      if (vectorX > 0 && vectorY == 0)
      {
        tanZ = 0;
      }
      else if (vectorX == 0 && vectorY > 0)
      {
        tanZ = Math.PI / 2;
      }
      else if (vectorX < 0 && vectorY == 0)
      {
        tanZ = Math.PI;
      }
      else if (vectorX == 0 && vectorY < 0)
      {
        tanZ = -Math.PI / 2;
      }
      else if (vectorX < 0)
      {
        if (vectorY > 0)
        {
          tanZ += Math.PI;
        }
        else
        {
          tanZ -= Math.PI;
        }
      }
      return tanZ;
    }
  }
}
