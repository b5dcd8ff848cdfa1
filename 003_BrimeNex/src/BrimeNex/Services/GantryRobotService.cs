/*
 * Turns a list of print pixels into coordinated motion for a gantry that carries a robot arm. It
 * writes gantry axis positions into E1 to E3 and rewrites X, Y and Z as robot-local offsets.
 * RunAlgorithm runs seven steps in a fixed order over one shared pixel list, and every helper
 * mutates that list in place: point filtering, a lazy Y deadband, a per-axis search for the widest
 * averaging window that keeps the arm within reach, conversion to gantry positions, per-move
 * distances in E4, and the robot-local conversion. The window search works on arc length, using a
 * cumulative distance cache and evenly spaced resampled targets with prefix sums, so each pixel's
 * window average is found by binary search. A closing check only logs Y reach violations.
 */
using BrimeNex.PrisatiaFeatures.GantryRobotFeature;
using BrimeNex.Models.Enums;
using BrimeNex.Models.Helpers;
using BrimeNex.Models.PrintOrderModels;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Formatting = Newtonsoft.Json.Formatting;

namespace BrimeNex.Services;

public class GantryRobotService
{
    /// <summary>
    /// Shared by every call in the process; the default discards messages, so callers set it once
    /// before running to see the step log.
    /// </summary>
    public static Action<string> Logger { get; set; } = _ => { };

    /// <summary>
    /// Global position of the gantry origin; CalculateGantryPath subtracts it as a shift and
    /// CalculateRobotPath subtracts it again for robot-local coordinates, so with X and Y at zero
    /// only Z is moved, by 1612.5 mm.
    /// </summary>
    public const float GantryOriginGlobalFrameX = 0;
    public const float GantryOriginGlobalFrameY = 0;
    public const float GantryOriginGlobalFrameZ = 1612.5f;

    /// <summary>
    /// Offsets added to each gantry target in CalculateGantryPath; ClearanceX also enters the X
    /// reach check and ClearanceY the final Y validation.
    /// </summary>
    private const float ClearanceX = -300;
    private const float ClearanceY = 1200;
    private const float ClearanceZ = 700;
    
    /// <summary>
    /// Per-axis reach limits in mm that a smoothing window must respect at every pixel; the Y limit
    /// is also scaled by the deadband ratio to size the lazy Y band.
    /// </summary>
    private const float RobotArmRangeRadiusX = 800;
    private const float RobotArmRangeRadiusY = 200;
    private const float RobotArmRangeRadiusZ = 150;

    /// <summary>
    /// Distances are multiplied and then divided by this factor, so it cancels and E4 stays a plain
    /// millimetre distance.
    /// </summary>
    private const double TimingDistanceScale = 10.0;

    /// <summary>
    /// Eight halvings of the 0 to 5000 mm interval resolve the window to 5000 / 256, about 19.5 mm.
    /// </summary>
    private const int MaxSearchSteps = 8;

    /// <summary>
    /// Upper bound of the window search, which is tried first on its own; it is also written into
    /// E4 of the first pixel.
    /// </summary>
    private const float InitialMaxWindowLength = 5000;

    /// <summary>
    /// 1500 samples per 1000 mm give a resampling step of about 0.667 mm.
    /// </summary>
    private const int RediscretizationSegmentsPerMeter = 1500;

    public static void ExportTestData(PrintOrder printOrder, string filePath)
    {
        // Copies the pixel list into a new list of the same Pixel objects, then writes it as
        // indented JSON, overwriting any file at the path.
        var data = new GantryTestData
        {
            Pixels = printOrder.Pixels.ToList()
        };
        
        var json = JsonConvert.SerializeObject(data, Formatting.Indented);
        
        File.WriteAllText(filePath, json);
    }
    
    /// <summary>
    /// Modifies the order's pixels in place and returns the same instance; the first layer height
    /// comes from the first toolpath's settings and falls back to 0 when there is no toolpath or no
    /// setting.
    /// </summary>
    public static PrintOrder AddGantryRobotFeature(PrintOrder printOrder)
    {
        var layerHeight = (float)(printOrder.Toolpaths.FirstOrDefault()?.ToolpathSettings?.LayerHeight ?? 0);
        RunAlgorithm(printOrder.Pixels, printOrder.PrintSettings.Features.GantryRobot, layerHeight);
        return printOrder;
    }

