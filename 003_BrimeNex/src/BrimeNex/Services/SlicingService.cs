/*
 * Runs the whole slicing pipeline on a print order. The toolpaths are first reset from their
 * unsliced source. Slicing, print sequence ordering, transitions, subpaths and pixels then run in
 * that order, each taking the previous result. Optional features are added afterwards, and the
 * order is marked complete.
 */
using System.Linq;
using BrimeNex.PrisatiaFeatures.LegExtensionFeature;
using BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature;
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;

namespace BrimeNex.Services;

public class SlicingService
{
    public static PrintOrder SlicePrintOrder(PrintOrder printOrder, double defaultModelAbsoluteTolerance)
    {
        // Runs first so that repeated slicing starts again from UnslicedToolpaths; the layer
        // height check below reads the refilled list.
        PreparePrintOrder(printOrder);

        // Gantry mode needs one layer height, so when toolpaths differ, all of them take the first
        // toolpath's value; for example, 2, 3 and 2 become 2, 2 and 2.
        if (printOrder.Toolpaths.Any(t => t.ToolpathSettings.LayerHeight != printOrder.Toolpaths.First().ToolpathSettings.LayerHeight) && printOrder.PrintSettings.PrintMode == PrintMode.Gantry)
        {
            var oldLayerHeight = printOrder.Toolpaths.First().ToolpathSettings.LayerHeight;
            foreach (var toolpath in printOrder.Toolpaths)
            {
                toolpath.ToolpathSettings.LayerHeight = oldLayerHeight;
            }
        }

        printOrder = GenerateSlicesService.GenerateSlices(printOrder, defaultModelAbsoluteTolerance); // Slices the geometry and generates curves
        printOrder = ProcessPrintSequenceService.ProcessPrintSequence(printOrder); // Changes the seams and orders the curves
        printOrder = GenerateTransitionsService.MakeTransitions(printOrder); // Generates transitions between the curves
        printOrder = GenerateSubpathsService.MakeSubpaths(printOrder); // Generates sub-paths from the the transition to its neighbours near ends
        printOrder = GeneratePixelsService.MakePixels(printOrder); // Generates pixels for the needed printer
        
        if (printOrder.PrintSettings.Features.PrintingOnAngle.IsEnabled)
        {
            PrintingOnAngleService.AddAngles(printOrder);
        }
        
        if (printOrder.PrintSettings.Features.LegExtension.IsEnabled)
        {
            if (printOrder.PrintSettings.Features.LegExtension.IsLocked)
            {
                LegExtensionService.AddLockedLegExtensionToPrintOrder(printOrder);
            }
            else
            {
                LegExtensionService.AddLegExtensionToPrintOrder(printOrder);
            }
        }
        
        // Track takes precedence: the gantry robot feature is applied only when the track feature
        // is off.
        if (printOrder.PrintSettings.Features.Track.IsEnabled)
        {
            printOrder = TrackService.AddTrackFeature(printOrder);
        }
        else if (printOrder.PrintSettings.Features.GantryRobot.IsEnabled)
        {
            // The logger is set before the call so its messages go to the Rhino command line.
            GantryRobotService.Logger = Rhino.RhinoApp.WriteLine;
            printOrder = GantryRobotService.AddGantryRobotFeature(printOrder);
        }
        
        printOrder.SliceStatus = SliceStatus.SlicingCompleted;

        // Update mandatory properties
        printOrder.PrintOrderStatistics.UpdatePrisatiaData();

        return printOrder;
    }

    public static PrintOrder PreparePrintOrder(PrintOrder printOrder)
    {
        // Clears earlier results so that Toolpaths holds only the entries of UnslicedToolpaths, in
        // their order.
        printOrder.Toolpaths.Clear();
        foreach (var preparedToolpath in printOrder.UnslicedToolpaths)
        {
            printOrder.Toolpaths.Add(preparedToolpath);
        }
        
        return printOrder;
    }
}
