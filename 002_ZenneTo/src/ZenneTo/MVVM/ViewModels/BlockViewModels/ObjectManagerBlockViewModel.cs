/*
 * Drives the object manager block, where the user picks toolpaths in Rhino, removes them and sets
 * a starting point for the print. The commands act on the UnslicedToolpaths collection of the
 * current print order held by the data access service. The Rhino interaction service does the
 * picking, highlighting and start point placement. Selecting a toolpath, either from the view or
 * after an add, highlights it in Rhino. Results are reported on the Rhino command line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using BrimeNex.Models.PrintOrderModels;
using ZenneTo.Helpers;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;
using Rhino;
using static System.Math;
using Point3d = Rhino.Geometry.Point3d;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class ObjectManagerBlockViewModel : ViewModelBase, IObjectManagerBlockViewModel
{
    /// <summary>
    /// Holds the bare coordinate text. An empty string means no point has been chosen yet, and that
    /// is what the getter tests for.
    /// </summary>
    private string startingPointCoordinates = string.Empty;
    private Toolpath selectedToolpath;
    /// <summary>
    /// Set while SetStartPoint runs, so that CanStartPointBeSet disables the command during the
    /// Rhino pick.
    /// </summary>
    private bool isSetStartPointCommandExecuting;

    // Constructor
    public ObjectManagerBlockViewModel(
        IObjectManagerBlockView objectManagerBlockView,
        IPrintOrderDataAccessService printOrderDataAccessService,
        IRhinoInteractionService rhinoInteractionService,
        IApplicationSettingsService applicationSettingsService,
        IModalDialogService modalDialogService) : base(objectManagerBlockView)
    {
        this.PrintOrderDataAccessService = printOrderDataAccessService;
        this.RhinoInteractionService = rhinoInteractionService;
        this.ApplicationSettingsService = applicationSettingsService;
        this.ModalDialogService = modalDialogService;

        // Commands
        this.AddToolpathsCommand = new RelayCommand(this.AddToolpaths, this.PrintOrderDataAccessService.CanToolpathsBeAdded);
        this.RemoveSelectedToolpathCommand = new RelayCommand(this.RemoveSelectedToolpath, this.CanSelectedToolpathBeRemoved);
        this.RemoveAllToolpathsCommand = new RelayCommand(this.RemoveAllToolpaths, this.CanAllToolpathsBeRemoved);
        this.SetStartPointCommand = new RelayCommand(this.SetStartPoint, this.CanStartPointBeSet);
    }

    #region Command setup
    public ICommand AddToolpathsCommand { get; }
    public ICommand RemoveSelectedToolpathCommand { get; }
    public ICommand RemoveAllToolpathsCommand { get; }
    public ICommand SetStartPointCommand { get; }
    #endregion

    public PrintOrder PrintOrder => this.PrintOrderDataAccessService.PrintOrder;
    public ApplicationSettings ApplicationSettings => this.ApplicationSettingsService.ApplicationSettings;

    public string StartingPointCoordinates
    {
        get
        {
            // The getter wraps the stored text, so bindings never see the raw value. Empty yields
            // the prompt; otherwise a prefix is added, so [1.5, 2, 0] becomes Selected starting
            // point: [1.5, 2, 0].
            if (this.startingPointCoordinates == string.Empty)
            {
                return "Select a starting point";
            }

            return $"Selected starting point: {this.startingPointCoordinates}";
        }
        set
        {
            // The value stored is the raw coordinate text from Rhino3DPointToReadableString; the
            // wrapping is added only on read.
            this.SetProperty(value, ref this.startingPointCoordinates, nameof(this.StartingPointCoordinates));
        }
    }

    public Toolpath SelectedToolpath
    {
        get => this.selectedToolpath;
        set
        {
            // Highlighting runs on every assignment, including a repeat of the same value, and
            // happens before the field is stored.
            this.RhinoInteractionService.HighlightToolpathsInRhino(this.PrintOrderDataAccessService.PrintOrder.UnslicedToolpaths, new List<Toolpath> { value });
            this.SetProperty(value, ref this.selectedToolpath, nameof(this.SelectedToolpath));
        }
    }

    #region Other properties

    private IPrintOrderDataAccessService PrintOrderDataAccessService { get; }

    private IRhinoInteractionService RhinoInteractionService { get; }
    private IApplicationSettingsService ApplicationSettingsService { get; }

    private IModalDialogService ModalDialogService { get; }

    #endregion

    #region Actions
    private void AddToolpaths(object value)
    {
        // The user picks geometry in Rhino. The application's toolpath settings and the current
        // remesh parameters from the print order are passed along with the pick.
        var unslicedToolpathsToAddFromRhino = this.RhinoInteractionService.GetToolpathsFromUserInput(this.ApplicationSettingsService.ApplicationSettings.ToolpathSettings, this.PrintOrder.PrintSettings.Features.Remesh.GetRemeshParameters());
        // The returned collection of added toolpaths is separate from the picked list. Its Count
        // is what gets logged and what decides whether a selection is made.
        var addedToolpaths = this.PrintOrderDataAccessService.AddNewToolpathsToPrintOrder(this.PrintOrderDataAccessService.PrintOrder.UnslicedToolpaths, unslicedToolpathsToAddFromRhino);

        RhinoApp.WriteLine($"Added {addedToolpaths.Count} toolpaths.");


        if (addedToolpaths.Count > 0)
        {
            // Takes the last element of the picked list, and the SelectedToolpath setter then
            // highlights it in Rhino.
            this.SelectedToolpath = unslicedToolpathsToAddFromRhino.Last();
        }

    }

    private void RemoveSelectedToolpath(object value)
    {
        // The id is read before removal so the log line can still name the toolpath.
        // CanSelectedToolpathBeRemoved keeps SelectedToolpath non-null whenever the command can
        // run.
        var removedToolpathId = this.SelectedToolpath.RhinoObjectReference.ObjectId.ToString();
        this.PrintOrderDataAccessService.PrintOrder.UnslicedToolpaths.Remove(this.SelectedToolpath);

        RhinoApp.WriteLine("Removed toolpath: " + removedToolpathId + ".");
    }

    private async void RemoveAllToolpaths(object value)
    {
        // async void because the command takes a plain action. The list is cleared only after a
        // Yes.
        var confirmationResult = await this.ModalDialogService.ShowDialog("Are you sure you want to remove all the objects?", MessageBoxButton.YesNo);
        if (confirmationResult == MessageBoxResult.Yes)
        {
            this.PrintOrderDataAccessService.PrintOrder.UnslicedToolpaths.Clear();
            RhinoApp.WriteLine("Removed all the toolpaths.");
        }
    }

    private void SetStartPoint(object value)
    {
        // Raised before the Rhino pick so the command is disabled while the user is choosing a
        // point.
        this.isSetStartPointCommandExecuting = true;
        try
        {
            // The existing start point guid is passed in, and the returned guid replaces it in the
            // print settings.
            this.PrintOrder.PrintSettings.StartingPointGuid = this.RhinoInteractionService.AddStartpoint(this.PrintOrderDataAccessService.PrintOrder, this.PrintOrderDataAccessService.PrintOrder.PrintSettings.StartingPointGuid);
            // StartingPoint is read back from the print settings after the guid update, so the
            // text shows the point the settings now hold.
            this.StartingPointCoordinates = this.Rhino3DPointToReadableString(this.PrintOrder.PrintSettings.StartingPoint);

            RhinoApp.WriteLine($"Startpoint set at: " +
                               $"[ X :{Round(this.PrintOrder.PrintSettings.StartingPoint.X, 2)} " +
                               $"Y :{Round(this.PrintOrder.PrintSettings.StartingPoint.Y, 2)} " +
                               $"Z :{Round(this.PrintOrder.PrintSettings.StartingPoint.Z, 2)} ].");
        }
        catch (System.InvalidOperationException)
        {
            // If the exception is thrown before the text assignment, a message box appears and the
            // earlier coordinate text stays as it was.
            MessageBox.Show("Selected startingPoint was not valid.");
        }

        this.isSetStartPointCommandExecuting = false;
    }
    #endregion

    #region Actions "CanExecute()" methods

    private bool CanSelectedToolpathBeRemoved(object value)
    {
        return this.SelectedToolpath != null;
    }

    private bool CanAllToolpathsBeRemoved(object value)
    {
        // Enabled only when there is at least one toolpath, so the confirmation dialog does not
        // open on an empty list.
        if (this.PrintOrder.UnslicedToolpaths.Count > 0)
        {
            return true;
        }

        return false;
    }

    private bool CanStartPointBeSet(object value)
    {
        if (this.isSetStartPointCommandExecuting)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rounds each axis to two decimals and formats it with the app culture. With a dot-decimal
    /// culture, (1.234, 5, 2.006) gives [1.23, 5, 2.01].
    /// </summary>
    private string Rhino3DPointToReadableString(Point3d point)
    {
        var xString = System.Math.Round(point.X, 2).ToString(AppCulture.Culture);
        var yString = System.Math.Round(point.Y, 2).ToString(AppCulture.Culture);
        var zString = System.Math.Round(point.Z, 2).ToString(AppCulture.Culture);

        return $"[{xString}, {yString}, {zString}]";
    }
    #endregion
}
