namespace BrimeNex.Enumerations
{
    /// <summary>
    /// How exported files are named.
    /// </summary>
    public enum ExportMethod
    {
        Timestamp,
        Overwrite,
        AutoIncrement,
        ExportAsPrisatiaFile,
        AbsoluteE
    }
}