    /// <summary>
    /// Runs the same pipeline on loose test data with a freshly enabled gantry whose other
    /// settings, such as the deadband ratio, keep their defaults.
    /// </summary>
    public static void AddGantryRobotFeature(GantryTestData data, float toolLength, float printbedHeight = 0, float firstLayerHeight = 0)
    {
        var gantryRobot = new GantryRobot(enabled: true)
        {
            ToolLength = toolLength,
            PrintbedHeight = printbedHeight
        };
        RunAlgorithm(data.Pixels, gantryRobot, firstLayerHeight);
    }

    private static void Log(string message)
    {
        Logger(message);
    }

    /// <summary>
    /// Expects at least one pixel, because the filter calls First on the list and the deadband
    /// reads pixels[0].
    /// </summary>
    private static void RunAlgorithm(List<Pixel> pixels, GantryRobot gantryRobot, float firstLayerHeight)
    {
        var pixelCount = pixels.Count;
        Log($"Gantry: starting gantry path generation for {pixelCount} pixels.");

        // Shifts every Z by the bed height plus first layer height before any step reads Z; e.g. a
        // 50 mm bed and a 2 mm layer add 52 mm to each pixel.
        var startingHeight = gantryRobot.PrintbedHeight + firstLayerHeight;
        if (startingHeight != 0)
        {
            Log($"Gantry: applying starting height offset of {startingHeight}mm (printbed height {gantryRobot.PrintbedHeight}mm + first layer height {firstLayerHeight}mm) to all pixel Z targets.");
            foreach (var pixel in pixels)
            {
                pixel.Z += startingHeight;
            }
        }

        // Points closer than 0.25 mm to the last kept point are dropped, which also keeps the
        // cumulative path distances strictly rising for the window search.
        var minimumInputPointSpacing = 0.25;
        
        Log($"Gantry: step 1/7 - filtering redundant input points with {minimumInputPointSpacing:F2}mm tolerance.");
        RemoveRedundantPixelsWithinTolerance(pixels, minimumInputPointSpacing);
        Log($"Gantry: step 1/7 complete - reduced path from {pixelCount} to {pixels.Count} pixels.");

        // E1, E2 and E3 start as copies of the TCP coordinates, and every step up to
        // CalculateGantryPath treats them as gantry targets in the same global frame.
        InitializeGantryTargetCoordinates(pixels);

        // The ratio is rounded to two decimals first, so a ratio of 0.5 gives a 100 mm band.
        var deadbandRadiusY = (float)Math.Round(gantryRobot.DeadbandRatio, 2) * RobotArmRangeRadiusY;
        Log($"Gantry: step 2/7 - generating lazy Y deadband path with {deadbandRadiusY:F0}mm reach.");
        ApplyLazyYDeadbandPath(pixels, deadbandRadiusY, out var moveCount);
        Log($"Gantry: step 2/7 complete - lazy Y path generated with {moveCount} deadband corrections.");

        Log("Gantry: step 3/7 - maximizing per-axis smoothing windows.");
        // All three searches run before any result is applied; each reads only its own E axis, and
        // the distance cache comes from X, Y and Z, which these steps leave untouched.
        var xResult = SearchOptimalWindow(pixels, GantryAxis.X, RobotArmRangeRadiusX, RediscretizationSegmentsPerMeter);
        var yResult = SearchOptimalWindow(pixels, GantryAxis.Y, RobotArmRangeRadiusY, RediscretizationSegmentsPerMeter);
        var zResult = SearchOptimalWindow(pixels, GantryAxis.Z, RobotArmRangeRadiusZ, RediscretizationSegmentsPerMeter);
        Log($"Gantry: step 3/7 complete - using X={xResult.WindowLength:F0}mm, " +
                  $"Y={yResult.WindowLength:F0}mm, Z={zResult.WindowLength:F0}mm smoothing windows.");

        Log("Gantry: step 4/7 - applying optimized per-axis gantry targets.");
        ApplySmoothedGantryTargetsForAxis(pixels, GantryAxis.X, xResult.SmoothedTargets);
        ApplySmoothedGantryTargetsForAxis(pixels, GantryAxis.Y, yResult.SmoothedTargets);
        ApplySmoothedGantryTargetsForAxis(pixels, GantryAxis.Z, zResult.SmoothedTargets);
        
        // E6 records each pixel's index in the filtered list so the validation log can point to
        // it.
        for (var i = 0; i < pixels.Count; i++)
        {
            pixels[i].E6 = i;
        }
        Log("Gantry: step 4/7 complete - axis targets calculated.");

        Log("Gantry: step 5/7 - converting smoothed targets to gantry axis positions.");
        CalculateGantryPath(pixels, GantryOriginGlobalFrameX, GantryOriginGlobalFrameY, GantryOriginGlobalFrameZ,
            gantryRobot.ToolLength);
        Log("Gantry: step 5/7 complete - gantry axis positions calculated.");

        Log("Gantry: step 6/7 - calculating movement distance.");
        // Must run before step 7, because CalculateRobotPath overwrites X, Y and Z with
        // robot-local values; each E4 holds the global TCP distance from the previous pixel,
        // rounded to 4 decimals, and the first pixel gets InitialMaxWindowLength instead.
        for (var i = 0; i < pixels.Count; i++)
        {
            if (i == 0)
            {
                pixels[i].E4 = InitialMaxWindowLength;
            }
            
            if (i < pixels.Count - 1)
            {
                var distance = CalculateMovementDistance(pixels[i], pixels[i+1]);
                pixels[i+1].E4 = (float)Math.Round(distance, 4);     
            }
        }
        Log("Gantry: step 6/7 complete - distance values calculated.");

        Log("Gantry: step 7/7 - converting global TCP path to robot-local coordinates.");
        CalculateRobotPath(pixels, GantryOriginGlobalFrameX, GantryOriginGlobalFrameY, GantryOriginGlobalFrameZ);
        Log("Gantry: step 7/7 complete - robot-local path calculated.");

        // After step 7, p.Y equals Y minus (smoothed Y target + ClearanceY), so adding ClearanceY
        // back yields the arm's Y offset from the gantry; anything past the reach plus a 1 mm
        // tolerance is only logged, not corrected.
        var yViolationCount = 0;
        foreach (var p in pixels)
        {
            if (Math.Abs(p.Y + ClearanceY) > RobotArmRangeRadiusY + 1)
            {
                yViolationCount++;
                Log($"[DEBUG ERROR] Robot Y-motion out of range! Deviation: {Math.Abs(p.Y + ClearanceY):F2}mm at Pixel Index {p.E6}. Reach limit is {RobotArmRangeRadiusY:F0}mm.");
            }
        }
        Log(yViolationCount == 0
            ? "Gantry: validation complete - no Y reach violations found."
            : $"Gantry: validation complete - found {yViolationCount} Y reach violations.");
        Log("Gantry: gantry path generation complete.");
    }

