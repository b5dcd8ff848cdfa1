namespace ZenneTo.MVVM.Enumerations
{
    /// <summary>
    /// The groups of features, numbered as the license's features F1 to F8; the standard group needs none.
    /// </summary>
    public enum FeatureGroup
    {
        Standard = 0,
        Beta = 2,
        MPF = 3,
        LegExtension = 4
    }
}
