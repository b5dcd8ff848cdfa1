using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Interaction logic for DefaultExportSettingsBlockView.xaml.
    /// </summary>
    public partial class DefaultExportSettingsBlockView : CollapsibleBlockViewBase, IDefaultExportSettingsBlockView
    {
        /// <summary>
        /// Initializes a new instance of the DefaultExportSettingsBlockView class.
        /// </summary>
        public DefaultExportSettingsBlockView()
        {
            // ArrowButton and ContentPanel exist only after InitializeComponent, so the
            // collapsible setup must follow it; reversing the order passes null controls.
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
            // Child elements inherit this DataContext, so every binding in the block's XAML
            // resolves against the passed object.
            DataContext = datacontext;
        }
    }
}
