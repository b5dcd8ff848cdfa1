namespace BrimeNex.Models.Enums
{
    /// <summary>
    /// The axes of the gantry.
    /// </summary>
    public enum GantryAxis
    {
        X,
        Y,
        Z
    }
}
