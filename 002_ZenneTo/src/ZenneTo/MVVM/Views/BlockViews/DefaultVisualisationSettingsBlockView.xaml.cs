using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using System.Numerics;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Represents the view for the default visualisation settings block.
    /// </summary>
    public partial class DefaultVisualisationSettingsBlockView : CollapsibleBlockViewBase, IDefaultVisualisationSettingsBlockView
    {
        /// <summary>
        /// Initializes a new instance of the DefaultVisualisationSettingsBlockView class.
        /// </summary>
        public DefaultVisualisationSettingsBlockView() 
        {
            // InitializeComponent creates the named ArrowButton and ContentPanel, so it must run
            // before they are handed to ConfigureCollapsibleBlock.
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
            // The XAML bindings in this block resolve against whatever object is set here, because
            // child elements inherit it.
            DataContext = datacontext;
        }
    }
}
