using ZenneTo.MVVM.Views.Interfaces;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the print configuration view.
    /// </summary>
    public partial class PrintConfigurationView : UserControl, IPrintConfigurationView
    {
        /// <summary>
        /// Initializes a new instance of the PrintConfigurationView class.
        /// </summary>
        public PrintConfigurationView()
        {
            // This builds the XAML-declared controls, and named elements are null until this call
            // has run.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context of the view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        public void SetDataContext(object datacontext)
        {
            // Child elements inherit this object, so the bindings in the XAML resolve against it.
            DataContext = datacontext;
        }
    }
}
