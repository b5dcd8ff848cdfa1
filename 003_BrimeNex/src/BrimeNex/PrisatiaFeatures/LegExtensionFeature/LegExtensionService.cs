using BrimeNex.Models.PrintOrderModels;
using System;
using System.Linq;

namespace BrimeNex.PrisatiaFeatures.LegExtensionFeature
{
  class LegExtensionService
  {
    /// <summary>
    /// Extends the three legs equally, as far as the lowest pixel allows and at most the leg length,
    /// then takes the pixel heights from the raised base.
    /// </summary>
    public static void AddLegExtensionToPrintOrder(PrintOrder printOrder)
    {
      var legExtension = printOrder.PrintSettings.Features.LegExtension;
      // Min throws on an empty pixel list, and Clamp throws when LegLength is negative. For
      // example, a lowest Z of 12 with LegLength 8 gives 8, and a negative lowest Z gives 0.
      var extension = Math.Clamp(printOrder.Pixels.Min(pixel => pixel.Z), 0, legExtension.LegLength);

      legExtension.LeftFront.CurExtension = extension;
      legExtension.MiddleBack.CurExtension = extension;
      legExtension.RightFront.CurExtension = extension;

      AddLockedLegExtensionToPrintOrder(printOrder);
    }

    /// <summary>
    /// Keeps each leg's current extension and lowers every pixel by the height of the base's centre.
    /// </summary>
    public static void AddLockedLegExtensionToPrintOrder(PrintOrder printOrder)
    {
      var legExtension = printOrder.PrintSettings.Features.LegExtension;
      // Lowers pixels by the mean of the three extensions. For example, locked legs at 3, 6 and 9
      // lower every pixel by 6.
      var baseHeight = (legExtension.LeftFront.CurExtension + legExtension.MiddleBack.CurExtension + legExtension.RightFront.CurExtension) / 3;

      foreach (var pixel in printOrder.Pixels)
      {
        pixel.Z -= (float)baseHeight;
      }
    }
  }
}
