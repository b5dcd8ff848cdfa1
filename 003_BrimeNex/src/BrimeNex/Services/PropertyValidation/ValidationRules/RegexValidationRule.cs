/*
 * Accepts a value whose string form is four groups of five capital letters joined by hyphens, such
 * as ABCDE-FGHIJ-KLMNO-PQRST. Anything else, including lowercase or surrounding whitespace, fails
 * with a fixed license message.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace BrimeNex.Services.PropertyValidation.ValidationRules
{
    internal class RegexValidationRule : ValidationRule
    {
        private readonly string pattern;

        public RegexValidationRule(string pattern)
        {
            this.pattern = @"^[A-Z]{5}[-][A-Z]{5}[-][A-Z]{5}[-][A-Z]{5}$";
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {

            if (Regex.IsMatch(value.ToString()!, pattern))
            {
                return ValidationResult.ValidResult;
            }

            return new ValidationResult(false, $"License code is not valid.");

        }
    }
}
