/*
 * Leg extension settings: a leg length, a lock flag and three legs. LegExtensionService either
 * sets all three legs to one clamped extension or keeps them and averages their extensions to
 * lower the pixels.
 */
namespace BrimeNex.PrisatiaFeatures.LegExtensionFeature
{
  public class LegExtension : FeatureBase
  {
    private double legLength;
    private bool isLocked;

    public LegExtension(bool isEnabled = false, bool isLocked = false) : base(isEnabled)
    {
      this.IsLocked = isLocked;
      this.LeftFront = new Leg();
      this.MiddleBack = new Leg();
      this.RightFront = new Leg();
    }

    public double LegLength { get => legLength; set => SetField(ref legLength, value); }
    public bool IsLocked { get => isLocked; set => SetField(ref isLocked, value); }
    /// <summary>
    /// The legs are created once and never replaced, so Reset zeroes their extensions in place.
    /// </summary>
    public Leg LeftFront { get; }
    public Leg MiddleBack { get; }
    public Leg RightFront { get; }

    public override void Reset()
    {
      this.LegLength = 0;
      this.IsLocked = false;
      this.LeftFront.CurExtension = 0;
      this.MiddleBack.CurExtension = 0;
      this.RightFront.CurExtension = 0;
    }
  }
}
