/*
 * Holds the feature settings objects and resets them together. GetAllFeatures finds features by
 * reflection, so any public property whose value is a FeatureBase gets reset without a hand-kept
 * list. Because Features is a ValidationBase, HasErrors also walks these properties and defers to
 * each child's own rules.
 */
using System.Collections.Generic;
using System.Reflection;

using BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature;
using BrimeNex.PrisatiaFeatures.LegExtensionFeature;
using BrimeNex.PrisatiaFeatures.MpfFeature;
using BrimeNex.PrisatiaFeatures.TransitionTweakerFeature;
using BrimeNex.PrisatiaFeatures.RemeshFeature;
using BrimeNex.PrisatiaFeatures.TrackFeature;
using BrimeNex.PrisatiaFeatures.GantryRobotFeature;
using BrimeNex.Models.Helpers;
using Rhino.Commands;

namespace BrimeNex.PrisatiaFeatures
{
  public class Features : ValidationBase
  {
    private PrintingOnAngle printingOnAngle;
    private LegExtension legExtension;
    private Mpf mpf;
    private TransitionTweaker transitionTweaker;
    private Remesh remesh;
    private Track track;
    private GantryRobot gantryRobot;

    public Features()
    {
      this.PrintingOnAngle = new(false);
      this.LegExtension = new(false, false);
      this.Mpf = new(false);
      this.TransitionTweaker = new();
      this.Remesh = new(false);
      this.Track = new(false);
      this.GantryRobot = new(false);
    }

    /// <summary>
    /// These two setters assign the field directly, so replacing PrintingOnAngle or LegExtension
    /// raises no PropertyChanged and runs no validation, unlike the other five.
    /// </summary>
    public PrintingOnAngle PrintingOnAngle { get => printingOnAngle; set => printingOnAngle = value; }
    public LegExtension LegExtension { get => legExtension; set => legExtension = value; }
    public Mpf Mpf { get => mpf; set => SetField(ref mpf, value); }
    public TransitionTweaker TransitionTweaker { get => transitionTweaker; set => SetField(ref transitionTweaker, value); }
    public Remesh Remesh { get => remesh; set => SetField(ref remesh, value); }
    public Track Track { get => track; set => SetField(ref track, value); }
    public GantryRobot GantryRobot { get => gantryRobot; set => SetField(ref gantryRobot, value); }

    /// <summary>
    /// Reset runs in property reflection order; IsEnabled is changed only if a feature's own Reset
    /// does so.
    /// </summary>
    public void ResetAllFeatures()
    {
      var featuresList = GetAllFeatures();
      foreach (var feature in featuresList)
      {
        feature.Reset();
      }
    }

    private List<FeatureBase> GetAllFeatures()
    {
      List<FeatureBase> features = new();
      foreach (PropertyInfo propertyInfo in this.GetType().GetProperties())
      {
        // Skipped so that its getter, which walks all child objects, is not evaluated during the
        // scan.
        if (propertyInfo.Name == nameof(HasErrors))
          continue;

        // Null values and values that are not a FeatureBase fail the pattern match and are
        // skipped.
        if (propertyInfo.GetValue(this, null) is FeatureBase feature)
        {
          features.Add(feature);
        }
      }
      return features;
    }
  }
}
