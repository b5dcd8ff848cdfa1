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

        public static RhinoDoc[] OpenDocuments() => new[] { ActiveDoc };
    }

    public static class RhinoApp
    {
        /// <summary>Everything runs on the caller's thread here.</summary>
        public static bool InvokeRequired => false;

        public static void InvokeOnUiThread(Delegate method, params object[] args) => method.DynamicInvoke(args);

        public static void WriteLine(string message) => Console.WriteLine(message);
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

    public class RhinoObject
    {
        internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Id = Guid.NewGuid();
            Geometry = geometry;
            Attributes = attributes ?? new ObjectAttributes();
        }

        public Guid Id { get; }
        public GeometryBase Geometry { get; }
        public ObjectAttributes Attributes { get; }
    }

    public class ObjRef
    {
        private readonly RhinoObject rhinoObject;

        public ObjRef(RhinoObject rhinoObject)
        {
            this.rhinoObject = rhinoObject;
        }

        public Guid ObjectId => rhinoObject.Id;

        public GeometryBase Geometry() => rhinoObject.Geometry;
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
    }
}

namespace Rhino.DocObjects.Tables
{
    public class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly List<RhinoObject> objects = new List<RhinoObject>();

        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            // The document keeps its own copy of the attributes, as Rhino does.
            var rhinoObject = new RhinoObject(geometry, attributes?.Duplicate());
            objects.Add(rhinoObject);
            return rhinoObject.Id;
        }

        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => Add(curve, attributes);

        public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes) => Add(new PolylineCurve(points), attributes);

        public Guid AddPoint(Point3d point, ObjectAttributes attributes) => Add(new Geometry.Point(point), attributes);

        public RhinoObject FindId(Guid id) => objects.FirstOrDefault(o => o.Id == id);

        public IEnumerator<RhinoObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class LayerTable
    {
        private readonly List<Layer> layers = new List<Layer>();

        public int Count => layers.Count;

        public Layer this[int index] => layers[index];

        /// <summary>Adds a copy of the layer; -1 when a layer of that name already stands under the same parent.</summary>
        public int Add(Layer layer)
        {
            if (FindByFullPath(FullPath(layer), -1) >= 0)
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
                Index = layers.Count
            });
            return layers.Count - 1;
        }

        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });

        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            var index = layers.FindIndex(l => !l.IsDeleted && string.Equals(FullPath(l), layerPath, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : notFoundReturnValue;
        }

        public bool Undelete(int layerIndex)
        {
            layers[layerIndex].IsDeleted = false;
            return true;
        }

        private string FullPath(Layer layer)
        {
            var parent = layers.FirstOrDefault(l => l.Id == layer.ParentLayerId && layer.ParentLayerId != Guid.Empty);
            return parent == null ? layer.Name : FullPath(parent) + "::" + layer.Name;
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
