// Stand-in for Rhino's RhinoCommon (Rhino 8, a CAD system): the application and an in-memory document that
// holds the objects and layers it is given. There is no Rhino UI: redrawing does nothing and the command
// line is the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public enum UnitSystem
    {
        None = 0,
        Millimeters = 2,
        Centimeters = 3,
        Meters = 4,
        Inches = 8
    }

    public static class RhinoMath
    {
        public const double ZeroTolerance = 2.3283064365386963e-10;
        public const double UnsetValue = -1.23432101234321e+308;

        /// <summary>The factor that turns a length in one unit system into the other.</summary>
        public static double UnitScale(UnitSystem from, UnitSystem to) => MetersPerUnit(from) / MetersPerUnit(to);

        private static double MetersPerUnit(UnitSystem unitSystem) => unitSystem switch
        {
            UnitSystem.Millimeters => 0.001,
            UnitSystem.Centimeters => 0.01,
            UnitSystem.Inches => 0.0254,
            _ => 1
        };
    }

    public class RhinoDoc
    {
        private RhinoDoc()
        {
            Objects = new ObjectTable();
            Layers = new LayerTable();
            Views = new ViewTable();
        }

        /// <summary>The one document of this stand-in, open from the start.</summary>
        public static RhinoDoc ActiveDoc { get; } = new RhinoDoc();
        public ObjectTable Objects { get; }
        public LayerTable Layers { get; }
        public ViewTable Views { get; }
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;
        public double ModelAbsoluteTolerance { get; set; } = 0.001;

        /// <summary>The file name of the document: none, as it was never saved.</summary>
        public string Name => null;

        public static RhinoDoc[] OpenDocuments() => new[] { ActiveDoc };
    }

    public static class RhinoApp
    {
        /// <summary>Raised when Rhino has nothing to do.</summary>
        public static event EventHandler Idle;

        /// <summary>Everything runs on the caller's thread here.</summary>
        public static bool InvokeRequired => false;

        public static void InvokeOnUiThread(Delegate method, params object[] args) => method.DynamicInvoke(args);

        public static void WriteLine(string message) => Console.WriteLine(message);

        /// <summary>The host's side: raises Idle, as Rhino does when it has nothing to do.</summary>
        public static void RaiseIdle() => Idle?.Invoke(null, EventArgs.Empty);
    }
}

namespace Rhino.ApplicationSettings
{
    /// <summary>The modelling aids of the application.</summary>
    public static class ModelAidSettings
    {
        public static bool Ortho { get; set; }
        public static bool Osnap { get; set; }
    }
}

