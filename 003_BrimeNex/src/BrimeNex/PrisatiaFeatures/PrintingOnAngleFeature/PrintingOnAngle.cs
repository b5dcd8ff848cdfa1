/*
 * Feature holding the collection of tilt gradients; the collection can be replaced only inside
 * this class, and Reset empties it in place.
 */
using System.Collections.ObjectModel;


namespace BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature
{
  public class PrintingOnAngle : FeatureBase
  {
    private ObservableCollection<Gradient> gradients;

    public PrintingOnAngle(bool isEnabled = false) : base(isEnabled)
    {
      this.Gradients = new();
    }

    public ObservableCollection<Gradient> Gradients { get => gradients; private set => SetField(ref gradients, value); }

    public override void Reset()
    {
      this.Gradients.Clear();
    }
  }
}
