// Stand-in for Rhino's RhinoCommon (Rhino 8, a CAD system): the value types of Rhino.Geometry that the
// project uses, computing for real.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public struct Point3d
    {
        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point3d(Point3d point) : this(point.X, point.Y, point.Z)
        {
        }

        public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public double DistanceTo(Point3d other) => (this - other).Length;

        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator +(Point3d a, Vector3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator -(Point3d a, Vector3d b) => new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public bool Unitize()
        {
            var length = Length;
            if (length == 0)
            {
                return false;
            }
            this = this / length;
            return true;
        }

        /// <summary>Rotates the vector about an axis through the origin (Rodrigues' formula).</summary>
        public bool Rotate(double angleRadians, Vector3d rotationAxis)
        {
            if (!rotationAxis.Unitize())
            {
                return false;
            }
            var k = rotationAxis;
            var cos = Math.Cos(angleRadians);
            var sin = Math.Sin(angleRadians);
            var cross = new Vector3d(k.Y * Z - k.Z * Y, k.Z * X - k.X * Z, k.X * Y - k.Y * X);
            this = this * cos + cross * sin + k * (k * this * (1 - cos));
            return true;
        }

        public static Vector3d operator *(Vector3d v, double factor) => new Vector3d(v.X * factor, v.Y * factor, v.Z * factor);
        public static Vector3d operator *(double factor, Vector3d v) => v * factor;

        /// <summary>The dot product.</summary>
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d operator /(Vector3d v, double divisor) => new Vector3d(v.X / divisor, v.Y / divisor, v.Z / divisor);
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    }

    public struct Interval
    {
        public Interval(double t0, double t1)
        {
            T0 = t0;
            T1 = t1;
        }

        public double T0 { get; set; }
        public double T1 { get; set; }
    }

    public struct Line
    {
        public Line(Point3d from, Point3d to)
        {
            From = from;
            To = to;
        }

        public Line(double x0, double y0, double z0, double x1, double y1, double z1)
            : this(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1))
        {
        }

        public Point3d From { get; set; }
        public Point3d To { get; set; }
        public double FromX => From.X;
        public double FromY => From.Y;
        public double ToX => To.X;
        public double ToY => To.Y;
        public Vector3d Direction => To - From;
    }

    public struct Plane
    {
        /// <summary>A plane through origin whose X axis points at xPoint and which holds yPoint.</summary>
        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint)
        {
            Origin = origin;
            XAxis = xPoint - origin;
            XAxis.Unitize();
            var toY = yPoint - origin;
            YAxis = toY + XAxis * -(XAxis * toY);
            YAxis.Unitize();
        }

        public Point3d Origin { get; set; }
        public Vector3d XAxis;
        public Vector3d YAxis;

        public Point3d PointAt(double u, double v) => Origin + XAxis * u + YAxis * v;
    }

    public struct BoundingBox
    {
        public BoundingBox(Point3d min, Point3d max)
        {
            Min = min;
            Max = max;
        }

        public BoundingBox(IEnumerable<Point3d> points)
        {
            var list = points.ToList();
            if (list.Count == 0)
            {
                this = Empty;
                return;
            }
            Min = new Point3d(list.Min(p => p.X), list.Min(p => p.Y), list.Min(p => p.Z));
            Max = new Point3d(list.Max(p => p.X), list.Max(p => p.Y), list.Max(p => p.Z));
        }

        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
        public Point3d Min { get; set; }
        public Point3d Max { get; set; }
        /// <summary>
        /// Only the order of the corners is checked here. RhinoCommon's IsValid also fails a box
        /// with unset points, so a box built from Point3d.Unset counts as valid in this stub but
        /// not in Rhino.
        /// </summary>
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;

        public void Inflate(double xAmount, double yAmount, double zAmount)
        {
            Min = new Point3d(Min.X - xAmount, Min.Y - yAmount, Min.Z - zAmount);
            Max = new Point3d(Max.X + xAmount, Max.Y + yAmount, Max.Z + zAmount);
        }

        /// <summary>The eight corners: the bottom four counter-clockwise from Min, then the top four.</summary>
        public Point3d[] GetCorners()
        {
            var corners = new Point3d[8];
            for (var i = 0; i < 8; i++)
            {
                var x = i % 4 == 1 || i % 4 == 2 ? Max.X : Min.X;
                var y = i % 4 >= 2 ? Max.Y : Min.Y;
                corners[i] = new Point3d(x, y, i < 4 ? Min.Z : Max.Z);
            }
            return corners;
        }
    }

    public struct Circle
    {
        public Circle(Point3d center, double radius)
        {
            Center = center;
            Radius = radius;
        }

        public Point3d Center { get; set; }
        public double Radius { get; set; }
        public double Diameter => 2 * Radius;

        /// <summary>The plane of a circle lying level in the world's XY plane.</summary>
        public Plane Plane => new Plane(Center, Center + new Vector3d(1, 0, 0), Center + new Vector3d(0, 1, 0));

        /// <summary>The box of a circle lying level in the world's XY plane.</summary>
        public BoundingBox BoundingBox => new BoundingBox(
            new Point3d(Center.X - Radius, Center.Y - Radius, Center.Z),
            new Point3d(Center.X + Radius, Center.Y + Radius, Center.Z));
    }

    public struct Rectangle3d
    {
        private readonly double x0;
        private readonly double y0;
        private readonly double x1;
        private readonly double y1;

        /// <summary>The rectangle in the plane that has the two points, projected into it, at opposite corners.</summary>
        public Rectangle3d(Plane plane, Point3d cornerA, Point3d cornerB)
        {
            Plane = plane;
            var a = cornerA - plane.Origin;
            var b = cornerB - plane.Origin;
            x0 = a * plane.XAxis;
            y0 = a * plane.YAxis;
            x1 = b * plane.XAxis;
            y1 = b * plane.YAxis;
        }

        public Plane Plane { get; }

        /// <summary>The four corners and the first again, closing the rectangle.</summary>
        public Polyline ToPolyline() => new Polyline(new[]
        {
            Plane.PointAt(x0, y0), Plane.PointAt(x1, y0), Plane.PointAt(x1, y1), Plane.PointAt(x0, y1), Plane.PointAt(x0, y0)
        });
    }

    public class Polyline : List<Point3d>
    {
        public Polyline(IEnumerable<Point3d> points) : base(points)
        {
        }

        public Line[] GetSegments()
        {
            var segments = new Line[Math.Max(0, Count - 1)];
            for (var i = 0; i < segments.Length; i++)
            {
                segments[i] = new Line(this[i], this[i + 1]);
            }
            return segments;
        }
    }
}
