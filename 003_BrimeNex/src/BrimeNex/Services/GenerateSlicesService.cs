/*
 * Cuts each toolpath's model into horizontal slices one layer height apart. GenerateSlices checks
 * its inputs and replaces every toolpath's Slices with the list that CreateSlicesForToolpath
 * builds. It then records the elapsed time and the GeneratedSlices status. A flat surface is laid
 * on the bottom face of the model's widened bounding box and stepped upward layer by layer. At
 * each step its Brep is intersected with the model's Brep through GenerateCurvesService to fill
 * one Slice.
 */
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BrimeNex.Services
{
    internal class GenerateSlicesService
    {
        public static PrintOrder GenerateSlices(PrintOrder printOrder, double modelAbsoluteTolerance)
        {
            // Enforce a minimum tolerance
            if (modelAbsoluteTolerance <= 0.001)
            {
                // Any value at or below 0.001, including zero or a negative value, becomes 0.001,
                // so the intersections never run with a smaller tolerance.
                modelAbsoluteTolerance = 0.001;
            }

            var time = Stopwatch.StartNew();
            if (printOrder.Toolpaths == null)
            {
                throw new ArgumentNullException(nameof(printOrder.Toolpaths));
            }
            if (printOrder.Toolpaths?.Any() != true)
            {
                throw new ArgumentOutOfRangeException(nameof(printOrder.Toolpaths));
            }

            foreach (var toolpath in printOrder.Toolpaths)
            {
                // Earlier slices are replaced rather than appended to, so running this step again
                // rebuilds them.
                toolpath.Slices = CreateSlicesForToolpath(toolpath, modelAbsoluteTolerance);
            }

            time.Stop();
            printOrder.PrintOrderStatistics.ProcessTimePerSliceStep[SliceStatus.GeneratedSlices] = time.Elapsed;
            printOrder.SliceStatus = SliceStatus.GeneratedSlices;

            return printOrder;
        }

        private static List<Slice> CreateSlicesForToolpath(
            Toolpath toolpath,
            double modelAbsoluteTolerance)
        {
            if (toolpath == null)
            {
                throw new ArgumentNullException(nameof(toolpath));
            }
            var targetGeometry = toolpath.RhinoObjectReference.Geometry();
            if (targetGeometry == null)
            {
                // If the reference no longer yields geometry, the object is looked up again by its
                // id. The active document is used whenever one exists, even if it does not hold
                // the object. Only when there is no active document are the open documents
                // searched for one holding it.
                var doc = RhinoDoc.ActiveDoc ?? RhinoDoc.OpenDocuments().FirstOrDefault(d => d.Objects.FindId(toolpath.RhinoObjectReference.ObjectId) != null);
                if (doc == null)
                {
                    throw new InvalidOperationException("Could not find an open Rhino document containing the lost geometry.");
                }
                var rhinoObject = doc.Objects.FindId(toolpath.RhinoObjectReference.ObjectId);
                if (rhinoObject == null)
                {
                    throw new InvalidOperationException("The 3D model was deleted from the Rhino document before slicing could begin.");
                }
                targetGeometry = rhinoObject.Geometry;
            }
            // 1) Get inflated bounding box
            var xInflate = 1000;
            var yInflate = 1000;
            var zInflate = 0;
            // Only X and Y are widened, by 1000 in each direction, so the cutting surface reaches
            // past the model's outline while the box's Z range stays the model's own.
            var inflatedBoundingBox = CreateInflatedBoundingBox(targetGeometry, xInflate, yInflate, zInflate, modelAbsoluteTolerance);
            // 2) Create plane surface out of inflated bounding box
            var planeSurface = CreatePlaneSurfaceFromBoundingBox(inflatedBoundingBox);
            // 3) Create slices
            var lowestZValueBoundingBox = inflatedBoundingBox.Min.Z;
            var slices = new List<Slice>();
            var numberOfSlices = toolpath.LayerCount;
            var layerHeight = toolpath.ToolpathSettings.LayerHeight;
            var translationX = 0.0;
            var translationY = 0.0;
            var translationZ = layerHeight;

            // The model is converted to a Brep once and reused for every layer. For geometry
            // without a Brep form this stays null, no slice is added, and the toolpath gets an
            // empty list.
            Brep cachedBrep = null;
            if (targetGeometry.HasBrepForm)
            {
                cachedBrep = Brep.TryConvertBrep(targetGeometry);
            }

            for (int currLayerIndex = 0; currLayerIndex < numberOfSlices; currLayerIndex++)
            {
                // The surface starts at the box's lowest Z, so layer 0 cuts the model's bottom.
                // Every later layer first lifts it by one layer height, which keeps it at the
                // height computed below.
                if (currLayerIndex != 0)
                {
                    // Move the slicing plane up by one layer
                    planeSurface.Translate(translationX, translationY, translationZ);
                }
                if (cachedBrep != null)
                {
                    // 4) Generate slice with the current Z
                    var absoluteSliceZVal = CalculateAbsoluteZValueForSlice(currLayerIndex, layerHeight, lowestZValueBoundingBox);
                    slices.Add(GenerateSliceForBrep(
                        toolpath,
                        cachedBrep,
                        planeSurface.ToBrep(),
                        absoluteSliceZVal,
                        modelAbsoluteTolerance));
                }
            }
            return slices;
        }

        private static BoundingBox CreateInflatedBoundingBox(GeometryBase targetGeometry, int inflateX, int inflateY, int inflateZ, double modelAbsoluteTolerance)
        {
            if (targetGeometry == null)
            {
                throw new ArgumentNullException(nameof(targetGeometry));
            }
            var boundingBox = targetGeometry.GetBoundingBox(accurate: true);
            boundingBox.Inflate(inflateX, inflateY, 0);
            return boundingBox;
        }

        private static PlaneSurface CreatePlaneSurfaceFromBoundingBox(BoundingBox boundingBox)
        {
            var corners = boundingBox.GetCorners();
            // The first three corners lie on the box's bottom face, so the plane sits at its
            // lowest Z with axes along its X and Y edges, and the intervals span its full width
            // and depth.
            var plane = new Plane(corners[0], corners[1], corners[2]);
            var xInterval = new Interval(0, corners[0].DistanceTo(corners[1]));
            var yInterval = new Interval(0, corners[1].DistanceTo(corners[2]));
            return new PlaneSurface(plane, xInterval, yInterval);
        }

        private static double CalculateAbsoluteZValueForSlice(int currLayerIndex, double layerHeight, double lowestZValueBoundingBox)
        {
            // Example: layer 3 with a layer height of 0.2 above a lowest Z of 10 gives 10.6, which
            // is where the surface sits after three lifts.
            return (currLayerIndex * layerHeight) + lowestZValueBoundingBox;
        }

        // 4)
        private static Slice GenerateSliceForBrep(Toolpath toolpath, Brep targetBrep, Brep slicingBrep, double absoluteSliceZVal, double modelAbsoluteTolerance)
        {
            // The slice is created first so it can be handed to the intersection together with its
            // toolpath.
            var currentSlice = new Slice(absoluteSliceZVal, toolpath);
            currentSlice.Curves.AddRange(GenerateCurvesService.GenerateCurvesByBrepIntersecting(toolpath, currentSlice, targetBrep, slicingBrep, modelAbsoluteTolerance));
            return currentSlice;
        }
    }
}
