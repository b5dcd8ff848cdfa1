using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Represents the view for displaying information about the application.
    /// </summary>
    public partial class AboutBlockView : CollapsibleBlockViewBase, IAboutBlockView
    {
        /// <summary>
        /// Initializes a new instance of the AboutBlockView class.
        /// </summary>
        public AboutBlockView()
        {
            // InitializeComponent has to run first, because it creates ArrowButton and
            // ContentPanel from the XAML and ConfigureCollapsibleBlock would get null otherwise.
            InitializeComponent();

            // Configure the collapsible block
            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <summary>
        /// Sets the data context of the view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        public void SetDataContext(object datacontext)
        {
            // Bindings in this block's XAML resolve against the object passed here, since child
            // elements inherit it.
            DataContext = datacontext;
        }
    }
}
