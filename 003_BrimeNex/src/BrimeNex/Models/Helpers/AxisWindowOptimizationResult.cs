namespace BrimeNex.Models.Helpers
{
    /// <summary>
    /// Represents the result of sliding-window FIR optimization on per-axis deltas.
    /// </summary>
    public sealed class AxisWindowOptimizationResult
    {
        /// <summary>
        /// Initializes a new instance of the AxisWindowOptimizationResult class.
        /// </summary>
        /// <param name="windowLength">The optimized window length.</param>
        /// <param name="smoothedTargets">The corresponding smoothed targets.</param>
        public AxisWindowOptimizationResult(float windowLength, float[] smoothedTargets)
        {
            // Both values are set once here and cannot be replaced. The array is stored as passed,
            // not copied, so the caller and this result share its contents.
            WindowLength = windowLength;
            SmoothedTargets = smoothedTargets;
        }

        /// <summary>
        /// Gets the window length selected by the optimizer.
        /// </summary>
        public float WindowLength { get; }

        /// <summary>
        /// Gets the FIR-smoothed targets corresponding to the optimized window length.
        /// </summary>
        public float[] SmoothedTargets { get; }
    }
}