namespace Rhino.Commands
{
    public enum Result
    {
        Success = 0,
        Cancel = 1,
        Nothing = 2,
        Failure = 3
    }
}

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType
    {
        None = 0,
        Point = 1,
        Curve = 4,
        Surface = 8,
        Brep = 16,
        Mesh = 32
    }

    public class ObjectAttributes
    {
        private readonly Dictionary<string, string> userStrings = new Dictionary<string, string>();

        public int LayerIndex { get; set; }
        public string Name { get; set; }

        public bool SetUserString(string key, string value)
        {
            userStrings[key] = value;
            return true;
        }

        internal ObjectAttributes Duplicate()
        {
            var copy = (ObjectAttributes)MemberwiseClone();
            foreach (var pair in userStrings)
            {
                copy.userStrings[pair.Key] = pair.Value;
            }
            return copy;
        }
    }

    public class ObjectEnumeratorSettings
    {
        public bool NormalObjects { get; set; } = true;
        public bool LockedObjects { get; set; } = true;
        public bool HiddenObjects { get; set; }
        public bool ActiveObjects { get; set; } = true;
    }

    public class RhinoObject
    {
        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Id = Guid.NewGuid();
            Geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
        }

        private bool isSelected;

        public Guid Id { get; }
        public GeometryBase Geometry { get; internal set; }
        public ObjectAttributes Attributes { get; }
        public bool IsLocked { get; internal set; }

        public ObjectType ObjectType => Geometry switch
        {
            Mesh => ObjectType.Mesh,
            Brep => ObjectType.Brep,
            Curve => ObjectType.Curve,
            Rhino.Geometry.Point => ObjectType.Point,
            _ => ObjectType.None
        };

        /// <summary>Selects or unselects the object; returns how many were changed.</summary>
        public int Select(bool on)
        {
            var changed = isSelected != on;
            isSelected = on;
            return changed ? 1 : 0;
        }
    }

    public class ObjRef
    {
        private readonly RhinoObject rhinoObject;
        private readonly Guid objectId;

        public ObjRef(RhinoObject rhinoObject)
        {
            this.rhinoObject = rhinoObject;
            objectId = rhinoObject.Id;
        }

        public ObjRef(RhinoDoc doc, Guid objectId)
        {
            rhinoObject = doc.Objects.FindId(objectId);
            this.objectId = objectId;
        }

        public Guid ObjectId => objectId;

        public RhinoObject Object() => rhinoObject;

        public GeometryBase Geometry() => rhinoObject?.Geometry;

        public Mesh Mesh() => Geometry() as Mesh;
    }

    public class Layer
    {
        public string Name { get; set; }
        public Color Color { get; set; } = Color.Black;
        public bool IsVisible { get; set; } = true;
        public Guid Id { get; internal set; }
        public Guid ParentLayerId { get; set; }
        public int Index { get; internal set; } = -1;
        public bool IsDeleted { get; internal set; }
        public string FullPath { get; internal set; }
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly List<RhinoObject> objects = new List<RhinoObject>();

        /// <summary>Adds an object; Guid.Empty when there is no geometry to add.</summary>
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes = null)
        {
            if (geometry == null)
            {
                return Guid.Empty;
            }
            // The document keeps its own copy of the attributes, as Rhino does.
            var rhinoObject = new RhinoObject(geometry, attributes?.Duplicate());
            objects.Add(rhinoObject);
            return rhinoObject.Id;
        }

        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => Add(curve, attributes);

        public Guid AddLine(Line line) => Add(new LineCurve(line));

        public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes = null) => Add(new PolylineCurve(points), attributes);

        public Guid AddRectangle(Rectangle3d rectangle) => Add(new PolylineCurve(rectangle.ToPolyline()));

        public Guid AddCircle(Circle circle) => Add(new ArcCurve(circle));

        public Guid AddPoint(Point3d point, ObjectAttributes attributes = null) => Add(new Geometry.Point(point), attributes);

        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic, TextJustification justification)
        {
            return Add(new TextEntity { PlainText = text, Plane = plane, TextHeight = height });
        }

        public bool Replace(Guid objectId, Circle circle)
        {
            var rhinoObject = FindId(objectId);
            if (rhinoObject == null)
            {
                return false;
            }
            rhinoObject.Geometry = new ArcCurve(circle);
            return true;
        }

        public RhinoObject FindId(Guid id) => objects.FirstOrDefault(o => o.Id == id);

        public GeometryBase FindGeometry(Guid id) => FindId(id)?.Geometry;

        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings)
        {
            return objects.Where(o => o.IsLocked ? settings.LockedObjects : settings.NormalObjects).ToList();
        }

        public bool Lock(Guid objectId, bool ignoreLayerMode) => SetLocked(objectId, true);

        public bool Unlock(Guid objectId, bool ignoreLayerMode) => SetLocked(objectId, false);

        /// <summary>Deletes an object; a locked one stays, as in Rhino.</summary>
        public bool Delete(Guid objectId, bool quiet)
        {
            var rhinoObject = FindId(objectId);
            return rhinoObject != null && !rhinoObject.IsLocked && objects.Remove(rhinoObject);
        }

        public IEnumerator<RhinoObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private bool SetLocked(Guid objectId, bool isLocked)
        {
            var rhinoObject = FindId(objectId);
            if (rhinoObject == null)
            {
                return false;
            }
            rhinoObject.IsLocked = isLocked;
            return true;
        }
    }

    public class LayerTable
    {
        private readonly List<Layer> layers = new List<Layer>();

        public int Count => layers.Count;

        public Layer this[int index] => layers[index];

        /// <summary>Adds a copy of the layer; -1 when a layer of that name already stands under the same parent.</summary>
        public int Add(Layer layer)
        {
            var parent = layers.FirstOrDefault(l => l.Id == layer.ParentLayerId && layer.ParentLayerId != Guid.Empty);
            var fullPath = parent == null ? layer.Name : parent.FullPath + "::" + layer.Name;
            if (FindByFullPath(fullPath, -1) >= 0)
            {
                return -1;
            }
            layers.Add(new Layer
            {
                Name = layer.Name,
                Color = layer.Color,
                IsVisible = layer.IsVisible,
                ParentLayerId = layer.ParentLayerId,
                Id = Guid.NewGuid(),
                Index = layers.Count,
                FullPath = fullPath
            });
            return layers.Count - 1;
        }

        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });

        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            var index = layers.FindIndex(l => !l.IsDeleted && string.Equals(l.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : notFoundReturnValue;
        }

        public bool Delete(int layerIndex, bool quiet)
        {
            layers[layerIndex].IsDeleted = true;
            return true;
        }

        public bool Undelete(int layerIndex)
        {
            layers[layerIndex].IsDeleted = false;
            return true;
        }
    }

    public class ViewTable
    {
        /// <summary>There are no views to draw here.</summary>
        public void Redraw()
        {
        }
    }
}
