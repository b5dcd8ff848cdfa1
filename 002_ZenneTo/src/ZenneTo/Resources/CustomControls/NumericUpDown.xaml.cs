/*
 * A numeric text box with up and down buttons that keeps the typed text (InputValue) and the bound
 * number (Value) in step. Keystrokes are filtered as they arrive, each parsable edit is pushed
 * into Value, and changes to Value are formatted back into the text. Two flags stop each direction
 * from re-triggering the other. An int or float Value keeps its type; any other Value becomes
 * double.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using System.Globalization;
using ZenneTo.Helpers;

namespace ZenneTo.Resources.CustomControls
{
    public partial class NumericUpDown : UserControl
    {
        /// <summary>
        /// Accepts partial entries while typing: "", "-", "1." and "-0,5" all match, but a second
        /// separator or a sign after a digit does not.
        /// </summary>
        private static readonly Regex PartialNumberRegex = new Regex(@"^-?\d*[.,]?\d*$");

        /// <summary>
        /// Typed as object so int, float or double sources can bind; it binds two-way by default.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(NumericUpDown),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValueChanged));

        public static readonly DependencyProperty InputValueProperty =
            DependencyProperty.Register(nameof(InputValue), typeof(string), typeof(NumericUpDown),
                new PropertyMetadata(string.Empty, OnInputValueChanged));

        public static readonly DependencyProperty StepSizeProperty =
            DependencyProperty.Register(nameof(StepSize), typeof(double), typeof(NumericUpDown));

        public static readonly DependencyProperty UnitTextProperty =
            DependencyProperty.Register(nameof(UnitText), typeof(string), typeof(NumericUpDown));

        private bool isUpdatingInputValueFromValue;
        private bool isPushingValueFromInput;

        public NumericUpDown()
        {
            InitializeComponent();
            // Replaces the registered default of zero, so the buttons move by 0.1 unless StepSize
            // is set.
            StepSize = 0.1;
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string InputValue
        {
            get => (string)GetValue(InputValueProperty);
            set => SetValue(InputValueProperty, value);
        }

        public double StepSize
        {
            get => (double)GetValue(StepSizeProperty);
            set => SetValue(StepSizeProperty, value);
        }

        public string UnitText
        {
            get => (string)GetValue(UnitTextProperty);
            set => SetValue(UnitTextProperty, value);
        }

        private static string FormatValue(object value)
        {
            if (value == null)
                return string.Empty;

            // Null becomes empty text; any other value passes through decimal and is then
            // formatted with the application culture.
            return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(AppCulture.Culture);
        }

        private static bool TryParseInput(string text, out decimal result)
        {
            // Commas are turned into dots, so "1,5" and "1.5" both parse as 1.5; group separators
            // and exponents are rejected.
            return decimal.TryParse(
                text?.Replace(",", "."),
                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                CultureInfo.InvariantCulture,
                out result);
        }

        private static object ConvertToMatchingType(decimal parsed, object currentValue)
        {
            // The current Value decides the result type. An int target truncates toward zero, so
            // 2.7 becomes 2; null or any other type yields double.
            if (currentValue is int)
                return (int)parsed;

            if (currentValue is float)
                return (float)parsed;

            return (double)parsed;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (NumericUpDown)d;
            // Skipped while an edit is being pushed from the text, so typing "1." is not rewritten
            // to "1" under the caret.
            if (control.isPushingValueFromInput)
                return;

            control.isUpdatingInputValueFromValue = true;
            control.InputValue = FormatValue(e.NewValue);
            control.isUpdatingInputValueFromValue = false;
        }

        private static void OnInputValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (NumericUpDown)d;
            // Skipped while the text is being set from Value. Unparsable text such as "-" leaves
            // Value unchanged until focus is lost.
            if (control.isUpdatingInputValueFromValue)
                return;

            if (!TryParseInput((string)e.NewValue, out decimal parsed))
                return;

            control.isPushingValueFromInput = true;
            control.Value = ConvertToMatchingType(parsed, control.Value);
            control.isPushingValueFromInput = false;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Replaces any partial text left behind with the formatting of the last accepted
            // Value, e.g. "3." becomes "3".
            isUpdatingInputValueFromValue = true;
            InputValue = FormatValue(Value);
            isUpdatingInputValueFromValue = false;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = (TextBox)sender;
            // Builds the text as it would read after the keystroke, with any selection replaced,
            // so the regex judges the whole result.
            var proposedText = textBox.Text.Substring(0, textBox.SelectionStart)
                             + e.Text
                             + textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength);

            e.Handled = !PartialNumberRegex.IsMatch(proposedText);
        }

        private void ButtonUpClick(object sender, RoutedEventArgs e)
        {
            ChangeInputValue();
        }

        private void ButtonDownClick(object sender, RoutedEventArgs e)
        {
            ChangeInputValue(true);
        }

        private void ChangeInputValue(bool isNegative = false)
        {
            // If the text does not parse, the out value is zero and the step starts from 0.
            TryParseInput(InputValue, out decimal currentValue);

            decimal stepSize = (decimal)StepSize;
            // Int values step by a whole number of at least one: the default 0.1 rounds to 0 and
            // is raised to 1, and 2.5 rounds to 3.
            if (Value is int)
                stepSize = System.Math.Max(1m, System.Math.Round(stepSize, System.MidpointRounding.AwayFromZero));

            decimal step = isNegative ? -stepSize : stepSize;
            // Setting Value runs OnValueChanged, which rewrites the text; e.g. text "2,5" with
            // step 0.1 upward gives 2.6.
            Value = ConvertToMatchingType(currentValue + step, Value);
        }
    }
}
