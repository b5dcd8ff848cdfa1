/*
 * Keeps the print mode in step with the gantry robot feature. The constructor subscribes to the
 * robot settings object's change notifications. Each time IsEnabled changes, the current print
 * order's print mode is set to Gantry when it is enabled and to SplitLevel when it is disabled.
 * Changes to any other property of that object are ignored.
 */
using BrimeNex.PrisatiaFeatures.GantryRobotFeature;
using BrimeNex.Enumerations;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class GantryRobotBlockViewModel : FeatureBlockViewModelBase, IGantryRobotBlockViewModel
{
    public GantryRobotBlockViewModel(
        IGantryRobotBlockView gantryRobotBlockView,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IFeatureAvailibilityService featureAvailibilityService) : base(gantryRobotBlockView, featureAvailibilityService, Feature.GantryRobot)
    {
        this.PrintOrderDataAccessService = printOrderDataAccessService;
        // The handler is attached to the GantryRobot object reached at construction time. If the
        // print order or its settings object is later replaced, the handler stays on the earlier
        // object.
        this.GantryRobot.PropertyChanged += this.GantryRobot_PropertyChanged;
    }


    public GantryRobot GantryRobot => this.PrintOrderDataAccessService.PrintOrder.PrintSettings.Features.GantryRobot;

    private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }

    private void GantryRobot_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Both checks read IsEnabled after the change, so for an IsEnabled notification exactly
        // one of the two branches runs and the mode follows the new value.
        if (e.PropertyName == nameof(GantryRobot.IsEnabled) && this.GantryRobot.IsEnabled)
        {
            this.PrintOrderDataAccessService.PrintOrder.PrintSettings.PrintMode = PrintMode.Gantry;
        }

        if (e.PropertyName == nameof(GantryRobot.IsEnabled) && !this.GantryRobot.IsEnabled)
        {
            this.PrintOrderDataAccessService.PrintOrder.PrintSettings.PrintMode = PrintMode.SplitLevel;
        }
    }
}
