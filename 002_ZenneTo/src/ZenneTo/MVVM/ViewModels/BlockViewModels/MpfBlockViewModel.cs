/*
 * Gives the MPF feature block its view model. The base class handles the view and whether the MPF
 * feature is available. This class only exposes the current print order from the data access
 * service for binding, read fresh on every access.
 */
using BrimeNex.PrisatiaFeatures.MpfFeature;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.Helpers;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class MpfBlockViewModel : FeatureBlockViewModelBase, IMpfBlockViewModel
{

    public MpfBlockViewModel(
        IMpfBlockView mpfBlockView,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IFeatureAvailibilityService featureAvailibilityService) : base(mpfBlockView, featureAvailibilityService, Feature.MPF)
    {
        this.PrintOrderDataAccessService = printOrderDataAccessService;
    }

    public PrintOrder PrintOrder => this.PrintOrderDataAccessService.PrintOrder;

    private IPrintOrderDataAccessService PrintOrderDataAccessService { get;}
}
