/*
 * Gantry robot settings: tool length, deadband ratio and print bed height, each stored through the
 * base's SetField. A new object and a reset one both hold 0, 0.5 and 0, since the two floats left
 * unset start at 0.
 */
namespace BrimeNex.PrisatiaFeatures.GantryRobotFeature
{
  public class GantryRobot : FeatureBase
  {
    private float toolLength;
    private float deadbandRatio;
    private float printbedHeight;

    public GantryRobot(bool enabled = false) : base(enabled)
    {
      this.DeadbandRatio = 0.5f;
    }

    public float ToolLength { get => toolLength; set => SetField(ref toolLength, value); }
    public float DeadbandRatio { get => deadbandRatio; set => SetField(ref deadbandRatio, value); }
    public float PrintbedHeight { get => printbedHeight; set => SetField(ref printbedHeight, value); }

    public override void Reset()
    {
      this.ToolLength = 0;
      this.DeadbandRatio = 0.5f;
      this.PrintbedHeight = 0;
    }
  }
}