    /// <summary>
    /// Keeps the first pixel, then each pixel at least the tolerance away from the last kept one
    /// rather than from its direct predecessor, so a run of tiny steps still keeps a point once it
    /// has drifted far enough; an empty list makes First throw.
    /// </summary>
    private static void RemoveRedundantPixelsWithinTolerance(List<Pixel> pixels, double minimumDistanceTolerance)
    {
        var filteredPixels = new List<Pixel>();
        var lastKeptPixel = pixels.First();
        filteredPixels.Add(lastKeptPixel);

        for (var i = 1; i < pixels.Count; i++)
        {
            var pixel = pixels[i];
            if (DistancePixelsTCP(lastKeptPixel, pixel) < minimumDistanceTolerance)
            {
                continue;
            }

            filteredPixels.Add(pixel);
            lastKeptPixel = pixel;
        }

        // Rewrites the caller's list in place, so every later step sees only the filtered pixels.
        pixels.Clear();
        pixels.AddRange(filteredPixels);
    }

    private static void InitializeGantryTargetCoordinates(List<Pixel> pixels)
    {
        foreach (var pixel in pixels)
        {
            pixel.E1 = pixel.X;
            pixel.E2 = pixel.Y;
            pixel.E3 = pixel.Z;
        }
    }

    /// <summary>
    /// Returns the straight-line distance, because the scale multiplies each delta and then divides
    /// the root; e.g. deltas of 3 and 4 mm give 5 mm.
    /// </summary>
    private static double CalculateMovementDistance(Pixel start, Pixel end)
    {
        var dx = (end.X - start.X) * TimingDistanceScale;
        var dy = (end.Y - start.Y) * TimingDistanceScale;
        var dz = (end.Z - start.Z) * TimingDistanceScale;
        return Math.Sqrt(dx * dx + dy * dy + dz * dz) / TimingDistanceScale;
    }

