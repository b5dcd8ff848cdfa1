using ZenneTo.MVVM.Views.Interfaces;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the view that displays features of the application.
    /// </summary>
    public partial class FeaturesView : UserControl, IFeaturesView
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public FeaturesView()
        {
            // This builds the controls declared in the XAML, and none of the named elements exist
            // before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context of the view.
        /// </summary>
        /// <param name="datacontext">The data context to be set.</param>
        public void SetDataContext(object datacontext)
        {
            // Child elements inherit this object, so the bindings declared in the XAML resolve
            // against it.
            DataContext = datacontext;
        }
    }
}
