/*
 * Groups the seven block view models of the features screen into one view model and hands the view
 * to the base class. Each block comes in through the constructor and is exposed read-only so the
 * view can bind to it.
 */
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    class FeaturesViewModel : ViewModelBase, IFeaturesViewModel
    {
        /// <summary>
        /// Each argument is stored exactly as given. Only the view goes to the base constructor.
        /// </summary>
        public FeaturesViewModel(IFeaturesView featuresView, IPrintingOnAnAngleBlockViewModel printingOnAnAngleBlockViewModel, ILegExtensionBlockViewModel legExtensionBlockViewModel, IMpfBlockViewModel mpfBlockViewModel, ITransitionTweakerBlockViewModel transitionTweakerBlockViewModel, IRemeshBlockViewModel remeshBlockViewModel, IGantryRobotBlockViewModel gantryRobotBlockViewModel, ITrackBlockViewModel trackBlockViewModel) : base(featuresView)
        {
            PrintingOnAnAngleBlockViewModel = printingOnAnAngleBlockViewModel;
            LegExtensionBlockViewModel = legExtensionBlockViewModel;
            MpfBlockViewModel = mpfBlockViewModel;
            TransitionTweakerBlockViewModel = transitionTweakerBlockViewModel;
            RemeshBlockViewModel = remeshBlockViewModel;
            GantryRobotBlockViewModel = gantryRobotBlockViewModel;
            TrackBlockViewModel = trackBlockViewModel;
        }

        public IViewModel PrintingOnAnAngleBlockViewModel { get; }

        public IViewModel LegExtensionBlockViewModel { get; }

        public IViewModel MpfBlockViewModel { get; }

        /// <summary>
        /// Unlike the other blocks, this one keeps its specific interface type, so callers can
        /// reach its own members without a cast.
        /// </summary>
        public ITransitionTweakerBlockViewModel TransitionTweakerBlockViewModel { get; }

        public IViewModel RemeshBlockViewModel { get; }

        public IViewModel GantryRobotBlockViewModel { get; }

        public IViewModel TrackBlockViewModel { get; }
    }
}
