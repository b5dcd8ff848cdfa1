/*
 * Accepts a value that converts to a float within the inclusive range from MinValue to MaxValue.
 * Otherwise it reports whether the value was too low, too high or not convertible.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace BrimeNex.Services.PropertyValidation.ValidationRules
{
    internal class NumericValidationRule : ValidationRule
    {
        private string ValueName { get; }
        private float MinValue { get; }
        private float MaxValue { get; }
 
        public NumericValidationRule(string valueName, float minValue = int.MinValue, float maxValue = int.MaxValue)
        {
            ValueName = valueName;
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // Conversion ignores the culture argument. A null value converts to 0 and is then
                // range-checked, and a non-numeric string raises FormatException, which is caught
                // below.
                var numericValue = Convert.ToSingle(value, CultureInfo.InvariantCulture);

                if (numericValue < MinValue)
                {
                    return new ValidationResult(false, $"The given {ValueName} was too low to be valid");
                }

                if (numericValue > MaxValue)
                {
                    return new ValidationResult(false, $"The given {ValueName} was too high to be valid");
                }

                return ValidationResult.ValidResult;

            }
            catch (Exception exception) when (exception is InvalidCastException or FormatException or OverflowException)
            {
                return new ValidationResult(false, exception.Message);
            }
        }
    }
}
