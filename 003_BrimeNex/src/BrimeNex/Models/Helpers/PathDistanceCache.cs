/*
 * Wraps cumulative distances along a path; TotalLength reads the last entry, so an empty array
 * throws.
 */
namespace BrimeNex.Models.Helpers
{
  public sealed class PathDistanceCache
  {
    public PathDistanceCache(float[] cumulativeDistances)
    {
      CumulativeDistances = cumulativeDistances;
    }

    public float[] CumulativeDistances { get; }
    public float TotalLength => CumulativeDistances[^1];
  }
}
