/*
 * Gives every curve that has a successor a transition to the next curve's start. For each such
 * curve, the closed-curve seam is first moved to its StartPoint. The kind of transition is then
 * chosen from where the next curve lies, the curve's EndPoint is placed, and the transition is
 * generated from the print order. The elapsed time and the GeneratedTransitions status are
 * recorded at the end.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Models.PrintOrderModels.Subpaths;
using System;
using System.Linq;
using System.Diagnostics;

namespace BrimeNex.Services
{
    internal class GenerateTransitionsService
    {
        public static PrintOrder MakeTransitions(PrintOrder printOrder)
        {
            var time = Stopwatch.StartNew();
            if (printOrder == null)
            {
                throw new ArgumentNullException(nameof(printOrder));
            }
            foreach (var toolpath in printOrder.Toolpaths)
            {
                foreach (var slice in toolpath.Slices)
                {
                    foreach (var curve in slice.Curves)
                    {
                        if (curve.Next != null)
                        {
                            // The seam is moved first so that the lengths below are measured from
                            // the curve's start. The success result of the seam change is not
                            // checked.
                            SetSeamToCurvesStartpoint(curve);

                            // The last curve of the toolpath's last slice gets a
                            // ToolpathTransition that starts at its full end.
                            if (curve == toolpath.Slices.Last().Curves.Last())
                            {
                                curve.EndPoint = curve.RhinoCurve.PointAtLength(curve.RhinoCurve.GetLength());
                                curve.Transition = new ToolpathTransition(curve.EndPoint, curve.Next.StartPoint, toolpath.ToolpathSettings.LayerHeight);
                            }
                            // If in same toolpath but next slice
                            else if (AreCurvesInSameToolpath(curve, curve.Next) && !AreCurvesInSameSlice(curve, curve.Next))
                            {
                                // A curve no longer than the transition width keeps its whole length, as GenerateSubpathsService cuts no gap in it
                                var curveLength = curve.RhinoCurve.GetLength();
                                // Example: with a width of 5, a curve of length 50 ends at 45,
                                // while one of length 4 ends at 4.
                                curve.EndPoint = curve.RhinoCurve.PointAtLength(curveLength > printOrder.PrintSettings.TransitionWidth ? curveLength - printOrder.PrintSettings.TransitionWidth : curveLength);
                                curve.Transition = new SliceTransition(curve.EndPoint, curve.Next.StartPoint, printOrder.PrintSettings.TransitionWidth, toolpath.ToolpathSettings.LayerHeight);
                            }
                            else
                            {
                                // Any other case, such as a next curve in the same slice, starts a
                                // CurveTransition at the curve's full end.
                                curve.EndPoint = curve.RhinoCurve.PointAtLength(curve.RhinoCurve.GetLength());
                                curve.Transition = new CurveTransition(curve.EndPoint, curve.Next.StartPoint, toolpath.ToolpathSettings.LayerHeight);
                            }
                            curve.Transition.GenerateTransition(printOrder);
                        }
                    }
                }
            }
            time.Stop();
            printOrder.PrintOrderStatistics.ProcessTimePerSliceStep[SliceStatus.GeneratedTransitions] = time.Elapsed;
            printOrder.SliceStatus = SliceStatus.GeneratedTransitions;
            return printOrder;
        }

        private static bool AreCurvesInSameToolpath(Curve curve, Curve nextCurve)
        {
            if (curve.ParentToolpath == nextCurve.ParentToolpath)
            {
                return true;
            }
            return false;
        }

        private static bool AreCurvesInSameSlice(Curve curve, Curve nextCurve)
        {
            if (curve.ParentSlice == nextCurve.ParentSlice)
            {
                return true;
            }
            return false;
        }

        private static void SetSeamToCurvesStartpoint(Curve curve)
        {
            curve.RhinoCurve.ClosestPoint(curve.StartPoint, out double t);
            curve.RhinoCurve.ChangeClosedCurveSeam(t);
        }
    }
}
