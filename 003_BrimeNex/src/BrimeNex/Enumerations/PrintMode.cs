namespace BrimeNex.Enumerations
{
    /// <summary>
    /// The order in which the curves of several toolpaths are printed.
    /// </summary>
    public enum PrintMode
    {
        SplitLevel,
        JoinedLevel,
        Gantry
    }
}
