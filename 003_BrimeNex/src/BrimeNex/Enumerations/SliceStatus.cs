namespace BrimeNex.Enumerations
{
    /// <summary>
    /// The steps of the slicing pipeline, in the order it reaches them.
    /// </summary>
    public enum SliceStatus
    {
        StartingProcess,
        GeneratedSlices,
        ProcessedPrintSequence,
        GeneratedTransitions,
        GeneratedSubpaths,
        GeneratedPixels,
        SlicingCompleted
    }
}
