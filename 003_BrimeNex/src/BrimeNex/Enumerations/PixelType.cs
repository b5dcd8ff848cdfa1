namespace BrimeNex.Enumerations
{
    /// <summary>
    /// The kind of path a pixel lies on.
    /// </summary>
    public enum PixelType
    {
        NormalPixel,
        CurveTransitionPixel,
        SliceTransitionPixel,
        ToolpathTransitionPixel,
        NoObjectPixel
    }
}
