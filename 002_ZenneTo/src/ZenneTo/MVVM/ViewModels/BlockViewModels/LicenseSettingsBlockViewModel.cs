/*
 * Backs the license settings block by mirroring the license validation service into two bindable
 * values, the key and a status message. It offers a command that removes the license after a
 * yes/no confirmation and a command that opens a bug report web form through the shell. Any
 * property change on the validation service refreshes both values. The block therefore only
 * updates when that service raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces;
using ZenneTo.MVVM.Views.BlockViews.Interfaces;
using ZenneTo.Services.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels;

internal class LicenseSettingsBlockViewModel : ViewModelBase, ILicenseSettingsBlockViewModel
{
    /// <summary>
    /// Nullable; stays null until the validation service first raises a change.
    /// </summary>
    private string ? licenseKey;

    public LicenseSettingsBlockViewModel(
        ILicenseSettingsBlockView licenseSettingsBlockView,
        ILicenseValidationService licenseValidationService,
        IModalDialogService modalDialogService) : base(licenseSettingsBlockView)
    {
        this.LicenseValidationService = licenseValidationService;
        this.LicenseValidationService.PropertyChanged += this.LicenseValidationService_PropertyChanged;
        this.ModalDialogService = modalDialogService;

        // Both CanExecute delegates return true, so neither command is ever disabled.
        this.ReportBugCommand = new RelayCommand(this.OpenReportBugForm, this.CanReportBugFormBeOpened);
        this.RemoveLicenseCommand = new RelayCommand(this.RemoveLicenseAsync, this.CanLicenseBeRemoved);

    }

    public ICommand ReportBugCommand { get; }
    public ICommand RemoveLicenseCommand { get; }

    /// <summary>
    /// Computed on each read with no backing field, so bindings only pick up a new message when the
    /// change handler raises it by hand.
    /// </summary>
    public string ValidationStatus => this.LicenseValidationService.LicenseValidationStatus.Message;
    public string LicenseKey
    {
        get => this.licenseKey;
        set => this.SetProperty(value, ref this.licenseKey, nameof(this.LicenseKey));
    }


    private ILicenseValidationService LicenseValidationService { get; }
    private IModalDialogService ModalDialogService { get; }

    private void LicenseValidationService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        try
        {
            // Walks status, then License, then Key. A null anywhere in that chain lands in the
            // catch, and the key then shows the text Not Validated.
            this.LicenseKey = this.LicenseValidationService.LicenseValidationStatus.License.Key;
        }
        catch (System.NullReferenceException)
        {
            this.LicenseKey = "Not Validated";
        }
        finally
        {
            // Placed in finally so the status message is announced on both the success and the
            // fallback path.
            this.RaisePropertyChanged(nameof(this.ValidationStatus));
        }
        
    }

    /// <summary>
    /// async void because RelayCommand takes a plain action. RemoveLicense only runs when the
    /// dialog returns Yes; any other result leaves the license in place.
    /// </summary>
    private async void RemoveLicenseAsync(object value)
    {
        var confirmationResult = await this.ModalDialogService.ShowDialog("Are you sure you want to remove the license?", MessageBoxButton.YesNo);

        if (confirmationResult == MessageBoxResult.Yes)
        {
            this.LicenseValidationService.RemoveLicense();
        }
    }

    private bool CanLicenseBeRemoved(object value)
    {
        return true;
    }

    private void OpenReportBugForm(object value)
    {
        // UseShellExecute lets Process.Start hand a web address to the system's registered handler
        // instead of treating it as an executable path.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://forms.example/report-bug") { UseShellExecute = true });
    }

    private bool CanReportBugFormBeOpened(object value)
    {
        return true;
    }
}
