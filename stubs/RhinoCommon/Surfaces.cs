// Stand-in for Rhino's RhinoCommon (Rhino 8, a CAD system): surfaces and solids. Only Rhino's own kernel can
// intersect them, so here Brep/Brep intersection answers as Rhino does when it finds nothing.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public class Brep : GeometryBase
    {
        private readonly List<Point3d> corners;

        public Brep(IEnumerable<Point3d> corners)
        {
            this.corners = corners.ToList();
        }

        public override bool HasBrepForm => true;

        public static Brep TryConvertBrep(GeometryBase geometry) => geometry as Brep;

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(corners);
    }

    public class PlaneSurface : GeometryBase
    {
        private Plane plane;
        private readonly Interval xExtents;
        private readonly Interval yExtents;

        public PlaneSurface(Plane plane, Interval xExtents, Interval yExtents)
        {
            this.plane = plane;
            this.xExtents = xExtents;
            this.yExtents = yExtents;
        }

        public override bool HasBrepForm => true;

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(GetCorners());

        public bool Translate(double x, double y, double z)
        {
            plane.Origin = plane.Origin + new Vector3d(x, y, z);
            return true;
        }

        public Brep ToBrep() => new Brep(GetCorners());

        private IEnumerable<Point3d> GetCorners()
        {
            yield return plane.PointAt(xExtents.T0, yExtents.T0);
            yield return plane.PointAt(xExtents.T1, yExtents.T0);
            yield return plane.PointAt(xExtents.T1, yExtents.T1);
            yield return plane.PointAt(xExtents.T0, yExtents.T1);
        }
    }

    /// <summary>The settings of Rhino's quad remesher.</summary>
    public class QuadRemeshParameters
    {
        public bool AdaptiveQuadCount { get; set; }
        public double AdaptiveSize { get; set; }
        public bool DetectHardEdges { get; set; }
        public int TargetQuadCount { get; set; }
    }

    public class Point : GeometryBase
    {
        public Point(Point3d location)
        {
            Location = location;
        }

        public Point3d Location { get; set; }

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Location, Location);
    }
}

namespace Rhino.Geometry.Intersect
{
    public static class Intersection
    {
        /// <summary>Only Rhino's kernel intersects breps: this answers as Rhino does when it finds no intersection.</summary>
        public static bool BrepBrep(Brep brepA, Brep brepB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            intersectionCurves = new Curve[0];
            intersectionPoints = new Point3d[0];
            return true;
        }
    }
}

namespace Rhino.Geometry
{
    /// <summary>A mesh. Only Rhino's kernel remeshes: QuadRemesh answers as Rhino does when it fails.</summary>
    public class Mesh : GeometryBase
    {
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;

        public Mesh QuadRemesh(QuadRemeshParameters parameters) => null;
    }

    /// <summary>A SubD. Only Rhino's kernel builds one: CreateFromMesh answers as Rhino does when it fails.</summary>
    public class SubD : GeometryBase
    {
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;

        public static SubD CreateFromMesh(Mesh mesh) => null;
    }

    public enum TextJustification
    {
        TopLeft = 262145
    }

    /// <summary>A text in the document, kept as it was given.</summary>
    public class TextEntity : GeometryBase
    {
        public string PlainText { get; set; }
        public Plane Plane { get; set; }
        public double TextHeight { get; set; }

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Plane.Origin, Plane.Origin);
    }
}
