using ZenneTo.MVVM.Views.Interfaces;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views
{
    /// <summary>
    /// Represents the PostPrisatiaView user control.
    /// </summary>
    public partial class PostPrisatiaView : UserControl, IPostPrisatiaView
    {
        /// <summary>
        /// Initializes a new instance of the PostPrisatiaView class.
        /// </summary>
        public PostPrisatiaView()
        {
            // This creates the XAML-declared controls, so named elements are usable only after
            // this call returns.
            InitializeComponent();
        }

        /// <summary>
        /// Sets the data context of the view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        public void SetDataContext(object datacontext)
        {
            // Bindings in the XAML resolve against the object passed here, since child elements
            // inherit it.
            DataContext = datacontext;
        }
    }
}
