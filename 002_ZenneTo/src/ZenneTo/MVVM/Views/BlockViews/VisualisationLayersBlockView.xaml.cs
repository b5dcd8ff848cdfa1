/*
 * Code-behind for the collapsible visualisation layers block. It loads its XAML, configures
 * collapsing through the base class and takes its data context from the caller.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Interaction logic for VisualisationLayersBlockView.xaml
    /// </summary>
    public partial class VisualisationLayersBlockView : CollapsibleBlockViewBase, IVisualisationLayersBlockView
    {
        /// <inheritdoc />
        public VisualisationLayersBlockView()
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
