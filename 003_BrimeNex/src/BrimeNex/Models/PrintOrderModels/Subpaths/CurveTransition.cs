/*
 * Joins two curve ends with a lift, a level crossing and a drop, then yields one
 * CurveTransitionPixel at each of the three segment ends. GenerateTransition must run before
 * GeneratePixels, which reads the PolyCurve it stores.
 */
using System;
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels.Subpaths
{
    /// <summary>
    /// Represents a curve transition subpath in the print order.
    /// </summary>
    public class CurveTransition : TransitionBase
    {
        public CurveTransition(Point3d startPoint, Point3d endPoint, double jumpHeight) : base(new PolyCurve(),
            startPoint, endPoint, jumpHeight)
        {
        }

        public override void GenerateTransition(PrintOrder printOrder)
        {
            Point3d startOvershoot = StartPoint;
            // Point3d is a struct, so only this copy is raised and StartPoint stays unchanged.
            startOvershoot.Z += JumpHeight;

            Point3d endOvershoot = EndPoint;
            endOvershoot.Z += JumpHeight;

            // Using the higher lift for both ends keeps the crossing level; for example, start Z
            // 10, end Z 14 and jump 5 give 19 for both.
            double transitionTargetHeight = Math.Max(startOvershoot.Z, endOvershoot.Z);
            startOvershoot.Z = transitionTargetHeight;
            endOvershoot.Z = transitionTargetHeight;

            PolyCurve transitionCurve = new PolyCurve();

            transitionCurve.Append(new Rhino.Geometry.Line(StartPoint, startOvershoot));
            transitionCurve.Append(new Rhino.Geometry.Line(startOvershoot, endOvershoot));
            transitionCurve.Append(new Rhino.Geometry.Line(endOvershoot, EndPoint));

            RhinoCurve = transitionCurve;
        }

        public override void GeneratePixels(PrintSettings printSettings)
        {
            GenerateTransitionPixels(printSettings, PixelType.CurveTransitionPixel);
        }
    }
}
