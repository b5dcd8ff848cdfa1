/*
 * Exposes the track feature block. The base class takes the view, the availability service and the
 * Track feature key. This class hands the view the Track settings of whichever print order the
 * data access service holds at the time of each read.
 */
using System.Windows;
using BrimeNex.PrisatiaFeatures.TrackFeature;
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class TrackBlockViewModel : FeatureBlockViewModelBase, ITrackBlockViewModel
{
    public TrackBlockViewModel(
        ITrackBlockView trackBlockView,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IFeatureAvailibilityService featureAvailibilityService) : base(trackBlockView, featureAvailibilityService, Feature.Track)
    {
        this.PrintOrderDataAccessService = printOrderDataAccessService;
    }


    public Track Track => this.PrintOrderDataAccessService.PrintOrder.PrintSettings.Features.Track;
    private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }
}
