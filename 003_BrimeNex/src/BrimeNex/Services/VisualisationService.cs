/*
 * Rebuilds Rhino layers that show a print order: a root layer with child layers for the pixel path
 * as lines, the source curves, direction arrows, transition curves and pixel points.
 * UpdateVisualisationLayers runs on Rhino's UI thread. It takes each child layer's colour and
 * visibility from the print order's stored layers, builds that layer, and stores the resulting
 * Rhino layer back for the next rebuild. GetOrCreateChildLayer clears the objects on a layer it
 * finds, so repeated updates replace geometry rather than stacking it. With the gantry feature
 * enabled, lines and points are shifted by the pixels' E1 to E3 values, the gantry origin and a
 * height offset.
 */
using BrimeNex.Models.PrintOrderModels;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace BrimeNex.Services
{
    public class VisualisationService
    {
        public static void UpdateVisualisationLayers(PrintOrder printOrder, Rhino.RhinoDoc doc)
        {

            // A null document falls back to the active one; with neither, nothing is drawn.
            doc ??= Rhino.RhinoDoc.ActiveDoc;

            if (doc == null)
            {
                return;
            }

            // A call from another thread re-posts itself to the UI thread with the already
            // resolved document and returns at once.
            if (Rhino.RhinoApp.InvokeRequired)
            {
                Rhino.RhinoApp.InvokeOnUiThread(new Action(() => UpdateVisualisationLayers(printOrder, doc)));
                return;
            }
            else

            {


                var rootLayer = GetOrCreateRootLayer(doc, "Prisatia-Visualisation", Color.Green);

                // Each child layer in VisualisationLayers must already be set, because its Color
                // and IsVisible seed the rebuild; the layer returned for it then replaces it.
                var layers = printOrder.VisualisationLayers;

                layers.ToolpathLayer = CreateToolpathsLayer(doc, rootLayer, printOrder , layers.ToolpathLayer.Color, layers.ToolpathLayer.IsVisible);
                layers.CurvesLayer = CreateCurvesLayer(doc, rootLayer, printOrder.Toolpaths, layers.CurvesLayer.Color, layers.CurvesLayer.IsVisible);
                layers.DirectionsLayer = CreateDirectionsLayer(doc, rootLayer, printOrder.Toolpaths, layers.DirectionsLayer.Color, layers.DirectionsLayer.IsVisible);
                layers.TransitionsLayer = CreateTransitionsLayer(doc, rootLayer, printOrder.Toolpaths, layers.TransitionsLayer.Color, layers.TransitionsLayer.IsVisible);
                layers.PixelsLayer = CreatePixelsLayer(doc, rootLayer, printOrder,layers.PixelsLayer.Color, layers.PixelsLayer.IsVisible);

                // One redraw follows after all five layers have been rebuilt.
                doc.Views.Redraw();
            }


        }

        /// <summary>
        /// Draws the pixel path as straight segments between consecutive pixels, so n pixels give
        /// n-1 lines and fewer than two give none.
        /// </summary>
        public static Rhino.DocObjects.Layer CreateToolpathsLayer(Rhino.RhinoDoc doc, Rhino.DocObjects.Layer parentLayer, PrintOrder printOrder, Color toolpathColor, bool isVisible)
        {
            var toolpathLayer = GetOrCreateChildLayer(doc, parentLayer, "Toolpaths", toolpathColor);

            // The layer that is found or created gets the requested visibility and parent, and
            // objects are added to it by index through the shared attributes.
            toolpathLayer.IsVisible = isVisible;

            toolpathLayer.ParentLayerId = parentLayer.Id;

            var objectAttributes = new ObjectAttributes
            {
                LayerIndex = toolpathLayer.Index
            };

            BrimeNex.Models.PrintOrderModels.Pixel previousPixel = null;

            // Computed once per layer and applied to every segment.
            var gantryStartingHeightOffset = GetGantryStartingHeightOffset(printOrder);

            foreach (var pixel in printOrder.Pixels)
            {
                if (previousPixel != null)
                {
                    doc.Objects.Add(GenerateVisualisationLine(pixel, previousPixel, printOrder.PrintSettings.Features.GantryRobot.IsEnabled, gantryStartingHeightOffset), objectAttributes);
                }
                previousPixel = pixel;
            }

            return toolpathLayer;
        }

        /// <summary>
        /// Adds only the transition curves of curves that have a transition, walking toolpaths,
        /// then slices, then curves in order.
        /// </summary>
        public static Rhino.DocObjects.Layer CreateTransitionsLayer(Rhino.RhinoDoc doc, Rhino.DocObjects.Layer parentLayer, ObservableCollection<Toolpath> toolpaths, Color transitionColor, bool isVisible)
        {
            var transitionLayer = GetOrCreateChildLayer(doc, parentLayer, "Transitions", transitionColor);

            transitionLayer.IsVisible = isVisible;

            transitionLayer.ParentLayerId = parentLayer.Id;

            var objectAttributes = new ObjectAttributes
            {
                LayerIndex = transitionLayer.Index
            };

            foreach (var toolpath in toolpaths)
            {
                foreach (var slice in toolpath.Slices)
                {
                    foreach (var curve in slice.Curves)
                    {
                        if (curve.Transition != null)
                        {
                            doc.Objects.Add(curve.Transition.RhinoCurve, objectAttributes);
                        }
                    }
                }
            }


            return transitionLayer;
        }

        /// <summary>
        /// Adds every curve's Rhino curve unchanged, whether or not it has a transition.
        /// </summary>
        public static Rhino.DocObjects.Layer CreateCurvesLayer(Rhino.RhinoDoc doc, Rhino.DocObjects.Layer parentLayer, ObservableCollection<Toolpath> toolpaths, Color curvesColor, bool isVisible)
        {
            var curveLayer = GetOrCreateChildLayer(doc, parentLayer, "Curves", curvesColor);

            curveLayer.IsVisible = isVisible;

            curveLayer.ParentLayerId = parentLayer.Id;

            var objectAttributes = new ObjectAttributes
            {
                LayerIndex = curveLayer.Index
            };

            foreach (var toolpath in toolpaths)
            {
                foreach (var slice in toolpath.Slices)
                {
                    foreach (var curve in slice.Curves)
                    {

                        doc.Objects.AddCurve(curve.RhinoCurve, objectAttributes);
                    }
                }
            }


            return curveLayer;
        }

        /// <summary>
        /// Adds one arrow polyline per curve, drawn at the curve's start.
        /// </summary>
        public static Rhino.DocObjects.Layer CreateDirectionsLayer(Rhino.RhinoDoc doc, Rhino.DocObjects.Layer parentLayer, ObservableCollection<Toolpath> toolpaths, Color directionColor, bool isVisible)
        {
            var directionsLayer = GetOrCreateChildLayer(doc, parentLayer, "Directions", directionColor);

            directionsLayer.IsVisible = isVisible;

            directionsLayer.ParentLayerId = parentLayer.Id;

            var objectAttributes = new ObjectAttributes
            {
                LayerIndex = directionsLayer.Index
            };

            foreach (var toolpath in toolpaths)
            {
                foreach (var slice in toolpath.Slices)
                {
                    foreach (var curve in slice.Curves)
                    {
                        var arrowPoints = CreateArrowHead(curve);
                        doc.Objects.AddPolyline(arrowPoints, objectAttributes);
                    }
                }
            }

            return directionsLayer;
        }

        /// <summary>
        /// Adds one point per pixel. Each point carries its position in the pixel list as a "Pixel
        /// Index" user string and a "TCP_" name, so a picked point can be traced back to its pixel.
        /// </summary>
        public static Rhino.DocObjects.Layer CreatePixelsLayer(Rhino.RhinoDoc doc, Rhino.DocObjects.Layer parentLayer, PrintOrder printOrder, Color pixelColor, bool isVisible)
        {
            var pixelLayer = GetOrCreateChildLayer(doc, parentLayer, "Pixels", pixelColor);

            pixelLayer.IsVisible = isVisible;

            pixelLayer.ParentLayerId = parentLayer.Id;

            var objectAttributes = new ObjectAttributes
            {
                LayerIndex = pixelLayer.Index
            };

            var gantryStartingHeightOffset = GetGantryStartingHeightOffset(printOrder);

            foreach ((BrimeNex.Models.PrintOrderModels.Pixel p, int i) in printOrder.Pixels.Select((p, i) => (p, i)))
            {
                // The attributes object is shared, so its user string and name are set again
                // before each point is added.
                objectAttributes.SetUserString("Pixel Index", i.ToString(CultureInfo.InvariantCulture) ?? "");
                double pixelX = p.X;
                double pixelY = p.Y;
                double pixelZ = p.Z;

                // Applies the same gantry shift as GenerateVisualisationLine, so the points sit on
                // the drawn path.
                if(printOrder.PrintSettings.Features.GantryRobot.IsEnabled)
                {
                     pixelX += p.E1 + GantryRobotService.GantryOriginGlobalFrameX;
                     pixelY += p.E2 + GantryRobotService.GantryOriginGlobalFrameY;
                     pixelZ += p.E3 + GantryRobotService.GantryOriginGlobalFrameZ - gantryStartingHeightOffset;
                }

                var point = new Point3d(pixelX, pixelY, pixelZ);
                objectAttributes.Name = "TCP_" + i.ToString(CultureInfo.InvariantCulture);
                doc.Objects.AddPoint(point, objectAttributes);
            }


            return pixelLayer;
        }

        /// <summary>
        /// Builds a closed triangle: the tip 14 units along the curve, then two points 4 units
        /// below and above the curve's start, then the tip again. It points along the curve's
        /// initial direction and stands in a vertical plane.
        /// </summary>
        private static Polyline CreateArrowHead(BrimeNex.Models.PrintOrderModels.Curve curve)
        {
            var arrowToolpath = new List<Point3d>();

            arrowToolpath.Add(curve.RhinoCurve.PointAtLength(14));
            arrowToolpath.Add(new Point3d(curve.RhinoCurve.PointAtStart.X, curve.RhinoCurve.PointAtStart.Y, curve.RhinoCurve.PointAtStart.Z - 4));
            arrowToolpath.Add(new Point3d(curve.RhinoCurve.PointAtStart.X, curve.RhinoCurve.PointAtStart.Y, curve.RhinoCurve.PointAtStart.Z + 4));
            arrowToolpath.Add(curve.RhinoCurve.PointAtLength(14));

            return new Polyline(arrowToolpath.ToArray());
        }

        /// <summary>
        /// Without the gantry feature the segment joins the raw pixel coordinates. With it, each
        /// end is shifted by its pixel's E1, E2 and E3 plus the gantry's global origin, and Z is
        /// also lowered by the starting height offset.
        /// </summary>
        private static LineCurve GenerateVisualisationLine(BrimeNex.Models.PrintOrderModels.Pixel startPixel, BrimeNex.Models.PrintOrderModels.Pixel endPixel, bool isGantryRobotEnabled , float startingHeightOffset)
        {
            var pixelStartX = startPixel.X;
            var pixelStartY = startPixel.Y;
            var pixelStartZ = startPixel.Z;
            var pixelEndX = endPixel.X;
            var pixelEndY = endPixel.Y;
            var pixelEndZ = endPixel.Z;

            if (isGantryRobotEnabled)
            {
                pixelStartX = startPixel.X + (startPixel.E1 + GantryRobotService.GantryOriginGlobalFrameX);
                pixelStartY = startPixel.Y + (startPixel.E2 + GantryRobotService.GantryOriginGlobalFrameY);
                pixelStartZ = startPixel.Z + (startPixel.E3 + GantryRobotService.GantryOriginGlobalFrameZ - startingHeightOffset);
                pixelEndX = endPixel.X + (endPixel.E1 + GantryRobotService.GantryOriginGlobalFrameX);
                pixelEndY = endPixel.Y + (endPixel.E2 + GantryRobotService.GantryOriginGlobalFrameY);
                pixelEndZ = endPixel.Z + (endPixel.E3 + GantryRobotService.GantryOriginGlobalFrameZ - startingHeightOffset);
            }

            var startPoint = new Point3d(pixelStartX, pixelStartY, pixelStartZ);
            var endPoint = new Point3d(pixelEndX, pixelEndY, pixelEndZ);

            return new LineCurve(startPoint, endPoint);

        }

        /// <summary>
        /// Adds the printbed height to the first toolpath's layer height, using 0 for the layer
        /// height when there is no toolpath or no settings. For a printbed height of 800 and a
        /// layer height of 10, Z is lowered by 810.
        /// </summary>
        private static float GetGantryStartingHeightOffset(PrintOrder printOrder)
        {
            float layerHeight = (float)(printOrder.Toolpaths.FirstOrDefault()?.ToolpathSettings?.LayerHeight ?? 0);
            return printOrder.PrintSettings.Features.GantryRobot.PrintbedHeight + layerHeight;
        }

        /// <summary>
        /// Finds the child layer by the full path parent::name. If it exists, every object on it is
        /// deleted first, so callers can refill it.
        /// </summary>
        private static Rhino.DocObjects.Layer GetOrCreateChildLayer(Rhino.RhinoDoc doc, Rhino.DocObjects.Layer parentLayer, string layerName, Color color)
        {
            // Uses the parent's Name as its full path, which matches only when the parent is a
            // top-level layer.
            var fullPath = parentLayer.Name + "::" + layerName;

            var existingIndex = doc.Layers.FindByFullPath(fullPath, -1);

            if (existingIndex >= 0)
            {
                // The matching objects are collected into a list before any delete, so deleting
                // does not happen during the enumeration.
                foreach (var rhinoObject in doc.Objects.Where(o => o.Attributes.LayerIndex == existingIndex).ToList())
                {
                    doc.Objects.Delete(rhinoObject.Id, true);
                }

                return doc.Layers[existingIndex];
            }

            var newLayer = new Rhino.DocObjects.Layer
            {
                Name = layerName,
                Color = color,
                ParentLayerId = parentLayer.Id
            };

            // Layers.Add returns a negative index when the layer cannot be added.
            var addedIndex = doc.Layers.Add(newLayer);

            if (addedIndex >= 0)
            {
                return doc.Layers[addedIndex];
            }

            // If adding failed, looks for a child of this parent with the same name, compared
            // case-insensitively, and restores it if it is marked deleted.
            for (int i = 0; i < doc.Layers.Count; i++)
            {
                var layer = doc.Layers[i];

                if (layer != null && layer.ParentLayerId == parentLayer.Id && !string.IsNullOrEmpty(layer.Name) && layer.Name.Equals(layerName, StringComparison.OrdinalIgnoreCase))
                {
                    if (layer.IsDeleted)
                    {
                        doc.Layers.Undelete(i);
                    }

                    return doc.Layers[i];
                }
            }

            // As a last resort, appends the first four characters of a new GUID to the name to get
            // a distinct layer.
            var uniqueLayer = new Rhino.DocObjects.Layer
            {
                Name = layerName + " " + Guid.NewGuid().ToString("N").Substring(0, 4),
                Color = color,
                ParentLayerId = parentLayer.Id
            };

            var uniqueIndex = doc.Layers.Add(uniqueLayer);

            if (uniqueIndex >= 0)
            {
                return doc.Layers[uniqueIndex];
            }

            // Reached only when even the uniquely named layer cannot be added.
            throw new InvalidOperationException("Could not create child layer: " + layerName);
        }

        /// <summary>
        /// Uses the same lookup and fallbacks as GetOrCreateChildLayer, but for a top-level layer
        /// found by name, and an existing layer keeps its objects.
        /// </summary>
        private static Rhino.DocObjects.Layer GetOrCreateRootLayer(Rhino.RhinoDoc doc, string layerName, Color color)
        {
            var existingIndex = doc.Layers.FindByFullPath(layerName, -1);

            if (existingIndex >= 0)
            {
                return doc.Layers[existingIndex];
            }

            var addedIndex = doc.Layers.Add(layerName, color);

            if (addedIndex >= 0)
            {
                return doc.Layers[addedIndex];
            }

            for (int i = 0; i < doc.Layers.Count; i++)
            {
                var layer = doc.Layers[i];

                if (layer != null && !string.IsNullOrEmpty(layer.Name) && layer.Name.Equals(layerName, StringComparison.OrdinalIgnoreCase))
                {
                    if (layer.IsDeleted)
                    {
                        doc.Layers.Undelete(i);
                    }

                    return doc.Layers[i];
                }
            }

            var uniqueName = layerName + " " + Guid.NewGuid().ToString("N").Substring(0, 4);

            var uniqueIndex = doc.Layers.Add(uniqueName, color);

            if (uniqueIndex >= 0)
            {
                return doc.Layers[uniqueIndex];
            }

            throw new InvalidOperationException("Could not create root layer: " + layerName);
        }
    }

}
