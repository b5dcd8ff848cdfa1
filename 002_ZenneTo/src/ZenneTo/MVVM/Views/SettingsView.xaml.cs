using ZenneTo.MVVM.Views.Interfaces;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the settings view.
    /// </summary>
    public partial class SettingsView : UserControl, ISettingsView
    {
        /// <summary>
        /// Initializes a new instance of the SettingsView class.
        /// </summary>
        public SettingsView()
        {
            // This builds the controls declared in the XAML, and named elements are null before it
            // runs.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context of the view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        public void SetDataContext(object datacontext)
        {
            // The XAML bindings resolve against this object, which all child elements inherit.
            DataContext = datacontext;
        }
    }
}
