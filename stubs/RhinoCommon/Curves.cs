// Stand-in for Rhino's RhinoCommon (Rhino 8, a CAD system): curves. Every curve of this stand-in is made of
// straight segments (LineCurve, PolylineCurve, PolyCurve), and those compute for real. A curve's parameter
// runs over its corners: t = i + f lies on the segment from corner i to corner i + 1, a fraction f along it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum CurveOrientation
    {
        Undefined = 0,
        Clockwise = -1,
        CounterClockwise = 1
    }

    public abstract class GeometryBase
    {
        public virtual bool HasBrepForm => false;

        public abstract BoundingBox GetBoundingBox(bool accurate);
    }

    public abstract class Curve : GeometryBase
    {
        /// <summary>The corners of the curve, in order.</summary>
        internal abstract List<Point3d> Corners { get; }

        public Point3d PointAtStart => Corners.Count == 0 ? Point3d.Unset : Corners[0];
        public Point3d PointAtEnd => Corners.Count == 0 ? Point3d.Unset : Corners[^1];
        public bool IsClosed => Corners.Count > 2 && PointAtStart.DistanceTo(PointAtEnd) <= RhinoMath.ZeroTolerance;

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Corners);

        public double GetLength()
        {
            var length = 0.0;
            for (var i = 1; i < Corners.Count; i++)
            {
                length += Corners[i - 1].DistanceTo(Corners[i]);
            }
            return length;
        }

        public Point3d PointAt(double t)
        {
            var i = Math.Clamp((int)Math.Floor(t), 0, Corners.Count - 2);
            var f = Math.Clamp(t - i, 0, 1);
            return Corners[i] + (Corners[i + 1] - Corners[i]) * f;
        }

        public Vector3d TangentAt(double t)
        {
            var i = Math.Clamp((int)Math.Floor(t), 0, Corners.Count - 2);
            var tangent = Corners[i + 1] - Corners[i];
            tangent.Unitize();
            return tangent;
        }

        public Point3d PointAtLength(double length) => PointAt(ParameterAtLength(length));

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            t = 0;
            var closestDistance = double.MaxValue;
            for (var i = 0; i < Corners.Count - 1; i++)
            {
                var segment = Corners[i + 1] - Corners[i];
                var squaredLength = segment.X * segment.X + segment.Y * segment.Y + segment.Z * segment.Z;
                var toPoint = testPoint - Corners[i];
                var f = squaredLength == 0 ? 0 : Math.Clamp((toPoint.X * segment.X + toPoint.Y * segment.Y + toPoint.Z * segment.Z) / squaredLength, 0, 1);
                var distance = testPoint.DistanceTo(Corners[i] + segment * f);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    t = i + f;
                }
            }
            return true;
        }

        /// <summary>Points every segmentLength along the curve, the start only with includeEnds; null when none.</summary>
        public double[] DivideByLength(double segmentLength, bool includeEnds, out Point3d[] points)
        {
            var parameters = new List<double>();
            var length = GetLength();
            for (var distance = includeEnds ? 0 : segmentLength; distance < length - RhinoMath.ZeroTolerance; distance += segmentLength)
            {
                parameters.Add(ParameterAtLength(distance));
            }
            points = parameters.Count == 0 ? null : parameters.Select(PointAt).ToArray();
            return parameters.Count == 0 ? null : parameters.ToArray();
        }

        public Curve[] Split(double t)
        {
            var i = Math.Clamp((int)Math.Floor(t), 0, Corners.Count - 2);
            var splitPoint = PointAt(t);
            var first = Corners.Take(i + 1).Append(splitPoint).ToList();
            var second = Corners.Skip(i + 1).Prepend(splitPoint).ToList();
            return new Curve[] { new PolylineCurve(first), new PolylineCurve(second) };
        }

        /// <summary>Moves the start of a closed curve to the point at t.</summary>
        public bool ChangeClosedCurveSeam(double t)
        {
            if (!IsClosed)
            {
                return false;
            }
            var i = Math.Clamp((int)Math.Floor(t), 0, Corners.Count - 2);
            var seam = PointAt(t);
            var loop = Corners.Skip(i + 1).Concat(Corners.Skip(1).Take(i)).Prepend(seam).Append(seam).ToList();
            SetCorners(loop.Where((p, index) => index == 0 || p.DistanceTo(loop[index - 1]) > RhinoMath.ZeroTolerance).ToList());
            return true;
        }

        public bool Reverse()
        {
            SetCorners(Corners.AsEnumerable().Reverse().ToList());
            return true;
        }

        /// <summary>Orientation in the world's XY plane, from the curve's signed area.</summary>
        public CurveOrientation ClosedCurveOrientation()
        {
            if (!IsClosed)
            {
                return CurveOrientation.Undefined;
            }
            var area = 0.0;
            for (var i = 0; i < Corners.Count - 1; i++)
            {
                area += Corners[i].X * Corners[i + 1].Y - Corners[i + 1].X * Corners[i].Y;
            }
            return area > 0 ? CurveOrientation.CounterClockwise : area < 0 ? CurveOrientation.Clockwise : CurveOrientation.Undefined;
        }

        public bool IsPolyline() => true;

        public bool IsArc() => false;

        public bool IsLinear()
        {
            var direction = PointAtEnd - PointAtStart;
            direction.Unitize();
            return Corners.All(p =>
            {
                var offset = p - PointAtStart;
                var along = offset.X * direction.X + offset.Y * direction.Y + offset.Z * direction.Z;
                return (offset + direction * -along).Length <= RhinoMath.ZeroTolerance;
            });
        }

        public bool TryGetPolyline(out Polyline polyline)
        {
            polyline = new Polyline(Corners);
            return true;
        }

        /// <summary>Joining is left to Rhino's kernel: as when nothing joins, the curves come back as they were.</summary>
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
        {
            return inputCurves.ToArray();
        }

        internal abstract void SetCorners(List<Point3d> corners);

        private double ParameterAtLength(double length)
        {
            var travelled = 0.0;
            for (var i = 0; i < Corners.Count - 1; i++)
            {
                var segmentLength = Corners[i].DistanceTo(Corners[i + 1]);
                if (travelled + segmentLength >= length && segmentLength > 0)
                {
                    return i + Math.Max(0, length - travelled) / segmentLength;
                }
                travelled += segmentLength;
            }
            return Corners.Count - 1;
        }
    }

    public class PolylineCurve : Curve
    {
        private List<Point3d> corners;

        public PolylineCurve(IEnumerable<Point3d> points)
        {
            corners = points.ToList();
        }

        internal override List<Point3d> Corners => corners;

        internal override void SetCorners(List<Point3d> corners) => this.corners = corners;
    }

    public class LineCurve : Curve
    {
        private Line line;

        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to))
        {
        }

        public LineCurve(Line line)
        {
            this.line = line;
        }

        internal override List<Point3d> Corners => new List<Point3d> { line.From, line.To };

        internal override void SetCorners(List<Point3d> corners) => line = new Line(corners[0], corners[^1]);
    }

    public class PolyCurve : Curve
    {
        private readonly List<Curve> segments = new List<Curve>();

        internal override List<Point3d> Corners
        {
            get
            {
                var corners = new List<Point3d>();
                foreach (var segment in segments)
                {
                    corners.AddRange(corners.Count == 0 ? segment.Corners : segment.Corners.Skip(1));
                }
                return corners;
            }
        }

        public bool Append(Line line) => Append(new LineCurve(line));

        public bool Append(Curve curve)
        {
            segments.Add(curve);
            return true;
        }

        public Curve[] Explode() => segments.SelectMany(s => s is PolyCurve nested ? nested.Explode() : new[] { s }).ToArray();

        public bool RemoveNesting()
        {
            var flat = Explode();
            segments.Clear();
            segments.AddRange(flat);
            return true;
        }

        /// <summary>A reshaped polycurve keeps one line segment per pair of corners.</summary>
        internal override void SetCorners(List<Point3d> corners)
        {
            segments.Clear();
            for (var i = 0; i < corners.Count - 1; i++)
            {
                segments.Add(new LineCurve(corners[i], corners[i + 1]));
            }
        }
    }
}

namespace Rhino.Geometry
{
    /// <summary>A circle as a curve; as every curve of this stand-in it is made of straight segments, 64 of them.</summary>
    public class ArcCurve : Curve
    {
        private List<Point3d> corners;

        public ArcCurve(Circle circle)
        {
            corners = Enumerable.Range(0, 65).Select(i => circle.Plane.PointAt(
                circle.Radius * Math.Cos(2 * Math.PI * i / 64), circle.Radius * Math.Sin(2 * Math.PI * i / 64))).ToList();
        }

        internal override List<Point3d> Corners => corners;

        internal override void SetCorners(List<Point3d> corners) => this.corners = corners;
    }
}
