/*
 * Code-behind for the collapsible print configuration block, which loads its XAML and lets the
 * caller set its data context.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    public partial class PrintConfigurationBlockView : CollapsibleBlockViewBase, IPrintConfigurationBlockView
    {
        /// <inheritdoc />
        public PrintConfigurationBlockView()
        {
            InitializeComponent();

            // ArrowButton and ContentPanel exist only after InitializeComponent, so this call has
            // to stay after it.
            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <inheritdoc />
        public void SetDataContext(object datacontext)
        {
            this.DataContext = datacontext;
        }
    }
}