    /// <summary>
    /// Gives each pixel a gantry Y target in E2 that moves only when the pixel's Y leaves a band of
    /// deadbandRadiusY around it, and then just far enough to put the pixel on the band edge; e.g.
    /// with a 100 mm band at 0, Y = 250 drags the target to 150, and a later Y = 120 leaves it
    /// there. moveCount counts those drags.
    /// </summary>
    private static void ApplyLazyYDeadbandPath(List<Pixel> pixels, float deadbandRadiusY, out int moveCount)
    {
        // The pass starts from where a full warm-up pass over the path ended, not from the first
        // pixel's Y, so the opening pixels may already trigger corrections.
        var currentRobotY = WarmUpLazyY(pixels, pixels[0].Y, deadbandRadiusY);
        moveCount = 0;
        
        foreach (var pixel in pixels)
        {
            var sourceY = pixel.Y;
            if (sourceY > currentRobotY + deadbandRadiusY)
            {
                currentRobotY = sourceY - deadbandRadiusY;
                moveCount++;
            }
            else if (sourceY < currentRobotY - deadbandRadiusY)
            {
                currentRobotY = sourceY + deadbandRadiusY;
                moveCount++;
            }
            
            pixel.E2 = currentRobotY;
        }
    }

    /// <summary>
    /// Euclidean distance over the TCP coordinates only, ignoring E values and orientation.
    /// </summary>
    private static double DistancePixelsTCP(Pixel a, Pixel b)
    {
        var dx = a.X - b.X;
        var dy = a.Y - b.Y;
        var dz = a.Z - b.Z;
        
        return Math.Sqrt(dx * dx + dy * dy + dz * dz);
    }
    
    private static double[] VectorSubtract(double[] v0, double[] v1)
    {
        return new[] { v0[0] - v1[0], v0[1] - v1[1], v0[2] - v1[2] };
    }
    
    /// <summary>
    /// Converts targets to gantry axis positions by adding the clearance and subtracting the origin
    /// shift; Z also adds the tool length and is clamped at 0, e.g. E3 = 1000 with a 200 mm tool
    /// gives 1000 + 700 + 200 − 1612.5 = 287.5, while E3 = 100 would go negative and becomes 0.
    /// </summary>
    private static void CalculateGantryPath(List<Pixel> pixels, float deltaX, float deltaY, float deltaZ, float toolLength)
    {
        foreach (var p in pixels)
        {
            p.E1 = CalculateGantryPixel(p.E1, ClearanceX, deltaX);
            p.E2 = CalculateGantryPixel(p.E2, ClearanceY, deltaY);
            p.E3 = Math.Max(CalculateGantryPixel(p.E3, ClearanceZ, deltaZ, toolLength), 0);
        }
    }

    private static float CalculateGantryPixel(float currentValue, float clearance, float shift, float toolLength = 0)
    {
        return currentValue + clearance + toolLength - shift;
    }
    
    /// <summary>
    /// Rewrites X, Y and Z as the TCP offset from the gantry position and the gantry origin; the
    /// robot origin inside the gantry frame is zero on every axis, so e.g. Z becomes Z − E3 −
    /// 1612.5.
    /// </summary>
    private static void CalculateRobotPath(List<Pixel> pixels, float gantryOriginGlobalFrameX, float gantryOriginGlobalFrameY, float gantryOriginGlobalFrameZ)
    {
        float robotOriginGantryFrameX = 0;
        float robotOriginGantryFrameY = 0;
        float robotOriginGantryFrameZ = 0;
        
        foreach (var p in pixels)
        {
            p.X = CalculateRobotPixel(p.X, p.E1, robotOriginGantryFrameX, gantryOriginGlobalFrameX);
            p.Y = CalculateRobotPixel(p.Y, p.E2, robotOriginGantryFrameY, gantryOriginGlobalFrameY);
            p.Z = CalculateRobotPixel(p.Z, p.E3, robotOriginGantryFrameZ, gantryOriginGlobalFrameZ);
        }
    }

    private static float CalculateRobotPixel(float currentValue, float gantryPosition, float robotOriginGantryFrame, float gantryOriginGlobalFrame)
    {
        return currentValue - gantryPosition - robotOriginGantryFrame - gantryOriginGlobalFrame;
    }

