using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using BrimeNex.Models.PrintOrderModels;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BrimeNex.Services
{
    internal class GeneratePixelsService
    {
        // The E5 contract is currentLayer * 10000 + totalLayers up to 9999, so currentLayer must stay <= 1676 for the packed value to stay within float's exact integers (2^24).
        private const int MaxCurrentLayer = 1676;
        private const int MaxTotalLayers = 9999;
        private const int LayerPackingMultiplier = 10_000;
        private const double CoincidentPixelTolerance = 0.01;

        public static PrintOrder MakePixels(PrintOrder printOrder)
        {
            var time = Stopwatch.StartNew();
            if (printOrder == null)
            {
                throw new ArgumentNullException(nameof(printOrder));
            }
            // Compute the layer numbers of every toolpath before generating pixels per layer
            AssignLayerIndices(printOrder);
            // This carries across slices and toolpaths. The first curve of any slice can therefore
            // reuse the last pixel of the curve before it, even when that curve is in another
            // toolpath.
            Pixel previousPixel = null;
            foreach (var toolpath in printOrder.Toolpaths)
            {
                foreach (var slice in toolpath.Slices)
                {
                    // Throws once any layer exceeds the packing limits, which stops pixel
                    // generation for the whole order.
                    var currentLayerNumbering = PackLayerNumber(slice.LayerIndex, slice.TotalLayerCount);

                    foreach (var curve in slice.Curves)
                    {
                        var isFirstSubpathOfCurve = true;
                        foreach (var subpath in curve.Subpaths)
                        {
                            if (isFirstSubpathOfCurve)
                            {
                                // Reuse the previous curve's endpoint only when it actually coincides with this curve's start
                                if (previousPixel != null && IsCoincidentWithPreviousPixel(previousPixel, subpath.StartPoint))
                                {
                                    // The shared pixel is relabelled with this slice's packed
                                    // layer number instead of adding a duplicate pixel.
                                    previousPixel.E5 = currentLayerNumbering;
                                }
                                else
                                {
                                    // Add startpoint of curve as a pixel
                                    Pixel startpointOfCurve = GeneratePixelHelper.PointToPixel(
                                        subpath.StartPoint,
                                        subpath.RhinoCurve,
                                        printOrder.PrintSettings.HasRotatingZAxis,
                                        PixelType.NormalPixel);
                                    subpath.Pixels.Add(startpointOfCurve);
                                }
                                isFirstSubpathOfCurve = false;
                            }

                            subpath.GeneratePixels(printOrder.PrintSettings);

                            foreach (Pixel pixel in subpath.Pixels)
                            {
                                // Every pixel in the subpath gets this slice's packed number,
                                // including a start pixel added above.
                                pixel.E5 = currentLayerNumbering;
                            }

                            // Keep the last pixel to determine whether the next curve needs its own start pixel
                            if (subpath.Pixels.Count > 0)
                            {
                                previousPixel = subpath.Pixels[subpath.Pixels.Count - 1];
                            }
                        }
                    }
                }
            }

            // Combine all pixels
            printOrder.Pixels.AddRange(CombineAllPixels(printOrder));

            time.Stop();
            printOrder.PrintOrderStatistics.ProcessTimePerSliceStep[SliceStatus.GeneratedPixels] = time.Elapsed;
            printOrder.SliceStatus = SliceStatus.GeneratedPixels;

            return printOrder;
        }

        /// <summary>
        /// Layers count from 1 within each toolpath. Consecutive slices whose Z matches to two
        /// decimals share one index. For example, Z values 0.2, 0.2 and 0.4 give indices 1, 1 and 2
        /// and a total of 2.
        /// </summary>
        private static void AssignLayerIndices(PrintOrder printOrder)
        {
            foreach (var toolpath in printOrder.Toolpaths)
            {
                var layerCounter = 0;
                double? lastZValue = null;
                foreach (var slice in toolpath.Slices)
                {
                    // Round so that floating point drift does not split one physical layer into several
                    double currentZ = Math.Round(slice.ZValue, 2);
                    if (!lastZValue.HasValue || currentZ != lastZValue.Value)
                    {
                        layerCounter++;
                        lastZValue = currentZ;
                    }
                    slice.LayerIndex = layerCounter;
                }
                // A second pass is needed because the total is known only after every slice has
                // been counted.
                foreach (var slice in toolpath.Slices)
                {
                    slice.TotalLayerCount = layerCounter;
                }
            }
        }

        // E5 encodes currentLayer * 10000 + totalLayers. Throw if either component exceeds what the format can carry.
        private static float PackLayerNumber(int currentLayer, int totalLayers)
        {
            if (currentLayer > MaxCurrentLayer || totalLayers > MaxTotalLayers)
            {
                throw new InvalidOperationException(
                    $"Layer encoding overflow: layer {currentLayer}/{totalLayers} exceeds the E5 packing ceiling ({MaxCurrentLayer} layers / {MaxTotalLayers} total).");
            }

            // For example, layer 12 of 340 packs to 120340.
            return currentLayer * LayerPackingMultiplier + totalLayers;
        }

        // Returns true when the shared endpoint between the previous pixel and the next subpath start is within tolerance
        private static bool IsCoincidentWithPreviousPixel(Pixel previousPixel, Rhino.Geometry.Point3d candidateStartPoint)
        {
            var deltaX = previousPixel.X - candidateStartPoint.X;
            var deltaY = previousPixel.Y - candidateStartPoint.Y;
            var deltaZ = previousPixel.Z - candidateStartPoint.Z;
            var distanceSquared = deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ;
            // Compares squared values, so no square root is needed. The check means the points lie
            // within 0.01 of each other in 3D.
            return distanceSquared <= CoincidentPixelTolerance * CoincidentPixelTolerance;
        }

        /// <summary>
        /// Pixels are appended in toolpath order, as each toolpath returns them.
        /// </summary>
        private static List<Pixel> CombineAllPixels(PrintOrder printOrder)
        {
            var combinedPixels = new List<Pixel>();
            // Combine all slices of toolpath, then all toolpaths for one print order
            foreach (var currentToolpath in printOrder.Toolpaths)
            {
                // Add pixels of every slice
                combinedPixels.AddRange(currentToolpath.GetPixelsForToolpath());
            }
            return combinedPixels;
        }
    }
}
