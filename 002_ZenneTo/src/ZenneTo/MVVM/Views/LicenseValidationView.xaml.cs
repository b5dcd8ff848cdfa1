using ZenneTo.MVVM.Views.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the view for license validation.
    /// </summary>
    public partial class LicenseValidationView : UserControl, ILicenseValidationView
    {
        // the placeholder text that is displayed in the text box
        private readonly string textBoxPlaceholder = "Please enter a license.";

        /// <summary>
        /// Initializes a new instance of the LicenseValidationView class.
        /// </summary>
        public LicenseValidationView()
        {
            // This builds the XAML controls whose GotFocus and LostFocus events are wired to the
            // handlers below.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context for the view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        public void SetDataContext(object datacontext)
        {
            DataContext = datacontext;
        }

        /// <summary>
        /// Event handler for the GotFocus event of the text box.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Remove the placeholder text
            if (sender is TextBox textBox && textBox.Text == textBoxPlaceholder)
            {
                // The box is cleared only when its text exactly equals the placeholder, so typed
                // input is kept, but an entry that matches the placeholder is cleared too.
                textBox.Text = string.Empty;
            }
        }

        /// <summary>
        /// Event handler for the LostFocus event of the text box.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restore the placeholder text if the text box is empty
            if (sender is TextBox textBox && textBox.Text == string.Empty)
            {
                // Only a fully empty box gets the placeholder back, and whitespace stays as typed.
                // Anything that reads Text afterwards gets the placeholder string, not an empty
                // value.
                textBox.Text = textBoxPlaceholder;
            }
        }
    }
}
