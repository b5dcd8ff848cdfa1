/*
 * Code-behind for the collapsible printing-on-an-angle block. It loads the XAML, configures
 * collapsing through the base class and takes its data context from the caller.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    ///     Interaction logic for PrintingOnAnAngleBlockView.xaml
    /// </summary>
    public partial class PrintingOnAnAngleBlockView : CollapsibleBlockViewBase, IPrintingOnAnAngleBlockView
    {
        /// <inheritdoc />
        public PrintingOnAnAngleBlockView()
        {
            InitializeComponent();

            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <inheritdoc />
        public void SetDataContext(object datacontext)
        {
            // Any object is accepted, and the XAML bindings resolve against it.
            DataContext = datacontext;
        }
    }
}
