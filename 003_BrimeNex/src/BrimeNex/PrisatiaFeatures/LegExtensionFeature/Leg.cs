/*
 * Holds how far one leg is currently extended, stored through the base's SetField.
 */
using BrimeNex.Models.Helpers;

namespace BrimeNex.PrisatiaFeatures.LegExtensionFeature
{
  public class Leg : ValidationBase
  {
    private double curExtension;

    public double CurExtension { get => curExtension; set => SetField(ref curExtension, value); }
  }
}
