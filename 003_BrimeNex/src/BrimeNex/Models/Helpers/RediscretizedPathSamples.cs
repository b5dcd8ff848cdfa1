/*
 * Carries two arrays, sample distances and prefix sums, as read-only properties; the arrays are
 * stored by reference, not copied.
 */
namespace BrimeNex.Models.Helpers
{
  public sealed class RediscretizedPathSamples
  {
    public RediscretizedPathSamples(float[] distances, double[] prefixTargetSums)
    {
      Distances = distances;
      PrefixTargetSums = prefixTargetSums;
    }

    public float[] Distances { get; }
    public double[] PrefixTargetSums { get; }
  }
}
