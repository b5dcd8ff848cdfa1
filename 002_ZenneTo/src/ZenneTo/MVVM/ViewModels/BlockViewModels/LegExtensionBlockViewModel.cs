/*
 * Exposes the leg extension feature block to its view. The base class receives the view, the
 * feature-availability service and the LegExtension feature key. This class adds read-only
 * pass-throughs to the application settings and the current print order. Nothing is cached: each
 * getter reads through the services, so a replaced print order or settings object is seen on the
 * next read.
 */
using BrimeNex.PrisatiaFeatures.LegExtensionFeature;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class LegExtensionBlockViewModel : FeatureBlockViewModelBase, ILegExtensionBlockViewModel
{
    public LegExtensionBlockViewModel(
        ILegExtensionBlockView legExtensionBlockView,
        IApplicationSettingsService applicationSettingsService,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IFeatureAvailibilityService featureAvailibilityService) : base(legExtensionBlockView, featureAvailibilityService, Feature.LegExtension)
    {
        this.ApplicationSettingsService = applicationSettingsService;
        this.PrintOrderDataAccessService = printOrderDataAccessService;
    }

    public ApplicationSettings ApplicationSettings => this.ApplicationSettingsService.ApplicationSettings;

    public BrimeNex.Models.PrintOrderModels.PrintOrder PrintOrder => this.PrintOrderDataAccessService.PrintOrder;

    /// <summary>
    /// Resolved through PrintOrder, so it reads from whichever print order the data access service
    /// holds at the moment of the read.
    /// </summary>
    public LegExtension LegExtension => this.PrintOrder.PrintSettings.Features.LegExtension;

    private IApplicationSettingsService ApplicationSettingsService { get; }
    private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }
}
