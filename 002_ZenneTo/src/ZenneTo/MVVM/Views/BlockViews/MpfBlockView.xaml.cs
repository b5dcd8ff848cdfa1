/*
 * Code-behind for the collapsible Mpf block. It builds the XAML content, sets up collapsing
 * through the base class and accepts a data context from outside.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    ///     Interaction logic for MpfBlockView.xaml
    /// </summary>
    public partial class MpfBlockView : CollapsibleBlockViewBase, IMpfBlockView
    {
        /// <inheritdoc />
        public MpfBlockView()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the ArrowButton and ContentPanel
            // fields from the XAML.
            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <inheritdoc />
        public void SetDataContext(object datacontext)
        {
            DataContext = datacontext;
        }
    }
}
