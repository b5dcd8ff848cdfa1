/*
 * Code-behind for the collapsible track block. It builds the XAML content, sets up collapsing and
 * accepts an outside data context.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Interaction logic for TrackBlockView.xaml
    /// </summary>
    public partial class TrackBlockView : CollapsibleBlockViewBase, ITrackBlockView
    {
        /// <inheritdoc />
        public TrackBlockView()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because that call creates the ArrowButton and
            // ContentPanel fields.
            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <inheritdoc />
        public void SetDataContext(object datacontext)
        {
            DataContext = datacontext;
        }
    }
}
