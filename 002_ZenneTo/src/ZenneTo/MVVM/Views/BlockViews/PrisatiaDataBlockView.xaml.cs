using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Represents a view for updating Prisatia data block.
    /// </summary>
    public partial class PrisatiaDataBlockView : CollapsibleBlockViewBase, IPrisatiaDataBlockView
    {
        /// <summary>
        /// Initializes a new instance of the PrisatiaDataBlockView class.
        /// </summary>
        public PrisatiaDataBlockView()
        {
            // InitializeComponent creates ArrowButton and ContentPanel, so moving the collapsible
            // setup above it would pass null controls.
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
            // Child elements inherit this DataContext, so the block's XAML bindings resolve
            // against the passed object.
            DataContext = datacontext;
        }
    }
}
