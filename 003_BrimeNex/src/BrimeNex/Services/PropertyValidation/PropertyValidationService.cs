/*
 * Looks up validation rules by property name. ValidatePropertyByName finds the rule registered for
 * a name, runs it with the invariant culture and returns a WPF ValidationResult; names without a
 * rule always pass. The rule table is static, built once with the class and shared by every
 * caller.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using BrimeNex.Services.PropertyValidation.ValidationRules;

namespace BrimeNex.Services.PropertyValidation;

public static class PropertyValidationService
{
    /// <summary>
    /// Keys are bare member names from nameof, not type-qualified, so two properties with the same
    /// name in different classes would share one rule. A second entry for an existing name would
    /// make this initializer throw when the class is first used. Numeric bounds are inclusive, and
    /// int.MinValue or int.MaxValue acts as a practically open limit. The License entry is keyed by
    /// a literal string rather than nameof.
    /// </summary>
    private static Dictionary<string, ValidationRule> rulePerProperty = new Dictionary<string, ValidationRule>
    {
        { nameof(Models.PrintOrderModels.ToolpathSettings.LayerHeight), new NumericValidationRule("Layer height", 0.1f, 50.0f)},
        { nameof(Models.PrintOrderModels.ToolpathSettings.LayerWidth), new NumericValidationRule("Layer width", 0.1f, 100.0f) },
        { nameof(Models.PrintOrderModels.PrintSettings.LineSliceLength), new NumericValidationRule("Line slice length", 0f, 10000f) },
        { nameof(Models.PrintOrderModels.PrintSettings.ArcSliceLength), new NumericValidationRule("Arc slice length", 0.1f, 10000f) },
        { nameof(Models.PrintOrderModels.PrintSettings.NurbSliceLength), new NumericValidationRule("Nurb slice length", 0.1f, 10000f) },
        { nameof(Models.PrintOrderModels.PrintSettings.TransitionWidth), new NumericValidationRule("Transition width", 0.1f, 1000f) },
        { nameof(PrisatiaFeatures.PrintingOnAngleFeature.Gradient.OffsetXDegrees), new NumericValidationRule("Offset X", -30f, 30f) },
        { nameof(PrisatiaFeatures.PrintingOnAngleFeature.Gradient.OffsetYDegrees), new NumericValidationRule("Offset Y", -30f, 30f) },
        { nameof(PrisatiaFeatures.PrintingOnAngleFeature.Gradient.StartVerticalGradientValue), new NumericValidationRule("Start Z Gradient", 0f, int.MaxValue) },
        { nameof(PrisatiaFeatures.PrintingOnAngleFeature.Gradient.EndVerticalGradientValue), new NumericValidationRule("End Z Gradient", 0f, int.MaxValue) },
        { nameof(PrisatiaFeatures.GantryRobotFeature.GantryRobot.DeadbandRatio), new NumericValidationRule("Deadband Ratio", 0f, 1f) },
        { nameof(PrisatiaFeatures.GantryRobotFeature.GantryRobot.PrintbedHeight), new NumericValidationRule("Printbed Height", 0f, 5000f) },
        { nameof(PrisatiaFeatures.LegExtensionFeature.LegExtension.LegLength), new NumericValidationRule("Leg length", 0f, 5000f) },
        { nameof(PrisatiaFeatures.LegExtensionFeature.Leg.CurExtension), new NumericValidationRule("Current Extension", 0f, 5000f) },
        { nameof(PrisatiaFeatures.MpfFeature.Mpf.LayerTime), new NumericValidationRule("Layer time", int.MinValue, int.MaxValue) },
        { nameof(PrisatiaFeatures.MpfFeature.Mpf.MaterialNumberOne), new NumericValidationRule("Material 1", int.MinValue, int.MaxValue) },
        { nameof(PrisatiaFeatures.MpfFeature.Mpf.MaterialNumberTwo), new NumericValidationRule("Material 2", int.MinValue, int.MaxValue) },
        { nameof(PrisatiaFeatures.MpfFeature.Mpf.ZTranslation), new NumericValidationRule("Z translation", -1000f, 1000f) },
        { nameof(PrisatiaFeatures.TrackFeature.Track.TrackLength), new NumericValidationRule("Track length", 1f, int.MaxValue) },
        { nameof(PrisatiaFeatures.TrackFeature.Track.StartOffset), new NumericValidationRule("Starting Offset", 0f, int.MaxValue) },
        { nameof(PrisatiaFeatures.TrackFeature.Track.DeadbandRadius), new NumericValidationRule("Deadband Radius", 0f, 1000f) },
        { nameof(PrisatiaFeatures.TrackFeature.Track.RollingAverage), new NumericValidationRule("Rolling average", 2f, int.MaxValue) },
        { "License", new RegexValidationRule(@"^[A-Z]{5}[-][A-Z]{5}[-][A-Z]{5}[-][A-Z]{5}$")},

    };

    /// <summary>
    /// Passed to each rule; NumericValidationRule parses with the invariant culture in any case, so
    /// "2.5" is read with a dot as the decimal separator.
    /// </summary>
    private static CultureInfo cultureInfo = CultureInfo.InvariantCulture;

    public static ValidationResult ValidatePropertyByName(string propertyName, object propertyValue)
    {
        // Unknown names and null entries count as valid, so a property is only constrained once it
        // has an entry in the table.
        if (!rulePerProperty.ContainsKey(propertyName) || rulePerProperty[propertyName] is null || rulePerProperty.Count <= 0)
        {
            return ValidationResult.ValidResult;
        }

        var validationResult = rulePerProperty[propertyName].Validate(propertyValue, cultureInfo);

        // A failing result is rebuilt from the rule's own result and keeps its message; the cast
        // expects ErrorContent to be a string, which both rule types shown supply.
        return validationResult.IsValid ? ValidationResult.ValidResult : new ValidationResult(validationResult.IsValid, (string)validationResult.ErrorContent);
    }
}
