using ZenneTo.MVVM.Views.Interfaces;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the view for managing Rhino objects.
    /// </summary>
    public partial class ObjectManagerView : UserControl, IObjectManagerView
    {
        /// <summary>
        /// Initializes a new instance of the ObjectManagerView class.
        /// </summary>
        public ObjectManagerView()
        {
            // This creates the controls declared in the XAML, so named elements are usable only
            // after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context for the view.
        /// </summary>
        /// <param name="datacontext">The data context object.</param>
        public void SetDataContext(object datacontext)
        {
            // Child elements inherit this DataContext, so the XAML bindings resolve against the
            // passed object.
            DataContext = datacontext;
        }
    }
}
