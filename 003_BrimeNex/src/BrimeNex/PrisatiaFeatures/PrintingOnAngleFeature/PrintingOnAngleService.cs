/*
 * Applies each gradient in collection order to the print order's pixels, so later gradients act on
 * pixels already changed by earlier ones; the feature's IsEnabled flag is not consulted.
 */
using BrimeNex.Models.PrintOrderModels;
using System;
namespace BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature
{
  class PrintingOnAngleService
  {
    public static void AddAngles(PrintOrder printOrder)
    {
      if (printOrder.Pixels == null)
      {
        throw new ArgumentNullException(nameof(printOrder.Pixels));
      }

      if (printOrder.PrintSettings.Features.PrintingOnAngle.Gradients == null)
      {
        throw new ArgumentNullException(nameof(printOrder.PrintSettings.Features.PrintingOnAngle.Gradients));
      }

      foreach (var gradient in printOrder.PrintSettings.Features.PrintingOnAngle.Gradients)
      {
        gradient.CalculateGradientForPixels(printOrder.Pixels);
      }
    }
  }
}
