using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Represents the view for the leg extension block.
    /// </summary>
    public partial class LegExtensionBlockView : CollapsibleBlockViewBase, ILegExtensionBlockView
    {
        /// <summary>
        /// Initializes a new instance of the LegExtensionBlockView class.
        /// </summary>
        public LegExtensionBlockView()
        {
            // The named ArrowButton and ContentPanel come from InitializeComponent, so it must run
            // before ConfigureCollapsibleBlock receives them.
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
            // Every binding in this block's XAML resolves against the object set here, since child
            // elements inherit the DataContext.
            DataContext = datacontext;
        }
    }
}
