using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Represents the view for exporting file types block.
    /// </summary>
    public partial class ExportFileTypesBlockView : CollapsibleBlockViewBase, IExportFileTypesBlockView
    {
        /// <summary>
        /// Initializes a new instance of the ExportFileTypesBlockView class.
        /// </summary>
        public ExportFileTypesBlockView()
        {
            // ArrowButton and ContentPanel are null until InitializeComponent runs, so the
            // collapsible configuration below must stay after it.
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
            // Child elements inherit this DataContext, so the block's XAML bindings read from the
            // object passed here.
            DataContext = datacontext;
        }
    }
}
