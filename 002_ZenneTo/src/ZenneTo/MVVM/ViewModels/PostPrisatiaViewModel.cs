/*
 * Builds the post-Prisatia screen from two blocks, the Prisatia data block and the visualisation
 * layers block. Each is received through the constructor and exposed read-only for binding, while
 * the view goes to the base class.
 */
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    class PostPrisatiaViewModel : ViewModelBase, IPostPrisatiaViewModel
    {

        public PostPrisatiaViewModel(IPostPrisatiaView postPrisatiaView,
            IPrisatiaDataBlockViewModel prisatiaDataBlockViewModel, 
            IVisualisationLayersBlockViewModel visualisationLayersBlockViewModel) : base(postPrisatiaView)
        {
            PrisatiaDataBlockViewModel = prisatiaDataBlockViewModel;
            VisualisationLayersBlockViewModel = visualisationLayersBlockViewModel;
        }

        public IViewModel PrisatiaDataBlockViewModel { get; }

        public IViewModel VisualisationLayersBlockViewModel { get; }
    }
}
