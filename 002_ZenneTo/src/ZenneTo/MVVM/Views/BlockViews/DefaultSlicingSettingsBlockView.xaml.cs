using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Represents the view for the default slicing settings block.
    /// </summary>
    public partial class DefaultSlicingSettingsBlockView : CollapsibleBlockViewBase, IDefaultSlicingSettingsBlockView
    {
        /// <summary>
        /// Initializes a new instance of the DefaultSlicingSettingsBlockView class.
        /// </summary>
        public DefaultSlicingSettingsBlockView()
        {
            // ConfigureCollapsibleBlock depends on ArrowButton and ContentPanel, which
            // InitializeComponent creates, so this call must come before it.
            InitializeComponent();

            // Configure the collapsible block
            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <summary>
        /// Sets the data context of the view.
        /// </summary>
        /// <param name="datacontext">The data context object.</param>
        public void SetDataContext(object datacontext)
        {
            // The block's XAML bindings resolve against this object, because its child elements
            // inherit the DataContext.
            DataContext = datacontext;
        }
    }
}
