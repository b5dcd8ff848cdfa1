// Stand-in for Rhino's RhinoCommon (Rhino 8, a CAD system): asking the user to pick in Rhino's viewports.
// There is no Rhino UI here, so every pick answers as when the user cancels.
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input
{
    public enum GetResult
    {
        NoResult,
        Cancel,
        Nothing,
        Option,
        Point,
        Object
    }

    public static class RhinoGet
    {
        public static Result GetRectangle(out Point3d[] corners)
        {
            corners = null;
            return Result.Cancel;
        }

        public static Result GetCircle(out Circle circle)
        {
            circle = new Circle();
            return Result.Cancel;
        }
    }
}

namespace Rhino.Input.Custom
{
    public abstract class GetBaseClass
    {
        private GetResult result = GetResult.NoResult;

        public void SetCommandPrompt(string prompt)
        {
        }

        public Result CommandResult() => result == GetResult.Cancel ? Result.Cancel : Result.Nothing;

        protected GetResult Cancel()
        {
            result = GetResult.Cancel;
            return result;
        }
    }

    public class GetObject : GetBaseClass
    {
        public ObjectType GeometryFilter { get; set; }
        public bool GroupSelect { get; set; }

        public GetResult GetMultiple(int minimumNumber, int maximumNumber) => Cancel();

        public void EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects)
        {
        }

        /// <summary>The objects picked: none, as the pick was cancelled.</summary>
        public ObjRef[] Objects() => new ObjRef[0];
    }

    public class GetPoint : GetBaseClass
    {
        public void SetBasePoint(Point3d basePoint, bool showDistanceInStatusBar)
        {
        }

        public void DrawLineFromPoint(Point3d startPoint, bool showDistanceInStatusBar)
        {
        }

        public GetResult Get() => Cancel();

        /// <summary>The point picked: unset, as the pick was cancelled.</summary>
        public Point3d Point() => Point3d.Unset;
    }
}
