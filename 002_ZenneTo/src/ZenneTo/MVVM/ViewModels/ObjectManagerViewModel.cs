/*
 * Wraps the object manager screen. It passes the view to the base class and exposes the single
 * object manager block for the view to bind to.
 */
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;
using ZenneTo.Services.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    /// <inheritdoc />
    class ObjectManagerViewModel : ViewModelBase, IObjectManagerViewModel
    {
        /// <inheritdoc />
        public ObjectManagerViewModel(IObjectManagerView objectManagerView,
            IObjectManagerBlockViewModel objectManagerBlockViewModel,
            IApplicationSettingsService applicationSettingsService) : base(objectManagerView)
        {
            ObjectManagerBlockViewModel = objectManagerBlockViewModel;
            ApplicationSettingsService = applicationSettingsService;
        }

        /// <summary>
        /// Typed as IViewModel, so the view sees only the block's common view model contract.
        /// </summary>
        public IViewModel ObjectManagerBlockViewModel { get; }

        private IApplicationSettingsService ApplicationSettingsService { get;}
    }
}
