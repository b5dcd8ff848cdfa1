/*
 * Manages the gradients of the printing-on-an-angle feature. Two commands let the user draw a
 * square or a circular gradient in Rhino and add it to the feature's Gradients collection. Two
 * more remove the selected gradient, or all gradients after confirmation, from both Rhino and the
 * collection. The feature settings object is reached through the current print order on every
 * access. A shared flag blocks both add commands while either pick is running, and the remove
 * commands also require the feature to be enabled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using BrimeNex.PrisatiaFeatures.PrintingOnAngleFeature;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Enumerations;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;
internal class PrintingOnAnAngleBlockViewModel : FeatureBlockViewModelBase, IPrintingOnAnAngleBlockViewModel
{
    private Gradient selectedGradient;
    /// <summary>
    /// Shared by both add commands, so a running square pick also disables the circular one.
    /// </summary>
    private bool isAddGradientCommandExecuting;

    // Constructor.
    public PrintingOnAnAngleBlockViewModel(
        IPrintingOnAnAngleBlockView printingOnAnAngleBlockView,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IRhinoInteractionService rhinoInteractionService,
        IApplicationSettingsService applicationSettingsService,
        IModalDialogService modalDialogService,
        IFeatureAvailibilityService featureAvailibilityService) : base(printingOnAnAngleBlockView, featureAvailibilityService, Feature.PrintingOnAnAngle)
    {
        // The commands are created before the services are stored. This works because the
        // delegates only touch the services when they run, which is after the constructor has
        // finished.
        this.AddSquareGradientCommand = new RelayCommand(this.AddSquareGradient, this.CanGradientBeAdded);
        this.AddCircularGradientCommand = new RelayCommand(this.AddCircularGradient, this.CanGradientBeAdded);
        this.RemoveGradientCommand = new RelayCommand(this.RemoveGradient, this.CanGradientBeRemoved);
        this.RemoveAllGradientsCommand = new RelayCommand(this.RemoveAllGradients, this.CanAllGradientsBeRemoved);

        this.PrintOrderDataAccessService = printOrderDataAccessService;
        this.RhinoInteractionService = rhinoInteractionService;
        this.ApplicationSettingsService = applicationSettingsService;
        this.ModalDialogService = modalDialogService;
    }

    #region Command setup
    public ICommand AddSquareGradientCommand { get; }
    public ICommand AddCircularGradientCommand { get; }
    public ICommand RemoveGradientCommand { get; }
    public ICommand RemoveAllGradientsCommand { get; }
    #endregion

    public PrintOrder PrintOrder => this.PrintOrderDataAccessService.PrintOrder;
    public ApplicationSettings ApplicationSettings => this.ApplicationSettingsService.ApplicationSettings;

    public PrintingOnAngle PrintingOnAngle => this.PrintOrder.PrintSettings.Features.PrintingOnAngle;

    public Gradient SelectedGradient
    {
        get => this.selectedGradient;
        set => this.SetProperty(value, ref this.selectedGradient, nameof(this.SelectedGradient));
    }
    #region Other properties

    private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }

    private IApplicationSettingsService ApplicationSettingsService { get; }

    private IRhinoInteractionService RhinoInteractionService { get; }

    private IModalDialogService ModalDialogService { get; }
    #endregion

    #region Actions
    private void AddSquareGradient(object value)
    {
        this.isAddGradientCommandExecuting = true;

        try
        {
            // The gradient is added to the collection and selected only after the pick returns. An
            // ArgumentException from the pick skips both steps and logs a failure line.
            var gradient = this.RhinoInteractionService.GetSquareGradientFromUserInput();
            this.PrintingOnAngle.Gradients.Add(gradient);
            this.SelectedGradient = gradient;
            RhinoApp.WriteLine($"Added gradient: {gradient}");

        }
        catch (System.ArgumentException)
        {

            RhinoApp.WriteLine("Could not add gradient.");
        }
        this.isAddGradientCommandExecuting = false;
    }

    private void AddCircularGradient(object value)
    {
        this.isAddGradientCommandExecuting = true;

        try
        {
            // Follows the same add, select and log sequence as the square variant, differing only
            // in the pick call.
            var gradient = this.RhinoInteractionService.GetCircularGradientFromUserInput();
            this.PrintingOnAngle.Gradients.Add(gradient);
            this.SelectedGradient = gradient;
            RhinoApp.WriteLine($"Added gradient: {gradient}");
        }
        catch (System.ArgumentException)
        {
            RhinoApp.WriteLine("Could not add gradient.");
        }
        this.isAddGradientCommandExecuting = false;
    }

    private void RemoveGradient(object value)
    {
        var removedGradient = this.SelectedGradient;
        // Removed from the Rhino interface before it leaves the collection, so both sides drop the
        // same object. removedGradient keeps the reference for the log line.
        this.RhinoInteractionService.RemoveGradientsFromRhinoInterface(new List<Gradient> { this.SelectedGradient });

        this.PrintingOnAngle.Gradients.Remove(this.SelectedGradient);
        RhinoApp.WriteLine($"Removed gradient: {removedGradient}");
    }

    private async void RemoveAllGradients(object value)
    {
        var confirmationResult = await this.ModalDialogService.ShowDialog("Are you sure you want to remove all the gradients?", MessageBoxButton.YesNo);
        if (confirmationResult == MessageBoxResult.Yes)
        {
            // The count is taken before Clear, because the collection is empty afterwards.
            var count = this.PrintingOnAngle.Gradients.Count;
            // A new list is passed, so the list handed to the service is not affected by the Clear
            // that follows.
            this.RhinoInteractionService.RemoveGradientsFromRhinoInterface(new List<Gradient>(this.PrintingOnAngle.Gradients));

            this.PrintingOnAngle.Gradients.Clear();

            RhinoApp.WriteLine($"Removed {count} gradients.");
        }
    }
    #endregion

    #region Actions "CanExecute()" methods
    /// <summary>
    /// Ignores whether the feature is enabled, unlike the remove checks; it only blocks while a
    /// pick is in progress.
    /// </summary>
    private bool CanGradientBeAdded(object value)
    {
        if (this.isAddGradientCommandExecuting)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Needs both a selected gradient and the feature enabled according to the base class's
    /// IsFeatureEnabled.
    /// </summary>
    private bool CanGradientBeRemoved(object value)
    {
        if (this.SelectedGradient != null && this.IsFeatureEnabled)
        {
            return true;
        }

        return false;
    }

    private bool CanAllGradientsBeRemoved(object value)
    {
        // Applies the same rule to the whole list: at least one gradient and the feature enabled.
        if (this.PrintingOnAngle.Gradients.Count > 0 && this.IsFeatureEnabled)
        {
            return true;
        }

        return false;
    }
    #endregion
}
