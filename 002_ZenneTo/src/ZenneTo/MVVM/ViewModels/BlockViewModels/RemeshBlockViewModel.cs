/*
 * Backs the remesh feature block with one command that adds toolpaths picked in Rhino to the
 * current print order. The pick receives the remesh feature's parameters along with the
 * application's toolpath settings. The command's availability test is the data access service's
 * CanToolpathsBeAdded. This block keeps its own SelectedToolpath, and selecting one highlights it
 * among the unsliced toolpaths in Rhino.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class RemeshBlockViewModel : FeatureBlockViewModelBase, IRemeshBlockViewModel
{
    private Toolpath selectedToolpath;

    public RemeshBlockViewModel(
        IRemeshBlockView remeshBlockView,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IRhinoInteractionService rhinoInteractionService,
        IApplicationSettingsService applicationSettingsService,
        IFeatureAvailibilityService featureAvailibilityService) : base(remeshBlockView, featureAvailibilityService, Feature.Remesh)
    {
        this.PrintOrderDataAccessService = printOrderDataAccessService;
        this.RhinoInteractionService = rhinoInteractionService;
        this.ApplicationSettingsService = applicationSettingsService;

        this.AddToolpathsCommand = new RelayCommand(this.AddToolpaths, this.PrintOrderDataAccessService.CanToolpathsBeAdded);
    }

    #region Command setup
    public ICommand AddToolpathsCommand { get; }
    #endregion

    public PrintOrder PrintOrder => this.PrintOrderDataAccessService.PrintOrder;

    public Toolpath SelectedToolpath
    {
        get => this.selectedToolpath;
        set
        {
            // Highlights on every assignment, including a repeated value, before the field is
            // stored.
            this.RhinoInteractionService.HighlightToolpathsInRhino(this.PrintOrderDataAccessService.PrintOrder.UnslicedToolpaths, new List<Toolpath> { value });
            this.SetProperty(value, ref this.selectedToolpath, nameof(this.SelectedToolpath));
        }
    }
    #region Other properties
    private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }

    private IRhinoInteractionService RhinoInteractionService { get; }
    private IApplicationSettingsService ApplicationSettingsService { get; }
    #endregion

    #region Actions

    /// <summary>
    /// Public, unlike the other blocks' actions, so it can be called directly as well as through
    /// the command.
    /// </summary>
    public void AddToolpaths(object value)
    {
        var unslicedToolpathsToAddFromRhino = this.RhinoInteractionService.GetToolpathsFromUserInput(this.ApplicationSettingsService.ApplicationSettings.ToolpathSettings, this.PrintOrder.PrintSettings.Features.Remesh.GetRemeshParameters());
        var addedToolpaths = this.PrintOrderDataAccessService.AddNewToolpathsToPrintOrder(this.PrintOrder.UnslicedToolpaths, unslicedToolpathsToAddFromRhino);

        RhinoApp.WriteLine($"Added {addedToolpaths.Count} toolpaths.");

        if (addedToolpaths.Count > 0)
        {
            // After an add that reports at least one toolpath, the last picked toolpath becomes
            // the selection, which the setter highlights in Rhino.
            this.SelectedToolpath = unslicedToolpathsToAddFromRhino.Last();
        }
    }
    #endregion

}