    /// <summary>
    /// Blends position and all six E values linearly by the ratio, while pixel type and orientation
    /// are taken unchanged from the start pixel.
    /// </summary>
    private static Pixel InterpolatePixel(Pixel start, Pixel end, float interpolationRatio)
    {
        return new Pixel(
            pixelType: start.PixelType,
            x: start.X + (end.X - start.X) * interpolationRatio,
            y: start.Y + (end.Y - start.Y) * interpolationRatio,
            z: start.Z + (end.Z - start.Z) * interpolationRatio,
            tx: start.Tx,
            ty: start.Ty,
            tz: start.Tz,
            rz: start.Rz,
            rx: start.Rx,
            ry: start.Ry)
        {
            E1 = start.E1 + (end.E1 - start.E1) * interpolationRatio,
            E2 = start.E2 + (end.E2 - start.E2) * interpolationRatio,
            E3 = start.E3 + (end.E3 - start.E3) * interpolationRatio,
            E4 = start.E4 + (end.E4 - start.E4) * interpolationRatio,
            E5 = start.E5 + (end.E5 - start.E5) * interpolationRatio,
            E6 = start.E6 + (end.E6 - start.E6) * interpolationRatio,
        };
    }

    /// <summary>
    /// Entry i holds the path length from the first pixel to pixel i along TCP positions, so entry
    /// 0 is 0 and the array is as long as the list.
    /// </summary>
    private static PathDistanceCache BuildPathDistanceCache(List<Pixel> pixels)
    {
        var cumulativeDistances = new float[pixels.Count];

        for (var i = 1; i < pixels.Count; i++)
        {
            cumulativeDistances[i] = cumulativeDistances[i - 1] + (float)DistancePixelsTCP(pixels[i - 1], pixels[i]);
        }

        return new PathDistanceCache(cumulativeDistances);
    }

    /// <summary>
    /// Samples the axis target every segment length along the path, starting one segment in and
    /// stopping before the path end, and keeps running sums with a leading 0, so the sum of samples
    /// j to k−1 is PrefixTargetSums[k] − PrefixTargetSums[j]. For a 2 mm path the samples fall at
    /// about 0.667 and 1.333 mm, and 2 mm itself is left out.
    /// </summary>
    private static RediscretizedPathSamples BuildRediscretizedPathSamples(
        List<Pixel> pixels,
        PathDistanceCache pathDistanceCache,
        int rediscretizationSegmentsPerMeter,
        GantryAxis axis)
    {
        var rediscretizationSegmentLength = CalculateRediscretizationSegmentLength(rediscretizationSegmentsPerMeter);
        var sampleCount = Math.Max(0, (int)Math.Floor(pathDistanceCache.TotalLength / rediscretizationSegmentLength));
        var distances = new List<float>(sampleCount);
        var prefixTargetSums = new List<double>(sampleCount + 1) { 0 };
        
        var sampleDistance = (double)rediscretizationSegmentLength;
        // The small margin keeps a sample from landing on the end point through rounding; the
        // value at the window's end is added separately.
        while (sampleDistance < pathDistanceCache.TotalLength - 0.0001f)
        {
            var distanceFromStart = (float)sampleDistance;
            var sampledPixel = InterpolatePixelAtDistance(pixels, pathDistanceCache, distanceFromStart);
            distances.Add(distanceFromStart);
            prefixTargetSums.Add(prefixTargetSums[^1] + GetGantryTargetCoordinate(sampledPixel, axis));
            sampleDistance += rediscretizationSegmentLength;
        }

        return new RediscretizedPathSamples(distances.ToArray(), prefixTargetSums.ToArray());
    }

