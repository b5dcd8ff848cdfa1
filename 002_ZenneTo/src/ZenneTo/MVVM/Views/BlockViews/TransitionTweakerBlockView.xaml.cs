/*
 * Code-behind for the collapsible transition tweaker block. It loads its XAML, configures
 * collapsing through the base class and takes its data context from the caller.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Interaction logic for TransitionTweakerBlockView.xaml
    /// </summary>
    public partial class TransitionTweakerBlockView : CollapsibleBlockViewBase, ITransitionTweakerBlockView
    {
        /// <inheritdoc />
        public TransitionTweakerBlockView()
        {
            InitializeComponent();

            // ArrowButton and ContentPanel are generated from the XAML by InitializeComponent, so
            // this call has to stay after it.
            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <inheritdoc />
        public void SetDataContext(object datacontext)
        {
            DataContext = datacontext;
        }
    }
}
