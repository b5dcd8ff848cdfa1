/*
 * MPF settings: a Z translation, two material numbers and a layer time in seconds. The constructor
 * and Reset give the same starting values of 1, 2 and 60, with ZTranslation at 0.
 */
namespace BrimeNex.PrisatiaFeatures.MpfFeature
{
  public class Mpf : FeatureBase
  {
    private double zTranslation;
    private int materialNumberOne;
    private int materialNumberTwo;
    private int layerTime;

    public Mpf(bool isEnabled = false) : base(isEnabled)
    {
      this.MaterialNumberOne = 1;
      this.MaterialNumberTwo = 2;
      this.LayerTime = 60;
    }

    public double ZTranslation { get => zTranslation; set => SetField(ref zTranslation, value); }
    public int MaterialNumberOne { get => materialNumberOne; set => SetField(ref materialNumberOne, value); }
    public int MaterialNumberTwo { get => materialNumberTwo; set => SetField(ref materialNumberTwo, value); }

    /// <summary>
    /// The time one layer takes to print, in seconds.
    /// </summary>
    public int LayerTime { get => layerTime; set => SetField(ref layerTime, value); }

    /// <summary>
    /// This does not call the base Reset, so the enabled flag given to the base constructor is left
    /// as it is.
    /// </summary>
    public override void Reset()
    {
      this.ZTranslation = 0;
      this.MaterialNumberOne = 1;
      this.MaterialNumberTwo = 2;
      this.LayerTime = 60;
    }
  }
}