    /// <summary>
    /// Clamps to the path ends and returns a pixel directly on an exact distance hit; otherwise it
    /// interpolates between the two pixels around the distance, found from the complement of the
    /// binary search result.
    /// </summary>
    private static Pixel InterpolatePixelAtDistance(List<Pixel> pixels, PathDistanceCache pathDistanceCache, float distance)
    {
        if (distance <= 0)
        {
            return pixels[0];
        }

        if (distance >= pathDistanceCache.TotalLength)
        {
            return pixels[^1];
        }

        var index = Array.BinarySearch(pathDistanceCache.CumulativeDistances, distance);
        if (index >= 0)
        {
            return pixels[index];
        }

        // ~index is the first entry larger than distance, and it is at least 1 here because
        // distance is above entry 0.
        var nextIndex = ~index;
        var previousIndex = Math.Max(0, nextIndex - 1);
        var previousDistance = pathDistanceCache.CumulativeDistances[previousIndex];
        var segmentLength = pathDistanceCache.CumulativeDistances[nextIndex] - previousDistance;
        // Guards against a zero-length segment from repeated positions, which would divide by
        // zero.
        if (segmentLength <= 0)
        {
            return pixels[nextIndex];
        }

        var interpolationRatio = (distance - previousDistance) / segmentLength;
        return InterpolatePixel(pixels[previousIndex], pixels[nextIndex], interpolationRatio);
    }

    /// <summary>
    /// Averages the axis target over a window centred on the pixel's path distance and clipped to
    /// the path, counting the interpolated values at both window ends plus every resample strictly
    /// inside. Near the path ends the window is cut on one side; e.g. a 5000 mm window on a 1000 mm
    /// path covers the whole path for every pixel, so all pixels get nearly the same average.
    /// </summary>
    private static float CalculateSlidingWindowGantryTarget(
        List<Pixel> pixels,
        PathDistanceCache pathDistanceCache,
        RediscretizedPathSamples rediscretizedPathSamples,
        float centerDistance,
        float windowLength,
        GantryAxis axis)
    {
        var halfWindowLength = windowLength / 2;
        var startDistance = Math.Max(0, centerDistance - halfWindowLength);
        var endDistance = Math.Min(pathDistanceCache.TotalLength, centerDistance + halfWindowLength);

        // Reached only when the clipped window has no length, such as a zero window or a
        // zero-length path; the target at the centre is returned unchanged.
        if (endDistance <= startDistance)
        {
            var fallbackPixel = InterpolatePixelAtDistance(pixels, pathDistanceCache, centerDistance);
            return GetGantryTargetCoordinate(fallbackPixel, axis);
        }

        var startPixel = InterpolatePixelAtDistance(pixels, pathDistanceCache, startDistance);
        var endPixel = InterpolatePixelAtDistance(pixels, pathDistanceCache, endDistance);

        // Inner samples are those with start < distance < end; each index is at most one past the
        // sample array, which still fits the prefix sum array with its extra leading entry.
        var innerStartIndex = FindFirstGreaterThan(rediscretizedPathSamples.Distances, startDistance);
        var innerEndIndex = FindFirstGreaterThanOrEqual(rediscretizedPathSamples.Distances, endDistance);
        var innerSamples = Math.Max(0, innerEndIndex - innerStartIndex);
        var innerTargetSum = rediscretizedPathSamples.PrefixTargetSums[innerEndIndex] - rediscretizedPathSamples.PrefixTargetSums[innerStartIndex];

        var lowerBoundTarget = GetGantryTargetCoordinate(startPixel, axis);
        var upperBoundTarget = GetGantryTargetCoordinate(endPixel, axis);
        var trapezoidSum = lowerBoundTarget + innerTargetSum + upperBoundTarget;

        // Every sample has equal weight, so the two end values count as two extra samples.
        var sampleCount = innerSamples + 2;
        return (float)(trapezoidSum / sampleCount);
    }

    /// <summary>
    /// Binary search for the first index whose value exceeds target, or the array length if none
    /// does; the values must be ascending.
    /// </summary>
    private static int FindFirstGreaterThan(float[] values, float target)
    {
        var low = 0;
        var high = values.Length;
        while (low < high)
        {
            var mid = low + (high - low) / 2;
            if (values[mid] <= target)
            {
                low = mid + 1;
            }
            else
            {
                high = mid;
            }
        }

        return low;
    }

    /// <summary>
    /// Same search, but it stops at the first value equal to or above target, so a sample exactly
    /// at the window end is kept out of the inner range.
    /// </summary>
    private static int FindFirstGreaterThanOrEqual(float[] values, float target)
    {
        var low = 0;
        var high = values.Length;
        while (low < high)
        {
            var mid = low + (high - low) / 2;
            if (values[mid] < target)
            {
                low = mid + 1;
            }
            else
            {
                high = mid;
            }
        }

        return low;
    }

