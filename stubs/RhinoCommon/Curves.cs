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
        private List<Point3d> corners;

        protected Curve(IEnumerable<Point3d> corners)
        {
            this.corners = corners.ToList();
        }

        /// <summary>The corners of the curve, in order.</summary>
        internal virtual List<Point3d> Corners => corners;

        public Point3d PointAtStart => Corners.Count == 0 ? Point3d.Unset : Corners[0];
        public Point3d PointAtEnd => Corners.Count == 0 ? Point3d.Unset : Corners[^1];
        public bool IsClosed => Corners.Count > 2 && PointAtStart.DistanceTo(PointAtEnd) <= RhinoMath.ZeroTolerance;

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Corners);

        public double GetLength()
        {
            var corners = Corners;
            var length = 0.0;
            for (var i = 1; i < corners.Count; i++)
            {
                length += corners[i - 1].DistanceTo(corners[i]);
            }
            return length;
        }

        public Point3d PointAt(double t)
        {
            var corners = Corners;
            var i = SegmentIndex(t, corners);
            var f = Math.Clamp(t - i, 0, 1);
            return corners[i] + (corners[i + 1] - corners[i]) * f;
        }

        public Vector3d TangentAt(double t)
        {
            var corners = Corners;
            var i = SegmentIndex(t, corners);
            var tangent = corners[i + 1] - corners[i];
            tangent.Unitize();
            return tangent;
        }

        public Point3d PointAtLength(double length) => PointAt(ParameterAtLength(length));

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            var corners = Corners;
            t = 0;
            var closestDistance = double.MaxValue;
            for (var i = 0; i < corners.Count - 1; i++)
            {
                var segment = corners[i + 1] - corners[i];
                var squaredLength = segment * segment;
                var f = squaredLength == 0 ? 0 : Math.Clamp((testPoint - corners[i]) * segment / squaredLength, 0, 1);
                var distance = testPoint.DistanceTo(corners[i] + segment * f);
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
            var corners = Corners;
            var i = SegmentIndex(t, corners);
            var splitPoint = PointAt(t);
            var first = corners.Take(i + 1).Append(splitPoint).ToList();
            var second = corners.Skip(i + 1).Prepend(splitPoint).ToList();
            return new Curve[] { new PolylineCurve(first), new PolylineCurve(second) };
        }

        /// <summary>Moves the start of a closed curve to the point at t.</summary>
        public bool ChangeClosedCurveSeam(double t)
        {
            if (!IsClosed)
            {
                return false;
            }
            var corners = Corners;
            var i = SegmentIndex(t, corners);
            var seam = PointAt(t);
            var loop = corners.Skip(i + 1).Concat(corners.Skip(1).Take(i)).Prepend(seam).Append(seam).ToList();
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
            var corners = Corners;
            var area = 0.0;
            for (var i = 0; i < corners.Count - 1; i++)
            {
                area += corners[i].X * corners[i + 1].Y - corners[i + 1].X * corners[i].Y;
            }
            return area > 0 ? CurveOrientation.CounterClockwise : area < 0 ? CurveOrientation.Clockwise : CurveOrientation.Undefined;
        }

        public bool IsPolyline() => true;

        public bool IsArc() => false;

        public bool IsLinear()
        {
            var start = PointAtStart;
            var direction = PointAtEnd - start;
            direction.Unitize();
            return Corners.All(p =>
            {
                var offset = p - start;
                return (offset + direction * -(offset * direction)).Length <= RhinoMath.ZeroTolerance;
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

        internal virtual void SetCorners(List<Point3d> corners) => this.corners = corners;

        /// <summary>The index of the segment that parameter t lies on.</summary>
        private static int SegmentIndex(double t, List<Point3d> corners) => Math.Clamp((int)Math.Floor(t), 0, corners.Count - 2);

        private double ParameterAtLength(double length)
        {
            var corners = Corners;
            var travelled = 0.0;
            for (var i = 0; i < corners.Count - 1; i++)
            {
                var segmentLength = corners[i].DistanceTo(corners[i + 1]);
                if (travelled + segmentLength >= length && segmentLength > 0)
                {
                    return i + Math.Max(0, length - travelled) / segmentLength;
                }
                travelled += segmentLength;
            }
            return corners.Count - 1;
        }
    }

    public class PolylineCurve : Curve
    {
        public PolylineCurve(IEnumerable<Point3d> points) : base(points)
        {
        }
    }

    public class LineCurve : Curve
    {
        public LineCurve(Point3d from, Point3d to) : base(new[] { from, to })
        {
        }

        public LineCurve(Line line) : this(line.From, line.To)
        {
        }
    }

    public class PolyCurve : Curve
    {
        private readonly List<Curve> segments = new List<Curve>();

        public PolyCurve() : base(Enumerable.Empty<Point3d>())
        {
        }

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
        public ArcCurve(Circle circle) : base(Enumerable.Range(0, 65).Select(i => circle.Plane.PointAt(
            circle.Radius * Math.Cos(2 * Math.PI * i / 64), circle.Radius * Math.Sin(2 * Math.PI * i / 64))))
        {
        }
    }
}
