namespace BrimeNex.Enumerations
{
    /// <summary>
    /// The kinds of file a print order is exported to.
    /// </summary>
    public enum FileType
    {
        Json,
        Gcode,
        Sys,
        Mpf
    }
}
