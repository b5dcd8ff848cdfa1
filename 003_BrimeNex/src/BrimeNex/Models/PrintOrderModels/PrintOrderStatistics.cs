using System;
using System.Collections.Generic;
using BrimeNex.Enumerations;
using BrimeNex.Models.Helpers;
using BrimeNex.Models.PrintOrderModels.Subpaths;

namespace BrimeNex.Models.PrintOrderModels
{
    /// <summary>
    /// Represents statistical information about a print order.
    /// </summary>
    public class PrintOrderStatistics : NotifyPropertyChangedBase
    {
        private PrintOrder printOrder;
        private int toolpathCount;
        private int sliceCount;
        private int curveCount;
        private int subpathCount;
        private int pixelCount;
        private double printDuration;
        private double printVolume;
        private Dictionary<SliceStatus, TimeSpan> processTimePerSliceStep;

        /// <summary>
        /// Initializes a new instance of the PrintOrderStatistics class with the provided print order and preallocated time process dictionary.
        /// </summary>
        /// <param name="printOrder">The associated print order for which these statistics are generated.</param>
        /// <remarks>
        /// Initializes a new instance of the PrintOrderStatistics class with the specified print order,
        /// assigns the print order and preallocates a time dictionary for different slice statuses.
        /// </remarks>
        public PrintOrderStatistics(PrintOrder printOrder)
        {
            // Only a reference is stored here. The counts stay zero until UpdatePrisatiaData runs.
            PrintOrder = printOrder;
            ProcessTimePerSliceStep = new Dictionary<SliceStatus, TimeSpan>();

            // Every SliceStatus value gets a zero TimeSpan entry up front. Code can then read or
            // add to any step's time through the indexer without checking for the key.
            foreach (SliceStatus sliceStatus in Enum.GetValues(typeof(SliceStatus)))
            {
                ProcessTimePerSliceStep.Add(sliceStatus, new TimeSpan());
            }
        }

        /// <summary>
        /// Gets or sets the associated print order.
        /// </summary>
        public PrintOrder PrintOrder
        {
            get { return printOrder; }
            private set { SetField(ref printOrder, value, nameof(PrintOrder)); }
        }

        /// <summary>
        /// Gets or sets the number of toolpaths in the print order.
        /// </summary>
        public int ToolpathCount
        {
            get { return toolpathCount; }
            private set { SetField(ref toolpathCount, value, nameof(ToolpathCount)); }
        }

        /// <summary>
        /// Gets or sets the number of slices in the print order.
        /// </summary>
        public int SliceCount
        {
            get { return sliceCount; }
            private set { SetField(ref sliceCount, value, nameof(SliceCount)); }
        }

        /// <summary>
        /// Gets or sets the number of curves in the print order.
        /// </summary>
        public int CurveCount
        {
            get { return curveCount; }
            private set { SetField(ref curveCount, value, nameof(CurveCount)); }
        }

        /// <summary>
        /// Gets or sets the number of subpaths in the print order.
        /// </summary>
        public int SubpathCount
        {
            get { return subpathCount; }
            private set { SetField(ref subpathCount, value, nameof(SubpathCount)); }
        }

        /// <summary>
        /// Gets or sets the number of pixels in the print order.
        /// </summary>
        public int PixelCount
        {
            get { return pixelCount; }
            private set { SetField(ref pixelCount, value, nameof(PixelCount)); }
        }

        /// <summary>
        /// Gets or sets the total print duration.
        /// </summary>
        public double PrintDuration
        {
            get { return printDuration; }
            private set { SetField(ref printDuration, value, nameof(PrintDuration)); }
        }

        /// <summary>
        /// Gets or sets the total print volume.
        /// </summary>
        public double PrintVolume
        {
            get { return printVolume; }
            private set { SetField(ref printVolume, value, nameof(PrintVolume)); }
        }
        /// <summary>
        /// Unlike the other properties, this setter raises no change notification. It is only used
        /// in the constructor, so the dictionary instance never changes afterwards.
        /// </summary>
        public Dictionary<SliceStatus, TimeSpan> ProcessTimePerSliceStep
        {
            get => processTimePerSliceStep;
            private set => processTimePerSliceStep = value;
        }

        /// <summary>
        /// Updates the PrisatiaData statistics based on the current print order.
        /// </summary>
        public void UpdatePrisatiaData()
        {
            // Totals are collected in locals and written to the properties only at the end, so
            // each property is set once per update.
            int slices = 0;
            int curveCount = 0;
            int subpaths = 0;
            double printVolume = 0;
            double printLength = 0;

            // Every toolpath in Toolpaths must have Slices assigned; a null Slices list throws
            // here.
            foreach (Toolpath currentToolpath in PrintOrder.Toolpaths)
            {
                foreach (Slice slice in currentToolpath.Slices)
                {
                    slices++;
                    foreach (Curve curve in slice.Curves)
                    {
                        // Volume per curve is its length times the toolpath's layer width and
                        // height. Example: length 100, width 10 and height 5 add 5000.
                        printVolume += curve.RhinoCurve.GetLength() * currentToolpath.ToolpathSettings.LayerWidth *
                                       currentToolpath.ToolpathSettings.LayerHeight;
                        printLength += curve.RhinoCurve.GetLength();
                        curveCount++;

                        // This loop only counts the subpaths; it does not read them.
                        foreach (SubpathBase _ in curve.Subpaths)
                        {
                            subpaths++;
                        }

                        // A transition adds its own length to both volume and length, and counts
                        // as one more subpath.
                        if (curve.Transition != null)
                        {
                            printVolume += curve.Transition.RhinoCurve.GetLength() *
                                           currentToolpath.ToolpathSettings.LayerWidth *
                                           currentToolpath.ToolpathSettings.LayerHeight;
                            printLength += curve.Transition.RhinoCurve.GetLength();
                            subpaths++;
                        }
                    }
                }
            }

            ToolpathCount = PrintOrder.Toolpaths.Count;
            SliceCount = slices;
            CurveCount = curveCount;
            SubpathCount = subpaths;
            // The pixel count comes from the order's own Pixels list, not from the subpaths'
            // pixels.
            PixelCount = PrintOrder.Pixels.Count;
            // Volume is scaled and rounded to two decimals, and duration is derived from the
            // already rounded volume. Example: a raw 2,600,000,000 gives volume 2.6 and duration
            // 200.
            PrintVolume = Math.Round(printVolume / 1000000000d, 2);
            PrintDuration = Math.Round(PrintVolume / 0.013d, 2);
        }
    }
}
