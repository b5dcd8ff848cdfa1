/*
 * Supplies the print configuration block with the current print order, the application settings
 * and a list of every print mode to choose from. It also decides whether the manual print sequence
 * control is shown, asking the feature-availability service on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BrimeNex.Enumerations;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class PrintConfigurationBlockViewModel : ViewModelBase, IPrintConfigurationBlockViewModel
{
    /// <summary>
    /// Built once per instance from every value of the PrintMode enum, in declaration order, so a
    /// new enum member appears in the list without changes here.
    /// </summary>
    public List<PrintMode> PrintModes { get; } = Enum.GetValues(typeof(PrintMode)).Cast<PrintMode>().ToList();

    public PrintConfigurationBlockViewModel(
        IPrintConfigurationBlockView printConfigurationBlockView,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IApplicationSettingsService applicationSettingsService,
        IFeatureAvailibilityService featureAvailibilityService) : base(printConfigurationBlockView)
    {
        this.PrintOrderDataAccessService = printOrderDataAccessService;
        this.ApplicationSettingsService = applicationSettingsService;
        this.FeatureAvailibilityService = featureAvailibilityService;
    }


    public PrintOrder PrintOrder => this.PrintOrderDataAccessService.PrintOrder;
    public ApplicationSettings ApplicationSettings => this.ApplicationSettingsService.ApplicationSettings;

    /// <summary>
    /// Collapsed rather than Hidden, so the control takes no layout space when the
    /// ManualPrintSequenceMode feature is off. No change notification is raised for this value, so
    /// the view only sees a new result when the binding reads it again.
    /// </summary>
    public Visibility UsesManualPrintSequenceVisibility
    {
        get
        {
            if (!this.FeatureAvailibilityService.IsFeatureEnabled(Feature.ManualPrintSequenceMode))
            {
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }
    }

    private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }
    private IApplicationSettingsService ApplicationSettingsService { get; }
    private IFeatureAvailibilityService FeatureAvailibilityService { get; }

}
