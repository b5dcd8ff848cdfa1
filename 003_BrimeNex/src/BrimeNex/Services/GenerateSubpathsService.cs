/*
 * Breaks every curve of every slice into subpaths, the line, arc and NURBS pieces that the pixel
 * step later samples. Before the loop, a travel line from the print's starting point is added to
 * the very first curve when that point lies more than 1 unit away from it. Inside the loop, each
 * curve that leads into the next slice of its toolpath is shortened at its end. It is then split
 * into pieces by its geometry, and its Transition, if set, is appended as its last subpath.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Models.PrintOrderModels.Subpaths;
using System;
using System.Diagnostics;
using System.Linq;

namespace BrimeNex.Services
{
    internal class GenerateSubpathsService
    {
        public static PrintOrder MakeSubpaths(PrintOrder printOrder)
        {
            var time = Stopwatch.StartNew();
            if (printOrder == null)
            {
                throw new ArgumentNullException(nameof(printOrder));
            }

            // Set layer start as starting point
            var firstCurve = printOrder.Toolpaths.First().Slices.First().Curves.First();
            firstCurve.RhinoCurve.ClosestPoint(printOrder.PrintSettings.StartingPoint, out double t);

            // Check to see if there need to be a transition from starting point to curve start item
            var distance = printOrder.PrintSettings.StartingPoint.DistanceTo(firstCurve.RhinoCurve.PointAt(t));
            // The distance is measured to the nearest point on the curve, but the travel line ends
            // at the curve's StartPoint. Because it is added before the loop builds this curve's
            // pieces, it precedes them in Subpaths.
            if (distance > 1) // More than 1mm from curve
            {
                // Create connection
                var movementToStart = new Rhino.Geometry.LineCurve(printOrder.PrintSettings.StartingPoint, firstCurve.StartPoint);
                var line = new Line(movementToStart);
                firstCurve.Subpaths.Add(line);
            }

            // Iterate through toolpaths
            foreach (var toolpath in printOrder.Toolpaths)
            {
                // Iterate through slices
                foreach (var slice in toolpath.Slices)
                {
                    // Iterate through curves
                    foreach (var curve in slice.Curves)
                    {
                        // Shorten closed curves to leave room for the slice transition within the same toolpath
                        if (curve.RhinoCurve.IsClosed &&
                            curve.Next != null &&
                            curve.ParentToolpath == curve.Next.ParentToolpath &&
                            curve.ParentSlice != curve.Next.ParentSlice)
                        {
                            CreateTransitionGap(curve, printOrder.PrintSettings.TransitionWidth);
                        }
                        // Create subpaths
                        GenerateSubpathsForCurve(curve);
                        // Move transition of curve to transferral to subpaths, only use if curve is going to be used
                        if (curve.Transition != null)
                        {
                            // Appending after the curve's own pieces makes the move to the next
                            // curve the last thing traversed. MakeTransitions sets no Transition
                            // for a curve without Next.
                            curve.Subpaths.Add(curve.Transition);
                        }
                    }
                }
            }
            time.Stop();
            printOrder.PrintOrderStatistics.ProcessTimePerSliceStep[SliceStatus.GeneratedSubpaths] = time.Elapsed;
            printOrder.SliceStatus = SliceStatus.GeneratedSubpaths;

            return printOrder;
        }

        private static void CreateTransitionGap(Curve curve, double transitionWidth)
        {
            if (curve.RhinoCurve.GetLength() <= transitionWidth)
            {
                return;
            }
            // A curve no longer than the gap is left whole. Example: length 50 with a width of 5
            // is split at length 45, and the first piece returned replaces the curve.
            // MakeTransitions places the EndPoint at that same length.
            var point = curve.RhinoCurve.PointAtLength(curve.RhinoCurve.GetLength() - transitionWidth);
            curve.RhinoCurve.ClosestPoint(point, out double t);
            var curves = curve.RhinoCurve.Split(t);
            curve.RhinoCurve = curves[0];
        }

        private static void GenerateSubpathsForCurve(Curve curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // Line, Arc and NurbsCurve resolve to the imported BrimeNex types, while Rhino types
            // are written out in full. PolyCurves are tested first, then polylines, and any other
            // curve becomes a single NurbsCurve subpath.
            var polyCurve = curve.RhinoCurve as Rhino.Geometry.PolyCurve;
            if (polyCurve != null)
            {
                GenerateSubpathsForPolyCurve(polyCurve, curve);
            }
            else if (curve.RhinoCurve.IsPolyline())
            {
                GenerateSubpathsForPolyLine(curve);
            }
            else
            {
                // All other curves
                curve.Subpaths.Add(new NurbsCurve(curve.RhinoCurve));
            }
        }

        private static void GenerateSubpathsForPolyCurve(Rhino.Geometry.PolyCurve polyCurve, Curve curve)
        {
            if (polyCurve == null)
            {
                throw new ArgumentNullException(nameof(polyCurve));
            }
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }
            // polyCurve is the same object as curve.RhinoCurve, so flattening changes the stored
            // curve. It also makes Explode return the innermost segments rather than nested
            // polycurves.
            polyCurve.RemoveNesting();
            var elementCurves = polyCurve.Explode();

            foreach (var element in elementCurves)
            {
                // Each polyline segment becomes its own Line. If the polyline cannot be extracted,
                // the element adds no subpath.
                if (element.IsPolyline())
                {
                    if (element.TryGetPolyline(out Rhino.Geometry.Polyline polyLine))
                    {
                        var lines = polyLine.GetSegments();
                        foreach (var item in lines)
                        {
                            curve.Subpaths.Add(new Line(new Rhino.Geometry.LineCurve(item)));
                        }
                    }
                }
                else if (element.IsLinear())
                {
                    curve.Subpaths.Add(new Line(element));
                }
                else if (element.IsArc())
                {
                    curve.Subpaths.Add(new Arc(element));
                }
                else
                {
                    curve.Subpaths.Add(new NurbsCurve(element));
                }
            }
        }

        private static void GenerateSubpathsForPolyLine(Curve curve)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            // Take polyline apart to its line elements
            if (curve.RhinoCurve.TryGetPolyline(out Rhino.Geometry.Polyline polyLine))
            {
                // As in the polycurve branch, each segment becomes one Line, and a failed
                // extraction adds nothing.
                var lines = polyLine.GetSegments();
                foreach (var item in lines)
                {
                    curve.Subpaths.Add(new Line(new Rhino.Geometry.LineCurve(item)));
                }
            }
        }
    }
}
