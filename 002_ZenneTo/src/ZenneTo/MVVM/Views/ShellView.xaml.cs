using ZenneTo.MVVM.Views.Interfaces;
using Rhino.UI;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the shell view of the application.
    /// </summary>
    public partial class ShellView : UserControl, IShellView
    {
        /// <summary>
        /// Initializes a new instance of the ShellView class.
        /// </summary>
        public ShellView()
        {
            // This creates the XAML-declared controls, so named elements are usable only after
            // this call.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context of the shell view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        public void SetDataContext(object datacontext)
        {
            // Child elements inherit this DataContext, so the shell's XAML bindings resolve
            // against the passed object.
            DataContext = datacontext;
        }
    }
}
