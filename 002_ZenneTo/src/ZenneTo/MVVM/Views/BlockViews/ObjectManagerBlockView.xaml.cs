/*
 * Code-behind for the object manager block. Unlike the other blocks it derives directly from
 * UserControl, so it has no collapse setup, only XAML loading and a data context set from outside.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    /// <summary>
    /// Interaction logic for ObjectManagerBlockView.xaml
    /// </summary>
    public partial class ObjectManagerBlockView : UserControl, IObjectManagerBlockView
    {
        /// <inheritdoc />
        public ObjectManagerBlockView()
        {
            InitializeComponent();
        }

        /// <inheritdoc />
        public void SetDataContext(object datacontext)
        {
            DataContext = datacontext;
        }
    }
}
