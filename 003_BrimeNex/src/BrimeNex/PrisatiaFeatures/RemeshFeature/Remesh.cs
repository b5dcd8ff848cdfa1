/*
 * Stores quad-remesh settings and hands them to Rhino as a QuadRemeshParameters object. The
 * constructor defaults match the values Reset restores: adaptive quad count on, adaptive size 50,
 * hard-edge detection on and a target of 2000 quads.
 */
using Rhino.Geometry;

namespace BrimeNex.PrisatiaFeatures.RemeshFeature
{
  public class Remesh : FeatureBase
  {
    private bool adaptiveQuadCount;
    private int adaptiveSize;
    private bool detectHardEdges;
    private int targetQuadCount;

    public Remesh(bool isEnabled = false, bool adaptiveQuadCount = true, int adaptiveSize = 50, bool detectHardEdges = true, int targetQuadCount = 2000) : base(isEnabled)
    {
      AdaptiveQuadCount = adaptiveQuadCount;
      AdaptiveSize = adaptiveSize;
      DetectHardEdges = detectHardEdges;
      TargetQuadCount = targetQuadCount;
    }

    public bool AdaptiveQuadCount { get => adaptiveQuadCount; set => SetField(ref adaptiveQuadCount, value); }
    public int AdaptiveSize { get => adaptiveSize; set => SetField(ref adaptiveSize, value); }
    public bool DetectHardEdges { get => detectHardEdges; set => SetField(ref detectHardEdges, value); }
    public int TargetQuadCount { get => targetQuadCount; set => SetField(ref targetQuadCount, value); }

    /// <summary>
    /// Reads the backing fields directly; any QuadRemeshParameters members not set here keep their
    /// own defaults.
    /// </summary>
    public QuadRemeshParameters GetRemeshParameters()
    {
      return new QuadRemeshParameters()
      {
        AdaptiveQuadCount = this.adaptiveQuadCount,
        AdaptiveSize = this.adaptiveSize,
        DetectHardEdges = this.detectHardEdges,
        TargetQuadCount = this.targetQuadCount
      };
    }

    /// <summary>
    /// Leaves IsEnabled unchanged; each assignment still goes through SetField and validation.
    /// </summary>
    public override void Reset()
    {
      this.AdaptiveQuadCount = true;
      this.AdaptiveSize = 50;
      this.DetectHardEdges = true;
      this.TargetQuadCount = 2000;
    }
  }
}
