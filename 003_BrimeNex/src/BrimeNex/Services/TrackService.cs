/*
 * Writes an E1 value to every pixel of a print order, derived from the pixels' Y coordinates. Y
 * first goes through a deadband filter, then the filtered range is mapped linearly onto the span
 * between the start offset and the track length, and each result is smoothed with a centred
 * rolling average. SolveLinearTwoByTwo supplies the scale and offset for that mapping. Pixels are
 * changed in place and the same order is returned.
 */
using BrimeNex.Models.PrintOrderModels;
using Rhino.Geometry;
using System;
using System.Linq;

namespace BrimeNex.Services
{
    public class TrackService
    {
        public static PrintOrder AddTrackFeature(PrintOrder printOrder)
        {
            var startOffset = (float)printOrder.PrintSettings.Features.Track.StartOffset;

            var trackLength = (float)printOrder.PrintSettings.Features.Track.TrackLength;

            // An offset beyond the track length falls back to 0, keeping the clamp range below
            // ordered; Math.Clamp throws when its minimum exceeds its maximum.
            if(startOffset > trackLength)
            {
                startOffset = 0;
            }

            var pixelCount = printOrder.Pixels.Count;

            if (pixelCount == 0)
            {
                return printOrder;
            }

            var deadbandRadius = (float)printOrder.PrintSettings.Features.Track.DeadbandRadius;

            // Deadband filter: the tracked value moves only when Y leaves the band of plus or
            // minus deadbandRadius around it, and then only to the band edge. With radius 5 and a
            // tracked value of 10, Y = 17 moves it to 12, while a following Y = 8 leaves it at 12.
            var initialValue = printOrder.Pixels.Average(pixel => pixel.Y);

            // This first pass only settles the tracked value, starting from the mean Y. Nothing is
            // stored, so the recording pass below starts from the state left after the last pixel.
            for (int i = 0; i < pixelCount; i++)
            {
                float currentValue = printOrder.Pixels[i].Y;

                if (currentValue > initialValue + deadbandRadius)
                {
                    initialValue = currentValue - deadbandRadius;
                }
                else if (currentValue < initialValue - deadbandRadius)
                {
                    initialValue = currentValue + deadbandRadius;
                }
            }

            var filteredValues = new float[pixelCount];

            for (int i = 0; i < pixelCount; i++)
            {
                var currentValue = printOrder.Pixels[i].Y;

                if (currentValue > initialValue + deadbandRadius)
                {

                    initialValue = currentValue - deadbandRadius;
                }

                else if (currentValue < initialValue - deadbandRadius)
                {
                    initialValue = currentValue + deadbandRadius;
                }

                filteredValues[i] = initialValue;
            }

            var minValue = filteredValues.Min();
            var maxValue = filteredValues.Max();

            // The filtered extremes are clamped into the range from startOffset to trackLength to
            // give the target span.
            var minPosition = Math.Clamp(minValue, startOffset, trackLength);
            var maxPosition = Math.Clamp(maxValue, startOffset, trackLength);

            var scale = 1f;
            var offset = 0f;

            // Solves scale*min + offset = minPosition and scale*max + offset = maxPosition. With
            // min 100, max 300, start offset 0 and track length 250, this gives minPosition 100,
            // maxPosition 250, scale 0.75 and offset 25.
            if (maxValue > minValue)
            {
                SolveLinearTwoByTwo(minValue, 1f, maxValue, 1f, minPosition, maxPosition, out scale, out offset);
            }
            else
            {
                // All filtered values are equal, so the system would be singular; every pixel gets
                // the clamped position.
                offset = minPosition;
                scale = 0F;
            }

            for (int i = 0; i < pixelCount; i++)
            {
                // The window holds floor((n-1)/2) samples before i and ceil((n-1)/2) after it,
                // with the end exclusive; for n = 4 it covers i-1 to i+2. Near either end the
                // window is cut short, and the average uses only the samples inside it.
                var halfRollingAverageSizeFloor = (int)Math.Floor((printOrder.PrintSettings.Features.Track.RollingAverage - 1) / 2.0);

                var halfRollingAverageSizeCeil = (int)Math.Ceiling((printOrder.PrintSettings.Features.Track.RollingAverage - 1) / 2.0) + 1;

                int startIndex = Math.Max(i - halfRollingAverageSizeFloor, 0);
                int endIndex = Math.Min(i + halfRollingAverageSizeCeil, pixelCount);

                var rollingSum = 0.0f;


                for (int j = startIndex; j < endIndex; j++)
                {
                    rollingSum += filteredValues[j];
                }

                int count = endIndex - startIndex;
                // When RollingAverage is below 1 the window is empty, and the unaveraged filtered
                // value is used instead.
                var movingAverage = count > 0 ? rollingSum / count : filteredValues[i];

                printOrder.Pixels[i].E1 = movingAverage * scale + offset;
            }

            return printOrder;
        }

        /// <summary>
        /// Solves a·x + b·y = e and c·x + d·y = f by Cramer's rule, with a to f taken in parameter
        /// order. It throws when the determinant is exactly zero.
        /// </summary>
        public static void SolveLinearTwoByTwo(float coeffX_Eq1, float coeffY_Eq1, float coeffX_Eq2, float coeffY_Eq2, float constant_Eq1, float constant_Eq2, out float solutionX, out float solutionY)
        {
            var determinant = coeffX_Eq1 * coeffY_Eq2 - coeffY_Eq1 * coeffX_Eq2;

            if (determinant == 0)
            {
                throw new ArgumentNullException("determinant", "The determinant is zero; the system of equations cannot be solved.");
            }

            var invDeterminant = 1 / determinant;

            solutionX = invDeterminant * coeffY_Eq2 * constant_Eq1 - invDeterminant * coeffY_Eq1 * constant_Eq2;
            solutionY = -invDeterminant * coeffX_Eq2 * constant_Eq1 + invDeterminant * coeffX_Eq1 * constant_Eq2;
        }
    }
}
