/*
 * Orders the sliced curves of a print order into the sequence they are printed in, and sets where
 * each curve starts (its seam). The print mode decides the approach. Split level, and gantry with
 * several toolpaths, merge the toolpaths into one whose slices mix curves from all of them. Joined
 * level keeps the toolpaths separate and visits them one after another. Inside each slice, a
 * greedy nearest-neighbour search picks each next curve from the end of the previous one, and the
 * last curve of a slice seeds the search in the next slice. Several helpers reorder lists in
 * place, so the curve placed at index 0 of the first slice decides where the search starts, and at
 * the end each curve is linked to the one printed after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using Rhino.Geometry;
using Curve = BrimeNex.Models.PrintOrderModels.Curve;

namespace BrimeNex.Services;

/// <summary>
/// Holds no state; every member is static and works by changing the passed print order and its
/// toolpath, slice and curve lists.
/// </summary>
internal class ProcessPrintSequenceService
{
    /// <summary>
    /// Processes the print sequence. This method sets the curve neighbours, changes the seams and switches curves.
    /// Handles the two print modes and the possibility of having multiple toolpaths in one print order.
    /// </summary>
    /// <param name="printOrder"></param>
    /// <returns></returns>
    public static PrintOrder ProcessPrintSequence(PrintOrder printOrder)
    {
        var stopWatch = System.Diagnostics.Stopwatch.StartNew();
        // Only these three modes reorder anything; any other mode goes straight to linking with
        // the toolpaths as they are.
        if (printOrder.PrintSettings.PrintMode == PrintMode.SplitLevel)
        {
            printOrder = ProcessSplitLayerPrintSequence(printOrder);
        }
        else if (printOrder.PrintSettings.PrintMode == PrintMode.JoinedLevel)
        {
            printOrder = ProcessJoinedLayerPrintSequence(printOrder);
        }
        else if (printOrder.PrintSettings.PrintMode == PrintMode.Gantry)
        {
            printOrder = ProcessGantryPrintSequence(printOrder);
        }
        
        // Runs after reordering so Next follows the final order; the chain carries on from the
        // last curve of one slice or toolpath into the first curve of the next.
        LinkEachCurveToTheNext(printOrder);
        
        stopWatch.Stop();
        
        // The elapsed time is stored under the same status this step sets, alongside the timings
        // of the other slice steps.
        printOrder.PrintOrderStatistics.ProcessTimePerSliceStep[SliceStatus.ProcessedPrintSequence] = stopWatch.Elapsed;
        printOrder.SliceStatus = SliceStatus.ProcessedPrintSequence;
        return printOrder;
    }

    /// <summary>
    /// Walks all curves in print order and sets each one's Next to the curve that follows it; the
    /// Next of the very last curve is left as it was.
    /// </summary>
    private static void LinkEachCurveToTheNext(PrintOrder printOrder)
    {
        Curve? prev = null;
        
        foreach (var toolpath in printOrder.Toolpaths)
            foreach (var slice in toolpath.Slices)
                foreach (var curve in slice.Curves)
                {
                    if (prev != null)
                    {
                        prev.Next = curve;
                    }

                    prev = curve;
                }
    }

    private static PrintOrder ProcessSplitLayerPrintSequence(PrintOrder printOrder)
    {
        // With several toolpaths, all slices are pooled into one toolpath by Z band; a single
        // toolpath is used unchanged.
        var toolpathCombined = CombineToolpathsForSplitLayer(printOrder.Toolpaths.ToList(), printOrder.PrintSettings.StartingPoint);
        // Sets the seam of the first-slice curve nearest the starting point and moves that curve
        // to index 0, because OrderToolpath seeds its search with the first curve of the first
        // slice.
        SetCurveToFirstIndexInSlice(FindNextCurveFromGivenPoint(toolpathCombined.Slices.First().Curves, printOrder.PrintSettings.StartingPoint));
        toolpathCombined = OrderToolpath(toolpathCombined, PrintMode.SplitLevel);
        
        // The print order now holds only the combined toolpath, which carries every curve.
        printOrder.Toolpaths.Clear();
        printOrder.Toolpaths.Add(toolpathCombined);
        
        return printOrder;
    }

    private static PrintOrder ProcessJoinedLayerPrintSequence(PrintOrder printOrder)
    {
        List<Toolpath> orderedToolpaths;
        // Manual order keeps the toolpaths in their given order and only chooses where each one
        // starts; otherwise the toolpath order is also chosen by proximity.
        if (printOrder.PrintSettings.UsesManualPrintSequence)
        {
            orderedToolpaths = ManualOrderToolpaths(printOrder.Toolpaths.ToList(), PrintMode.JoinedLevel, printOrder.PrintSettings.StartingPoint);
        }
        else
        {
            orderedToolpaths = OrderToolpaths(printOrder.Toolpaths.ToList(), PrintMode.JoinedLevel, printOrder.PrintSettings.StartingPoint);
        }
        
        printOrder.Toolpaths.Clear();
        printOrder.AddRangeToolpaths(orderedToolpaths);
        
        return printOrder;
    }
    
    private static PrintOrder ProcessGantryPrintSequence(PrintOrder printOrder)
    {
        // A single toolpath needs no merging and is handled like joined level.
        if (printOrder.Toolpaths.Count == 1)
        {
            printOrder = ProcessJoinedLayerPrintSequence(printOrder);
        }
        else
        {
            // Slices from all toolpaths are concatenated and sorted by Z, so each slice stays
            // whole instead of being merged into bands as in split level.
            var toolpathCombined = CombineToolpathsForGantry(printOrder.Toolpaths.ToList(), printOrder.PrintSettings.StartingPoint);
            // Only changes the seam of the first-slice curve nearest the starting point; that
            // curve keeps its index.
            FindNextCurveFromGivenPoint(toolpathCombined.Slices.First().Curves, printOrder.PrintSettings.StartingPoint);
            toolpathCombined = OrderToolpath(toolpathCombined, PrintMode.Gantry);
        
            printOrder.Toolpaths.Clear();
            printOrder.Toolpaths.Add(toolpathCombined);
        }
        
        return printOrder;
    }

    private static List<Toolpath> OrderToolpaths(List<Toolpath> toolpaths, PrintMode printMode, Point3d startPoint)
    {
        // Besides choosing the toolpath, this moves it to the front of the list and moves its
        // nearest curve to index 0 of its first slice, which OrderToolpath then uses as the seed.
        var currToolpath = FindClosestToolpathFromGivenPoint(toolpaths, startPoint);
        // The count is read up front because the loop removes each ordered toolpath; the list is a
        // ToList copy, so printOrder.Toolpaths itself is not shrunk here.
        var originalCount = toolpaths.Count;
        List<Toolpath> orderedToolpaths = new List<Toolpath>();
        
        for (int i = 0; i < originalCount; i++)
        {
            // OrderToolpath reorders in place, so its return value is not needed.
            OrderToolpath(currToolpath, printMode);
            orderedToolpaths.Add(currToolpath);
            toolpaths.Remove(currToolpath);

            if (toolpaths.Count > 0)
            {
                // The next toolpath is the one whose first-slice curves lie lowest, then nearest,
                // relative to where the just-ordered toolpath ends.
                currToolpath = FindClosestToolpathFromGivenPoint(toolpaths, currToolpath.Slices.Last().Curves.Last().EndPoint);
            }
        }
        return orderedToolpaths;
    }

    private static List<Toolpath> ManualOrderToolpaths(List<Toolpath> toolpaths, PrintMode printMode, Point3d startPoint)
    {
        var prevEndPoint = startPoint;
        List<Toolpath> orderedToolpaths = new List<Toolpath>();
        
        foreach (var toolpath in toolpaths)
        {
            // For the first toolpath, the start curve is the one nearest the starting point; for
            // each later one, it is the one nearest to where the previous toolpath ended.
            SetCurveToFirstIndexInSlice(FindNextCurveFromGivenPoint(toolpath.Slices.First().Curves, prevEndPoint));
            orderedToolpaths.Add(OrderToolpath(toolpath, printMode));
            // Read after OrderToolpath, so the end point reflects the new order and seams.
            prevEndPoint = toolpath.Slices.Last().Curves.Last().EndPoint;
        }
        return orderedToolpaths;
    }
    
    /// <summary>
    /// Orders the curves and changes the seams of the curves.
    /// </summary>
    /// <param name="toolpath"></param>
    /// <param name="printMode"></param>
    /// <returns></returns>
    private static Toolpath OrderToolpath(Toolpath toolpath, PrintMode printMode)
    {
        
        // The seed curve is the first curve of the first slice; callers move the chosen start
        // curve there beforehand.
        var first = toolpath.Slices.First().Curves.First();
        List<Slice> slices = new List<Slice>();

        foreach (var slice in toolpath.Slices)
        {
            var orderedCurveSet = ProcessSlice(slice, first, printMode);
            // New slices keep the source Z value and parent, because ProcessSlice empties the
            // source slice's curve list.
            var tempSlice = new Slice(slice.ZValue, slice.ParentToolpath);
            tempSlice.Curves.AddRange(orderedCurveSet);
            
            slices.Add(tempSlice);
            
            // The next slice is searched from where this slice's last curve ends, so consecutive
            // layers continue from the same spot.
            first = orderedCurveSet.Last();
        }

        toolpath.Slices.Clear();
        toolpath.Slices.AddRange(slices);

        return toolpath;
    }
    
    /// <summary>
    /// Greedy nearest-neighbour search: each step picks the curve closest to the previous pick and
    /// removes it from the slice's own list. After the call, currSlice.Curves is empty and the
    /// returned list holds the same curves in print order. The count is read once because the list
    /// shrinks on every step.
    /// </summary>
    private static List<Curve> ProcessSlice(Slice currSlice, Curve curve, PrintMode printMode)
    {
        List<Curve> curves = currSlice.Curves;
        List<Curve> ordered = new List<Curve>();
        var count = curves.Count;
        for (int i = 0; i < count; i++)
        {
            var nextCurve = FindNextCurve(curves, curve, printMode);
            ordered.Add(nextCurve);
            curves.Remove(nextCurve);
            curve = nextCurve;
        }

        return ordered;
    }
    /// <summary>
    /// Finds the next closest curve to the current one and sets its seam.
    /// </summary>
    /// <param name="curves"></param>
    /// <param name="originCurve"></param>
    /// <param name="printMode"></param>
    /// <returns></returns>
    private static Curve FindNextCurve(List<Curve> curves, Curve originCurve, PrintMode printMode)
    {
        // Split level has its own rules for mixing curves from several toolpaths; the other modes
        // pick by lowest Z, then by distance from the previous end point.
        if (printMode == PrintMode.SplitLevel)
        {
            return FindNextCurveSplitLayer(curves, originCurve);
        }
        else
        {
            return FindNextCurveFromGivenPoint(curves, originCurve.EndPoint);
        }        
    }
    /// <summary>
    /// The list is never empty here, because ProcessSlice calls this once per remaining curve.
    /// </summary>
    private static Curve FindNextCurveSplitLayer(List<Curve> curves, Curve curCurve)
    {
        //find next curve from other toolpaths based on z-value and distance to the curCurve
        Curve closestCurve = null;
        double closestCurveParameter = 0d;
        double closestDist = 0d;
        
        double curveParameter;
        // open curves of the own toolpath can only be passed over while a closed curve or a curve of another toolpath is left
        var otherCandidateIsLeft = curves.Any(c => c.RhinoCurve.IsClosed || c.ParentToolpath != curCurve.ParentToolpath);
        foreach (var candidateCurve in curves)
        {
            double dist;
            // An open curve can only be entered at one of its ends, so its distance is that of the
            // nearer end.
            if (!candidateCurve.RhinoCurve.IsClosed)
            {
                // eliminate curves from own compoundcurve/toolpath, curve.ParentToolpath is same reference as curCurve.ParentToolpath when curves are from same toolpath
                if (candidateCurve.ParentToolpath == curCurve.ParentToolpath && otherCandidateIsLeft)
                {
                    continue;
                }
                
                // Example: if the start is 4 away and the end is 1 away, dist becomes 1.
                dist = candidateCurve.RhinoCurve.PointAtStart.DistanceTo(curCurve.EndPoint);
                candidateCurve.RhinoCurve.ClosestPoint(curCurve.EndPoint, out curveParameter);
                if (candidateCurve.RhinoCurve.PointAtEnd.DistanceTo(curCurve.EndPoint) < dist)
                {
                    dist = candidateCurve.RhinoCurve.PointAtEnd.DistanceTo(curCurve.EndPoint);
                    candidateCurve.RhinoCurve.ClosestPoint(curCurve.EndPoint, out curveParameter);
                }
            }
            else
            {
                // A closed curve can start anywhere, so its distance is to the closest point on
                // it, and that parameter becomes its new seam.
                candidateCurve.RhinoCurve.ClosestPoint(curCurve.EndPoint, out curveParameter);
                dist = curCurve.EndPoint.DistanceTo(candidateCurve.RhinoCurve.PointAt(curveParameter));
            }
            
            // The first candidate considered is always taken; the strict comparison keeps the
            // earlier candidate on ties.
            if (closestCurve == null || dist < closestDist)
            {
                closestCurveParameter = curveParameter;
                closestDist = dist;
                closestCurve = candidateCurve;
            }
        }
        
        // The chosen open curve is reversed when its end is nearer, so printing begins at the end
        // closest to the previous curve.
        if (!closestCurve.RhinoCurve.IsClosed)
        {
            closestDist = closestCurve.RhinoCurve.PointAtStart.DistanceTo(curCurve.EndPoint);
            if (closestCurve.RhinoCurve.PointAtEnd.DistanceTo(curCurve.EndPoint) < closestDist)
            {
                closestCurve.RhinoCurve.Reverse();
            }
        }
        
        // StartPoint and EndPoint are refreshed from the geometry after the reverse and the seam
        // change, because later searches read EndPoint.
        closestCurve.RhinoCurve.ChangeClosedCurveSeam(closestCurveParameter);
        closestCurve.StartPoint = closestCurve.RhinoCurve.PointAtStart;
        closestCurve.EndPoint = closestCurve.RhinoCurve.PointAtEnd;
        return closestCurve;
    }
    /// <summary>
    /// Prefers the lowest Z, rounded to two decimals, at each curve's closest point, and breaks
    /// ties by distance. Example: from (0,0,0), curve A has Z 0.004 at distance 5 and curve B has Z
    /// 0.003 at distance 2; both round to 0.00, so B wins. Curve C at Z 0.5 loses even at distance
    /// 0.1.
    /// </summary>
    private static Curve FindNextCurveFromGivenPoint(List<Curve> curves, Point3d point)
    {
        // find curve that is closest to given point based on lowest z-value and sets the correct seam.
        Curve? closestCurve = null;
        var closestCurveParameter = 0d;
        var closestDist = 0d;
        var closestZValue = 0d;

        foreach (var currCurve in curves)
        {
            currCurve.RhinoCurve.ClosestPoint(point, out double curveParameter);
            var dist = point.DistanceTo(currCurve.RhinoCurve.PointAt(curveParameter));
            double currZValue = Math.Round(currCurve.RhinoCurve.PointAt(curveParameter).Z, 2);
            
            // The first element seeds the best values; strict comparisons keep the earlier curve
            // on exact ties.
            if (currCurve == curves.First() || currZValue < closestZValue || (currZValue == closestZValue && dist < closestDist))
            {
                closestCurve = currCurve;
                closestZValue = currZValue;
                closestDist = dist;
                closestCurveParameter = curveParameter;
            }
        }

        // Only reached when the list is empty, since any non-empty list sets closestCurve on its
        // first element.
        if (closestCurve == null)
            throw new ZenneTo.Exceptions.InvalidRhinoObjectException("Could not slice object, make sure that the bottom is flat!");
        
        // Moves the seam to the closest point and refreshes StartPoint and EndPoint, which callers
        // use as the next search origin.
        closestCurve.RhinoCurve.ChangeClosedCurveSeam(closestCurveParameter);
        closestCurve.StartPoint = closestCurve.RhinoCurve.PointAtStart;
        closestCurve.EndPoint = closestCurve.RhinoCurve.PointAtEnd;
        return closestCurve;
    }
    private static Toolpath CombineToolpathsForSplitLayer(List<Toolpath> toolpaths, Point3d startingPoint)
    {
        if (toolpaths.Count == 1)
            return toolpaths.First();
        
        // The closest toolpath object becomes the container for the merged slices.
        var toolpath = FindClosestToolpathFromGivenPoint(toolpaths, startingPoint);
        
        // Slice references are gathered into a new list before the container's own slices are
        // cleared, so none are lost.
        var slices = CombineSlicesFromToolpaths(toolpaths);
        // The biggest layer height sets the band width, so thinner layers from other toolpaths
        // share a band.
        var layerHeight = GetBiggestLayerHeight(toolpaths);
        return CreateSplitLevelToolpath(toolpath, slices, layerHeight);
    }

    private static Toolpath CombineToolpathsForGantry(List<Toolpath> toolpaths, Point3d startingPoint)
    {
        if (toolpaths.Count == 1)
            return toolpaths.First();
        
        var toolpath = FindClosestToolpathFromGivenPoint(toolpaths, startingPoint);
        
        // Combine slices
        var slices = new List<Slice>();
        foreach (var tp in toolpaths)
        {
            slices.AddRange(tp.Slices);
        }
        
        // OrderBy is stable, so slices with equal Z keep list order, with the closest toolpath's
        // slices first.
        slices = slices.OrderBy(x => x.ZValue).ToList();
        
        toolpath.Slices.Clear();
        toolpath.Slices.AddRange(slices);

        return toolpath;
    }
    
    private static List<Slice> CombineSlicesFromToolpaths(List<Toolpath> toolpaths)
    {
        var slices = new List<Slice>();
        foreach (var toolpath in toolpaths)
        {
            slices.AddRange(toolpath.Slices);
        }

        return slices;
    }

    private static double GetBiggestLayerHeight(List<Toolpath> toolpaths)
    {
        return toolpaths.Max(x => x.ToolpathSettings.LayerHeight);
    }

    private static Toolpath CreateSplitLevelToolpath(Toolpath toolpath, List<Slice> slices, double layerHeight)
    {
        // Example: a maximum Z of 10 and a height of 3 give Ceiling(3.33) = 4, plus 1, so 5 bands
        // at Z 0, 3, 6, 9 and 12.
        var layers = (int)Math.Ceiling(slices.Max(x => x.ZValue) / layerHeight) + 1;

        toolpath.Slices.Clear();
        // Adds slices to toolpath on the correct index that matches their given Z-Value
        for (var l = 0; l < layers; l++)
        {
            // Band limits and source Z values are both rounded to two decimals, so floating
            // results such as 3 × 0.1 compare as 0.3.
            var currZ = Math.Round(layerHeight * l, 2);
            var prevZ = Math.Round(currZ - layerHeight, 2);
            var slice = new Slice(currZ, toolpath);
            
            foreach (var sourceSlice in slices)
            {
                var sourceSliceZValue = Math.Round(sourceSlice.ZValue, 2);
                // Each band takes slices with prevZ < Z <= currZ. With a height of 3, a slice at Z
                // 4.5 goes to the band at 6, and a slice at Z 0 goes to the band at 0, whose lower
                // limit is -3.
                if (sourceSliceZValue <= currZ && sourceSliceZValue > prevZ)
                {
                    slice.Curves.AddRange(sourceSlice.Curves);
                }
            }
            
            // Bands with no curves are dropped.
            if (slice.Curves.Count > 0)
            {
                toolpath.Slices.Add(slice);
            }
        }
            
        return toolpath;
    }

    /// <summary>
    /// Pools the first-slice curves of every toolpath and returns the toolpath owning the best
    /// curve, chosen by FindNextCurveFromGivenPoint, which also sets that curve's seam. As side
    /// effects, the curve moves to index 0 of its slice and the toolpath moves to index 0 of the
    /// list.
    /// </summary>
    private static Toolpath FindClosestToolpathFromGivenPoint(List<Toolpath> toolpaths, Point3d point)
    {
        var firstSliceCurves = GetAllFirstSliceCurves(toolpaths);

        var closestCurve = FindNextCurveFromGivenPoint(firstSliceCurves, point);
        var closestToolpath = closestCurve.ParentSlice.ParentToolpath;
                
        SetCurveToFirstIndexInSlice(closestCurve);
        SetToolpathToFirstIndexInList(toolpaths, closestToolpath);
        
        return closestToolpath;
    }

    private static void SetCurveToFirstIndexInSlice(Curve curve)
    {
        Slice curveSlice = curve.ParentSlice;
        // If the curve is already first, removing and reinserting it leaves the order unchanged.
        curveSlice.Curves.Remove(curve);
        curveSlice.Curves.Insert(0, curve);
    }
    
    private static void SetToolpathToFirstIndexInList(List<Toolpath> toolpaths, Toolpath toolpath)
    {
        toolpaths.Remove(toolpath);
        toolpaths.Insert(0, toolpath);
    }

    private static List<Curve> GetAllFirstSliceCurves(List<Toolpath> toolpaths)
    {
        List<Curve> firstSliceCurves = new List<Curve>();
        foreach (var toolpath in toolpaths)
        {
            firstSliceCurves.AddRange(toolpath.Slices.First().Curves);
        }

        return firstSliceCurves;
    }
}