    /// <summary>
    /// E1, E2 and E3 hold the X, Y and Z gantry targets; any other axis value throws.
    /// </summary>
    private static float GetGantryTargetCoordinate(Pixel pixel, GantryAxis axis)
    {
        return axis switch
        {
            GantryAxis.X => pixel.E1,
            GantryAxis.Y => pixel.E2,
            GantryAxis.Z => pixel.E3,
            _ => throw new ArgumentOutOfRangeException(nameof(axis), axis, null)
        };
    }

    private static void SetGantryTargetCoordinate(Pixel pixel, GantryAxis axis, float value)
    {
        switch (axis)
        {
            case GantryAxis.X:
                pixel.E1 = value;
                break;
            case GantryAxis.Y:
                pixel.E2 = value;
                break;
            case GantryAxis.Z:
                pixel.E3 = value;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
        }
    }

    private static float GetTcpCoordinate(Pixel pixel, GantryAxis axis)
    {
        return axis switch
        {
            GantryAxis.X => pixel.X,
            GantryAxis.Y => pixel.Y,
            GantryAxis.Z => pixel.Z,
            _ => throw new ArgumentOutOfRangeException(nameof(axis), axis, null)
        };
    }

    /// <summary>
    /// smoothedTargets must have one entry per pixel, which holds because each result is built from
    /// the same filtered list.
    /// </summary>
    private static void ApplySmoothedGantryTargetsForAxis(List<Pixel> pixels, GantryAxis axis, float[] smoothedTargets)
    {
        for (var i = 0; i < pixels.Count; i++)
        {
            SetGantryTargetCoordinate(pixels[i], axis, smoothedTargets[i]);
        }
    }

    /// <summary>
    /// Current targets rounded to 2 decimals, which the search returns as a fallback when no tested
    /// window is feasible.
    /// </summary>
    private static float[] CalculateCurrentGantryTargets(List<Pixel> pixels, GantryAxis axis)
    {
        var targets = new float[pixels.Count];
        for (var i = 0; i < pixels.Count; i++)
        {
            targets[i] = (float)Math.Round(GetGantryTargetCoordinate(pixels[i], axis), 2);
        }

        return targets;
    }

    /// <summary>
    /// Divides one metre in mm by the count; a count below 1 is treated as 1, giving 1000 mm.
    /// </summary>
    private static float CalculateRediscretizationSegmentLength(int rediscretizationSegmentsPerMeter)
    {
        return 1000.0f / Math.Max(1, rediscretizationSegmentsPerMeter);
    }

    /// <summary>
    /// Looks for the largest window whose averaged targets keep the arm in reach at every pixel;
    /// the cache and samples are built once per axis and reused by every trial.
    /// </summary>
    private static AxisWindowOptimizationResult SearchOptimalWindow(
        List<Pixel> pixels,
        GantryAxis axis,
        float robotArmRangeRadius,
        int rediscretizationSegmentsPerMeter)
    {
        var min = 0.0f;
        var max = InitialMaxWindowLength;
        var best = 0.0f;
        
        var resolution = InitialMaxWindowLength / (float)Math.Pow(2, MaxSearchSteps);

        var axisLabel = axis.ToString();
        var pathDistanceCache = BuildPathDistanceCache(pixels);
        var rediscretizedPathSamples = BuildRediscretizedPathSamples(
            pixels,
            pathDistanceCache,
            rediscretizationSegmentsPerMeter,
            axis);
        
        var currentInput = CalculateCurrentGantryTargets(pixels, axis);
        
        Log($"Gantry Optimization {axisLabel}: maximizing smoothing window over 0-{InitialMaxWindowLength:F0}mm " +
            $"in {MaxSearchSteps} steps (~{resolution:F1}mm resolution).");
        
        // If the full 5000 mm window already passes, no search is needed.
        if (TryCalculateFeasibleWindowTargets(
                pixels,
                pathDistanceCache,
                rediscretizedPathSamples,
                InitialMaxWindowLength,
                axis,
                robotArmRangeRadius,
                out var initialTargets))
        {
            Log($"Gantry Optimization {axisLabel}: maximum window {InitialMaxWindowLength:F0}mm is feasible; " +
                      "skipping binary search.");
            return new AxisWindowOptimizationResult(InitialMaxWindowLength, initialTargets!);
        }

        Log($"Gantry Optimization {axisLabel}: maximum window {InitialMaxWindowLength:F0}mm exceeds reach; " +
                  "starting binary search.");
        
        // Each step halves the interval: a feasible midpoint raises the lower bound and becomes
        // the best so far, and an infeasible one lowers the upper bound. E.g. if 2500 fails and
        // 1250 passes, the next trial is 1875. If no midpoint passes, best stays 0 and the
        // unsmoothed targets are kept.
        for (var k = 0; k < MaxSearchSteps; k++)
        {
            var midPoint = (min + max) / 2.0f;
            
            if (TryCalculateFeasibleWindowTargets(
                    pixels,
                    pathDistanceCache,
                    rediscretizedPathSamples,
                    midPoint,
                    axis,
                    robotArmRangeRadius,
                    out var currentSmoothed))
            {
                best = midPoint;
                currentInput = currentSmoothed!;
                min = midPoint;
                var nextTestPoint = (midPoint + max) / 2.0f;
                Log($"Gantry Optimization {axisLabel}: step {k + 1}/{MaxSearchSteps}, {midPoint:F0}mm feasible; " +
                          $"next trial {nextTestPoint:F0}mm.");
                continue;
            }

            max = midPoint;
            var nextTestPointFailed = (min + midPoint) / 2.0f;
            Log($"Gantry Optimization {axisLabel}: step {k + 1}/{MaxSearchSteps}, {midPoint:F0}mm exceeds reach; " +
                      $"next trial {nextTestPointFailed:F0}mm.");
        }
        Log($"Gantry Optimization {axisLabel}: selected smoothing window {best:F0}mm.");
        return new AxisWindowOptimizationResult(best, currentInput);
    }

