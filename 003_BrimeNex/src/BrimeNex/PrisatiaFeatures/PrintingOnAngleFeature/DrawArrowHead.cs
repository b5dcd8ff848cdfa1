/*
 * Builds a flat triangular arrowhead polyline at the end of a line, and picks a base size from the
 * document's unit system. The ArrowHead and ArrowHeadId properties only store values assigned by
 * callers.
 */
using Rhino.Geometry;
using Rhino;
using System;
using System.Collections.Generic;

namespace BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature
{
  public class DrawArrowHead
  {
    private Polyline arrowHead;
    private Guid arrowHeadId;
    public DrawArrowHead()
    {
    }

    public Polyline ArrowHead
    {
      get
      {
        return this.arrowHead;
      }

      set
      {
        this.arrowHead = value;
      }
    }
    public Guid ArrowHeadId
    {
      get
      {
        return this.arrowHeadId;
      }

      set
      {
        this.arrowHeadId = value;
      }
    }

    public Polyline CreateArrowhead(Line line, double size)
    {
      // The line is projected to Z = 0, so the arrowhead always lies in the XY plane whatever the
      // line's heights.
      var lineWithoutZ = new Line(line.FromX, line.FromY, 0, line.ToX, line.ToY, 0);

      var direction = lineWithoutZ.Direction;
      direction.Unitize();

      // The base center sits size back from the tip, and each corner is offset size/2 sideways.
      // Example: a line to (10, 0) along +X with size 2 gives base (8, 0) and corners (8, 1) and
      // (8, -1).
      var start = lineWithoutZ.To - direction * size;

      var directionA = direction;
      directionA.Rotate(Math.PI / 2, Vector3d.ZAxis);
      var firstSide = start + directionA * size / 2;

      var directionB = direction;
      directionB.Rotate(-Math.PI / 2, Vector3d.ZAxis);
      var secondSide = start + directionB * size / 2;

      // Repeating the first corner closes the triangle.
      var arrowPoints = new List<Point3d> { firstSide, lineWithoutZ.To, secondSide, firstSide };
      return new Polyline(arrowPoints);
    }
    public double GetBaseArrowSize(RhinoDoc doc)
    {
      // Unit systems not listed fall back to 1.
      switch (doc.ModelUnitSystem)
      {
        case Rhino.UnitSystem.Millimeters:
          return 0.04;
        case Rhino.UnitSystem.Centimeters:
          return 0.4;
        case Rhino.UnitSystem.Meters:
          return 4;
        case Rhino.UnitSystem.Inches:
          return 0.15;
        default:
          return 1;
      }
    }
  }
}
