/*
 * Settings for the track feature: track length, start offset, deadband radius and a
 * rolling-average count, each set through SetField so that changes notify and validate. Reset
 * restores the constructor defaults (1, 0, 0, 10) and leaves IsEnabled as it is.
 */
namespace BrimeNex.PrisatiaFeatures.TrackFeature
{
  public class Track : FeatureBase
  {
    private double trackLength;
    private double startOffset;
    private double deadbandRadius;
    private int rollingAverage;

    public Track(bool isEnabled = false, double trackLength = 1, double startOffset = 0, double deadbandRadius = 0, int rollingAverage = 10) : base(isEnabled)
    {
      this.TrackLength = trackLength;
      this.StartOffset = startOffset;
      this.RollingAverage = rollingAverage;
      this.DeadbandRadius = deadbandRadius;
    }

    public double TrackLength { get => trackLength; set => SetField(ref trackLength, value); }
    public double StartOffset { get => startOffset; set => SetField(ref startOffset, value); }
    public double DeadbandRadius { get => deadbandRadius; set => SetField(ref deadbandRadius, value); }
    public int RollingAverage { get => rollingAverage; set => SetField(ref rollingAverage, value); }

    public override void Reset()
    {
      this.TrackLength = 1;
      this.StartOffset = 0;
      this.RollingAverage = 10;
      this.DeadbandRadius = 0;
    }
  }
}
