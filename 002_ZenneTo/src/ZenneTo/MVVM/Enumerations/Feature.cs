namespace ZenneTo.MVVM.Enumerations
{
    /// <summary>
    /// The features a license can enable.
    /// </summary>
    public enum Feature
    {
        PrintingOnAnAngle,
        MPF,
        LegExtension,
        TransitionTweaker,
        Remesh,
        GantryRobot,
        ManualPrintSequenceMode,
        Track
    }
}
