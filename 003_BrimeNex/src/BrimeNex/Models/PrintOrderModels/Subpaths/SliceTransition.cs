/*
 * Builds a two-segment path from one slice to the next that peaks at a raised overshoot point, and
 * emits one SliceTransitionPixel per segment end. GenerateTransition stores the curve that the
 * pixel step reads, so it must come first.
 */
using BrimeNex.Enumerations;
using Rhino.Geometry;

namespace BrimeNex.Models.PrintOrderModels.Subpaths
{
    /// <summary>
    /// Represents a slice transition subpath in the print order.
    /// </summary>
    public class SliceTransition : TransitionBase
    {
        public SliceTransition(Point3d startPoint, Point3d endPoint, double transitionWidth,
             double jumpHeight) : base(new PolyCurve(), startPoint, endPoint, jumpHeight)
        {
            TransitionWidth = transitionWidth;
        }

        public double TransitionWidth { get; set; }

        public override void GenerateTransition(PrintOrder printOrder)
        {
            PolyCurve transitionCurve = new PolyCurve();
            Point3d overshootPoint = GetOvershootPoint(TransitionWidth);

            transitionCurve.Append(new Rhino.Geometry.Line(StartPoint, overshootPoint));
            transitionCurve.Append(new Rhino.Geometry.Line(overshootPoint, EndPoint));

            RhinoCurve = transitionCurve;
        }

        public override void GeneratePixels(PrintSettings printSettings)
        {
            GenerateTransitionPixels(printSettings, PixelType.SliceTransitionPixel);
        }

        /// <summary>
        /// Determines the overshoot point between transition start and end point.
        /// </summary>
        /// <param name="transitionWidth">The width in mm between transition start and finish.</param>
        private Point3d GetOvershootPoint(double transitionWidth)
        {
            LineCurve transitionLine = new LineCurve(StartPoint, EndPoint);

            double thirdOfTransitionWidth = transitionWidth / 3;
            // The overshoot sits two thirds of the transition width along the straight
            // start-to-end line; for example, width 9 places it 6 units from the start.
            Point3d overshootPoint = transitionLine.PointAtLength(thirdOfTransitionWidth * 2);

            // Height comes from the end point plus half the jump, ignoring the start height; for
            // example, end Z 20 with jump 4 gives Z 22.
            overshootPoint.Z = EndPoint.Z + JumpHeight / 2;

            return overshootPoint;
        }
    }
}
