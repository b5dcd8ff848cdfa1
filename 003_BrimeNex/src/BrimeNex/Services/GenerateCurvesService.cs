using BrimeNex.Models.PrintOrderModels;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using Rhino.Geometry.Intersect;
using Curve = BrimeNex.Models.PrintOrderModels.Curve;

namespace BrimeNex.Services;

class GenerateCurvesService
{
    /// <summary>
    ///     Generates curves by intersecting the model brep with the slicing brep.
    /// </summary>
    /// <param name="parentToolpath">The toolpath to generate from.</param>
    /// <param name="slice">The slice to generate from.</param>
    /// <param name="modelBrep">The model brep of the object to 3D print.</param>
    /// <param name="slicingBrep">The slicing brep of the slice.</param>
    /// <param name="modelAbsoluteTolerance">The tolerance for joining the curves (prevents them from overlapping).</param>
    public static List<Curve> GenerateCurvesByBrepIntersecting(Toolpath parentToolpath, Slice slice, Brep modelBrep,
        Brep slicingBrep, double modelAbsoluteTolerance)
    {
        if (modelBrep == null) throw new ArgumentNullException(nameof(modelBrep));
        if (slicingBrep == null) throw new ArgumentNullException(nameof(slicingBrep));

        // The intersection points are discarded; the intersection curves can come back null.
        Intersection.BrepBrep(modelBrep, slicingBrep, modelAbsoluteTolerance, out var rhinoCurves, out _);

        // Joining within the model tolerance merges touching intersection segments. An empty or
        // null result yields an empty list.
        if (rhinoCurves is not null && rhinoCurves.Length > 0) 
            rhinoCurves = Rhino.Geometry.Curve.JoinCurves(rhinoCurves, modelAbsoluteTolerance);
        else return new List<Curve>();

        return ConvertRhinoCurvesToCurves(rhinoCurves, slice, parentToolpath);
    }

    /// <summary>
    ///     Converts a list of rhino curves to our 3d model curves.
    /// </summary>
    /// <param name="rhinoCurves">The rhino curves to convert.</param>
    /// <param name="parentSlice">The slice this curve belongs to.</param>
    /// <param name="parentToolpath">The toolpath this curve belongs to.</param>
    /// <returns>A list of 3d model curves.</returns>
    private static List<Curve> ConvertRhinoCurvesToCurves(Rhino.Geometry.Curve[] rhinoCurves, Slice parentSlice,
        Toolpath parentToolpath)
    {
        if (rhinoCurves == null) throw new ArgumentNullException(nameof(rhinoCurves));

        var curves = new List<Curve>();

        foreach (var rhinoCurve in rhinoCurves)
        {
            // This makes closed curves counterclockwise. Reverse changes the curve in place; a
            // curve not reported as clockwise keeps its direction.
            if (rhinoCurve.ClosedCurveOrientation() == CurveOrientation.Clockwise) rhinoCurve.Reverse();

            curves.Add(new Curve(rhinoCurve, parentSlice,
                parentToolpath));
        }

        return curves;
    }
}
