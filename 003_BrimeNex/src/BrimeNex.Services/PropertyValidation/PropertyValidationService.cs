using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using BrimeNex.Services.PropertyValidation.ValidationRules;

namespace BrimeNex.Services.PropertyValidation;

public static class PropertyValidationService
{
    private static Dictionary<string, ValidationRule> rulePerProperty = new Dictionary<string, ValidationRule>
    {
        { nameof(Models.PrintOrderModels.VelocityProfile.LayerHeight), new NumericValidationRule("Layer height", 0.1f, 50.0f)},
        { nameof(Models.PrintOrderModels.VelocityProfile.LayerWidth), new NumericValidationRule("Layer width", 0.1f, 100.0f) },
        { nameof(Models.PrintOrderModels.VelocityProfile.LineSliceLength), new NumericValidationRule("Line slice length", 0f, 10000f) },
        { nameof(Models.PrintOrderModels.VelocityProfile.ArcSliceLength), new NumericValidationRule("Arc slice length", 0.1f, 10000f) },
        { nameof(Models.PrintOrderModels.VelocityProfile.NurbSliceLength), new NumericValidationRule("Nurb slice length", 0.1f, 10000f) },
        { nameof(Models.PrintOrderModels.VelocityProfile.TransitionWidth), new NumericValidationRule("Transition width", 0.1f, 1000f) },
        { nameof(Models.PrintOrderModels.OffsetSettings.OffsetXDegrees), new NumericValidationRule("Offset X", -30f, 30f) },
        { nameof(Models.PrintOrderModels.OffsetSettings.OffsetYDegrees), new NumericValidationRule("Offset Y", -30f, 30f) },
        { nameof(Models.PrintOrderModels.GradientSettings.StartVerticalGradientValue), new NumericValidationRule("Start Z Gradient", 0f, int.MaxValue) },
        { nameof(Models.PrintOrderModels.GradientSettings.EndVerticalGradientValue), new NumericValidationRule("End Z Gradient", 0f, int.MaxValue) },
        { nameof(Models.PrintOrderModels.DeadbandTracking.DeadbandRatio), new NumericValidationRule("Deadband Ratio", 0f, 1f) },
        { nameof(Models.PrintOrderModels.GantryRobot.PrintbedHeight), new NumericValidationRule("Printbed Height", 0f, 5000f) },
        { nameof(Models.PrintOrderModels.GantryRobot.LegLength), new NumericValidationRule("Leg length", 0f, 5000f) },
        { nameof(Models.PrintOrderModels.GantryRobot.CurExtension), new NumericValidationRule("Current Extension", 0f, 5000f) },
        { nameof(Models.PrintOrderModels.GantryRobot.LayerTime), new NumericValidationRule("Layer time", int.MinValue, int.MaxValue) },
        { nameof(Models.PrintOrderModels.Material.MaterialNumberOne), new NumericValidationRule("Material 1", int.MinValue, int.MaxValue) },
        { nameof(Models.PrintOrderModels.Material.MaterialNumberTwo), new NumericValidationRule("Material 2", int.MinValue, int.MaxValue) },
        { nameof(Models.PrintOrderModels.GantryRobot.ZTranslation), new NumericValidationRule("Z translation", -1000f, 1000f) },
        { nameof(Models.PrintOrderModels.Track.TrackLength), new NumericValidationRule("Track length", 1f, int.MaxValue) },
        { nameof(Models.PrintOrderModels.Track.StartOffset), new NumericValidationRule("Starting Offset", 0f, int.MaxValue) },
        { nameof(Models.PrintOrderModels.Track.DeadbandRadius), new NumericValidationRule("Deadband Radius", 0f, 1000f) },
        { nameof(Models.PrintOrderModels.Track.RollingAverage), new NumericValidationRule("Rolling average", 2f, int.MaxValue) },
        { nameof(Models.PrintOrderModels.License), new RegexValidationRule(@"^[A-Z]{5}[-][A-Z]{5}[-][A-Z]{5}[-][A-Z]{5}$")},

    };

    private static CultureInfo cultureInfo = CultureInfo.InvariantCulture;

    public static ValidationResult ValidatePropertyByName(string propertyName, object propertyValue)
    {
        if (!rulePerProperty.ContainsKey(propertyName) || rulePerProperty[propertyName] is null || rulePerProperty.Count <= 0)
        {
            return ValidationResult.ValidResult;
        }

        var validationResult = rulePerProperty[propertyName].Validate(propertyValue, cultureInfo);

        return validationResult.IsValid ? ValidationResult.ValidResult : new ValidationResult(validationResult.IsValid, (string)validationResult.ErrorContent);
    }
}
