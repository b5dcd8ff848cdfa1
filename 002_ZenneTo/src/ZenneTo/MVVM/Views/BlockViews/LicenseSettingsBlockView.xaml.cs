/*
 * Code-behind for the collapsible license settings block. It loads the XAML, hands the arrow
 * button and content panel to the base class's collapse setup, and takes its data context from the
 * caller.
 */
using System.Windows.Controls;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews
{
    public partial class LicenseSettingsBlockView : CollapsibleBlockViewBase, ILicenseSettingsBlockView
    {
        /// <inheritdoc />
        public LicenseSettingsBlockView()
        {
            InitializeComponent();

            ConfigureCollapsibleBlock(ArrowButton, ContentPanel);
        }

        /// <inheritdoc />
        public void SetDataContext(object datacontext)
        {
            DataContext = datacontext;
        }
    }
}
