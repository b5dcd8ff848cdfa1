/*
 * Connects the app to the active Rhino document. It turns user-picked surfaces and meshes into
 * Toolpath objects and draws square and circular gradient markers from interactive picks. It
 * highlights toolpaths by selecting them, and it removes gradients, visualisation layers and
 * replaced start points. Members read RhinoDoc.ActiveDoc at call time instead of holding a
 * document. The gradient pickers change the global Ortho and Osnap aids during a pick and restore
 * them on completion or cancellation. They also lock the objects they add, which is why removal
 * unlocks before deleting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.Services.Interfaces;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using ApplicationSettings = Rhino.ApplicationSettings;
using System.Collections.ObjectModel;

namespace ZenneTo.Services;

internal class RhinoInteractionService : IRhinoInteractionService
{
    public RhinoInteractionService()
    {
    }
    #region Properties

    /// <summary>
    /// Evaluated on each access, so calls follow whichever document is active at the time.
    /// </summary>
    public RhinoDoc RhinoDocument => RhinoDoc.ActiveDoc;

    #endregion

    public List<Toolpath> GetToolpathsFromUserInput(ToolpathSettings defaultToolpathSettings, QuadRemeshParameters quadRemeshParameters)
    {

        var go = new GetObject();

        go.SetCommandPrompt("Select surfaces or meshes");
        go.GeometryFilter = ObjectType.Surface | ObjectType.Mesh;

        // Enable selection of object groups
        go.GroupSelect = true;

        // Requires at least one object and sets no upper limit.
        var res = go.GetMultiple(1, 0);

        if (res == GetResult.Option)
            go.EnablePreSelect(false, true);

        var toolpaths = new List<Toolpath>();
        foreach (var selectedObject in go.Objects())
        {
            if (selectedObject.Object().ObjectType == ObjectType.Mesh)
            {

                // A mesh is not used directly. It is quad-remeshed with the given parameters and
                // turned into a SubD, which is added to the document. The toolpath refers to that
                // new object, and the original mesh stays in the document.
                SubD subD = SubD.CreateFromMesh(selectedObject.Mesh().QuadRemesh(quadRemeshParameters));          
                var subDid = RhinoDoc.ActiveDoc.Objects.Add(subD);
                var objRef = new ObjRef(RhinoDoc.ActiveDoc, subDid);
                // Each toolpath gets its own settings instance, which copies only layer height and
                // width from the defaults.
                var toolpathSettings = new ToolpathSettings(defaultToolpathSettings.LayerHeight, defaultToolpathSettings.LayerWidth);
                toolpaths.Add(new Toolpath(toolpathSettings , objRef));
            }
            else
            {
                var toolpathSettings = new ToolpathSettings(defaultToolpathSettings.LayerHeight, defaultToolpathSettings.LayerWidth);
                toolpaths.Add(new Toolpath(toolpathSettings , selectedObject));
            }
        }

         
        return toolpaths;
    }

    public void HighlightToolpathsInRhino(ObservableCollection<Toolpath> toolpaths, List<Toolpath> toolpathsToHighlight = null)
    {
        foreach (var toolpath in toolpaths)
        {
            // Every toolpath is either selected or deselected, so passing null clears the
            // selection of all of them.
            if (toolpathsToHighlight != null && toolpathsToHighlight.Contains(toolpath))
                toolpath.RhinoObjectReference.Object().Select(true);
            else
                toolpath.RhinoObjectReference.Object().Select(false);
        }

        RhinoDocument.Views.Redraw();
    }


    public Gradient GetSquareGradientFromUserInput()
    {

        // The four returned corners are used in order; corners 1 and 3 are opposite corners of the
        // rectangle.
        var result = RhinoGet.GetRectangle(out Point3d[] pts);


        // A cancelled rectangle pick throws before anything has been added to the document.
        if (result != Rhino.Commands.Result.Success)
            throw new ArgumentException(nameof(result));

        // Retrieve the corners of the rectangle
        var corner1 = pts[0];
        var corner2 = pts[1];
        var corner3 = pts[2];
        var corner4 = pts[3];

        // Create a rectangle
        Plane rectPlane = new Plane(corner1, corner2, corner4);
        // The plane has its origin at corner 1, its x axis toward corner 2 and corner 4 on its y
        // side. The rectangle spans that plane from corner 1 to the diagonal corner 3.
        Rectangle3d rectangle = new Rectangle3d(rectPlane, corner1, corner3);

        // Add the rectangle to the document
        var rectangleId = RhinoDocument.Objects.AddRectangle(rectangle);
        RhinoDocument.Objects.Lock(rectangleId, true);

        // Save current Ortho state
        bool originalOrtho = ApplicationSettings.ModelAidSettings.Ortho;
        bool originalOsnap = ApplicationSettings.ModelAidSettings.Osnap;

        // Temporarily enable Ortho
        ApplicationSettings.ModelAidSettings.Ortho = true;
        // With Ortho on and Osnap off, the direction pick from corner 3 follows axis directions
        // instead of snapping to nearby geometry.
        ApplicationSettings.ModelAidSettings.Osnap = false;

        GetPoint getPoint = new GetPoint();
        getPoint.SetBasePoint(corner3, false);
        getPoint.DrawLineFromPoint(corner3, true);

       
        getPoint.Get();

        // The arrow direction pick was cancelled: restore the model aids and take the rectangle away again
        if (getPoint.CommandResult() != Rhino.Commands.Result.Success)
        {
            ApplicationSettings.ModelAidSettings.Ortho = originalOrtho;
            ApplicationSettings.ModelAidSettings.Osnap = originalOsnap;
            RhinoDocument.Objects.Unlock(rectangleId, true);
            RhinoDocument.Objects.Delete(rectangleId, true);
            throw new ArgumentException(nameof(result));
        }

        // The line from corner 3 to the picked point is the gradient direction, and the arrowhead
        // is built from it.
        var arrowPoint = getPoint.Point();        
        Line line = new Line(corner3, arrowPoint);

        // The arrow size is the document's base arrow size times the metre-to-model-unit factor,
        // e.g. times 1000 in a millimetre model.
        var arrowHead = new DrawArrowHead();

        // Get document unit base size
        double arrowSizeBase = arrowHead.GetBaseArrowSize(RhinoDocument);
        
        // Get document scale factor        
        double arrowSize = arrowSizeBase * GetDocumentScaleFactor(RhinoDocument);

        // Create Arrowhead polyline
        arrowHead.ArrowHead = arrowHead.CreateArrowhead(line, arrowSize);
        // The arrowhead id is kept on the DrawArrowHead, not in the id list, and the arrowhead is
        // not locked; removal deletes it separately.
        arrowHead.ArrowHeadId = RhinoDocument.Objects.AddPolyline(arrowHead.ArrowHead);

        // Add the line to the document
        var lineId = RhinoDocument.Objects.AddLine(line);
        RhinoDocument.Objects.Lock(lineId, true);

        // Add the Guid to the document

        // Calculate the font size based on the side length of the rectangle and the Guid length
        double fontSize = (corner1.DistanceTo(corner2) / rectangleId.ToString().Length) * arrowSizeBase;

        // The text is the rectangle's id, drawn on its plane. Its size is the corner 1 to corner 2
        // side length divided by the 36-character id string, times the base arrow size; a side of
        // 360 gives 10 times the base.
        var textId = RhinoDocument.Objects.AddText(rectangleId.ToString(), rectangle.Plane, fontSize, "Arial", false, false,
           TextJustification.TopLeft);
        RhinoDocument.Objects.Lock(textId, true);

        // Restore original Ortho state
        ApplicationSettings.ModelAidSettings.Ortho = originalOrtho;
        ApplicationSettings.ModelAidSettings.Osnap = originalOsnap;

        // Rectangle, direction line and text, in that order; all three were locked above.
        List<Guid> ids = new List<Guid>() { rectangleId, lineId, textId };


        RhinoDocument.Views.Redraw();

        //return Gradient class:
        return new SquareGradient(0, 0, 0, 0, ids, line, RhinoDocument.Objects.FindId(rectangleId), arrowHead);
    }

    /// <summary>
    /// Asks for two circles and stores them as a concentric pair: the smaller one is the inner
    /// circle and the larger one the outer. A cancelled pick throws ArgumentException after undoing
    /// what was added.
    /// </summary>
    public Gradient GetCircularGradientFromUserInput()
    {
        // Temporarily disable Osnap while the circles are picked
        bool osnapSetting = ApplicationSettings.ModelAidSettings.Osnap;
        ApplicationSettings.ModelAidSettings.Osnap = false;

        var result1 = RhinoGet.GetCircle(out Circle circle);

        if (result1 != Rhino.Commands.Result.Success)
        {
            ApplicationSettings.ModelAidSettings.Osnap = osnapSetting;
            throw new ArgumentException("result");
        }

        List<Guid> ids = new List<Guid>();
        ids.Add(RhinoDocument.Objects.AddCircle(circle));

        var result2 = RhinoGet.GetCircle(out Circle circle2);


        if (result2 != Rhino.Commands.Result.Success)
        {
            // Cancelling the second circle deletes the first one again, so no half-built gradient
            // is left in the document.
            RhinoDocument.Objects.Delete(ids.First(), true);
            ApplicationSettings.ModelAidSettings.Osnap = osnapSetting;
            throw new ArgumentException("result");
        }

        // Give both circles the same center
        circle2.Center = circle.Center;

        // After centring, the pair is ordered so that circle is the smaller one. The document
        // object added first is replaced with it and the larger one is added next, so ids holds
        // the inner circle, then the outer circle.
        if (circle.Diameter > circle2.Diameter)
        {
            // Swap circles
            var tempCircle = circle;
            circle = circle2;
            circle2 = tempCircle;
            RhinoDocument.Objects.Replace(ids.First(), circle);
        }

        ids.Add(RhinoDocument.Objects.AddCircle(circle2));

        // Lock the objects
        RhinoDocument.Objects.Lock(ids.First(), true);
        RhinoDocument.Objects.Lock(ids.Last(), true);

        // Add the Guid to the document
        double fontSize = circle.Diameter / ids.First().ToString().Length  * 1.5; // 1.5 is a magic number that works well;
        // The text shows the inner circle's id, sized as inner diameter divided by 36, times 1.5;
        // a diameter of 72 gives 3. It becomes the third id.
        var textId = RhinoDocument.Objects.AddText(ids.First().ToString(), circle.Plane, fontSize, "Arial", false, false,
           TextJustification.TopLeft);
        RhinoDocument.Objects.Lock(textId, true);
        ids.Add(textId);

        RhinoDocument.Views.Redraw();

        // Restore original Osnap setting
        ApplicationSettings.ModelAidSettings.Osnap = osnapSetting;

        return new CircularGradient(circle, circle2, ids, 0, 0, 0, 0, false, circle.Center);
    }
    /// <summary>
    /// For square gradients, the arrowhead is deleted first because its id is kept outside the
    /// gradient's id list. Then every id returned by the gradient's Dispose is unlocked and
    /// deleted, since these objects were locked on creation.
    /// </summary>
    public void RemoveGradientsFromRhinoInterface(List<Gradient> gradients)
    {
        foreach (var gradient in gradients)
        {
            if (gradient is SquareGradient squareGradient)
            {
                RhinoDocument.Objects.Delete(squareGradient.ArrowHead.ArrowHeadId, true);
            }

            foreach (var id in gradient.Dispose())
            {
                RhinoDocument.Objects.Unlock(id, true);
                RhinoDocument.Objects.Delete(id, true);
            }
        }

        RhinoDocument.Views.Redraw();
    }

    public void ClearVisualisationLayers(PrintOrder printOrder)
    {
        // When called from another thread, the method queues itself on Rhino's UI thread and
        // returns without clearing anything on the calling thread.
        if (RhinoApp.InvokeRequired)
        {
            RhinoApp.InvokeOnUiThread(() => ClearVisualisationLayers(printOrder));
            return;
        }

        var doc = RhinoDoc.ActiveDoc;
        if (doc == null)
            return;

        // 1) Delete contents (recurse sub-layers; include hidden/locked)
        var settings = new ObjectEnumeratorSettings
        {
            NormalObjects = true,
            LockedObjects = true,
            HiddenObjects = true,
            ActiveObjects = true
        };

        // Objects are matched by the full path of their layer: the exact root name, or any path
        // below it with the "::" separator. A sibling layer named "Prisatia-Visualisation2" is
        // therefore not touched.
        foreach (var obj in doc.Objects.GetObjectList(settings))
        {
            if (obj == null) continue;
            var li = obj.Attributes.LayerIndex;
            if (li < 0) continue;

            var layer = doc.Layers[li];
            if (layer == null || layer.IsDeleted) continue;

            var path = layer.FullPath;
            if (path == "Prisatia-Visualisation" ||
                path.StartsWith("Prisatia-Visualisation::", StringComparison.Ordinal))
            {
                // Locked objects are unlocked before deletion, as elsewhere in this class.
                if (obj.IsLocked) doc.Objects.Unlock(obj.Id, true);
                doc.Objects.Delete(obj.Id, true);
            }
        }

        // 2) Delete layers (children first)
        var paths = new List<string>();
        for (int i = 0; i < doc.Layers.Count; i++)
        {
            var layer = doc.Layers[i];
            if (layer == null || layer.IsDeleted) continue;

            var p = layer.FullPath;
            if (p == "Prisatia-Visualisation" ||
                p.StartsWith("Prisatia-Visualisation::", StringComparison.Ordinal))
            {
                paths.Add(p);
            }
        }

        // A child's full path is its parent's path plus "::name", so sorting by descending length
        // deletes children before parents. Each layer is looked up by path at deletion time, and
        // paths no longer found are skipped.
        foreach (var fp in paths.OrderByDescending(p => p.Length))
        {
            var idx = doc.Layers.FindByFullPath(fp, -1);
            if (idx >= 0) doc.Layers.Delete(idx, true);
        }

        doc.Views.Redraw();
    }

    /// <summary>
    /// The pick happens first, so a cancelled pick throws InvalidOperationException and leaves the
    /// old point and the print order unchanged. The old point is deleted only if it still exists.
    /// The returned id is what the caller passes back as currentStartingPointGuid next time.
    /// </summary>
    public Guid AddStartpoint(PrintOrder printOrder, Guid currentStartingPointGuid)
    {
        // Create new starting point
        Point3d startingPointFromUserInput = GetStartpointFromUserInput();

        // Remove previously selected starting point
        if (currentStartingPointGuid != Guid.Empty && RhinoDocument.Objects.FindGeometry(currentStartingPointGuid) != null)
        {
            RhinoDocument.Objects.Delete(currentStartingPointGuid, true);
        }

        printOrder.PrintSettings.StartingPoint = startingPointFromUserInput;

        return RhinoDocument.Objects.AddPoint(startingPointFromUserInput);
    }

    /// <summary>
    /// Each ObjRef is rebuilt from its stored object id against the current document, so it
    /// resolves to whatever object now holds that id.
    /// </summary>
    public void UpdateRhinoObjectReferencesInPrintOrder(PrintOrder printOrder)
    {
        // Update ObjRef references of Toolpaths in the PrintOrder (could have deleted and redrawn in the meantime).
        foreach (var toolpath in printOrder.UnslicedToolpaths)
            toolpath.RhinoObjectReference = new ObjRef(RhinoDocument, toolpath.RhinoObjectReference.ObjectId);
    }

    #region Private methods

    private Point3d GetStartpointFromUserInput()
    {
        var gp = new GetPoint();
        gp.SetCommandPrompt("Select Starting Point");
        gp.Get();

        if (gp.CommandResult() == Rhino.Commands.Result.Success)
            return gp.Point();

        throw new InvalidOperationException();
    }

    /// <summary>
    /// Factor from metres to model units, e.g. 1000 for a millimetre model and 1 for a metre model.
    /// </summary>
    private double GetDocumentScaleFactor(RhinoDoc doc)
    {
        return RhinoMath.UnitScale(UnitSystem.Meters, doc.ModelUnitSystem);
    }

    #endregion
}
