using ZenneTo.MVVM.Views.Interfaces;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the view for displaying modal dialogs.
    /// </summary>
    public partial class ModalDialogView : UserControl, IModalDialogView
    {
        /// <summary>
        /// Initializes a new instance of the ModalDialogView class.
        /// </summary>
        public ModalDialogView()
        {
            // This builds the controls declared in the XAML, and none of the named elements exist
            // before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context for the view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        public void SetDataContext(object datacontext)
        {
            // The XAML bindings resolve against the object passed here, since child elements
            // inherit it.
            DataContext = datacontext;
        }
    }
}