    /// <summary>
    /// Computes the rounded window average for each pixel in turn and stops at the first pixel
    /// whose reach exceeds the radius, returning false with null targets; on success every pixel
    /// has a target.
    /// </summary>
    private static bool TryCalculateFeasibleWindowTargets(
        List<Pixel> pixels,
        PathDistanceCache pathDistanceCache,
        RediscretizedPathSamples rediscretizedPathSamples,
        float windowLength,
        GantryAxis axis,
        float robotArmRangeRadius,
        out float[]? smoothedTargets)
    {
        smoothedTargets = new float[pixels.Count];

        for (var i = 0; i < pixels.Count; i++)
        {
            var smoothedTarget = (float)Math.Round(
                CalculateSlidingWindowGantryTarget(
                    pixels,
                    pathDistanceCache,
                    rediscretizedPathSamples,
                    pathDistanceCache.CumulativeDistances[i],
                    windowLength,
                    axis),
                2);

            if (CalculateReachFromGantryTarget(pixels[i], smoothedTarget, axis) > robotArmRangeRadius)
            {
                smoothedTargets = null;
                return false;
            }

            smoothedTargets[i] = smoothedTarget;
        }

        return true;
    }

    /// <summary>
    /// For X the target is shifted by ClearanceX before comparing, so a pixel at X = 1000 with
    /// target 1000 is 300 mm from the gantry; Y and Z compare the TCP coordinate with the target
    /// directly.
    /// </summary>
    private static float CalculateReachFromGantryTarget(Pixel pixel, float gantryTarget, GantryAxis axis)
    {
        var gantryPosition = axis switch
        {
            GantryAxis.X => CalculateGantryPixel(gantryTarget, ClearanceX, 0, 0),
            GantryAxis.Y or GantryAxis.Z => gantryTarget,
            _ => throw new ArgumentOutOfRangeException(nameof(axis), axis, null)
        };

        return Math.Abs(GetTcpCoordinate(pixel, axis) - gantryPosition);
    }
    
    /// <summary>
    /// Applies the same band-following rule as the main pass over the whole path and returns the
    /// final band centre, which becomes the main pass's starting point.
    /// </summary>
    private static float WarmUpLazyY(List<Pixel> pixels, float startPos, float deadbandRadiusY)
    {
        var y = startPos;
        foreach (var p in pixels)
        {
            var sourceY = p.Y;
            if (sourceY > y + deadbandRadiusY)
            {
                y = sourceY - deadbandRadiusY;
                continue;
            }
            
            if (sourceY < y - deadbandRadiusY)
            {
                y = sourceY + deadbandRadiusY;
            }
        }
        
        return y;
    }
}
