/*
 * Drives a single modal dialog view model and lets callers await the user's answer. ShowDialog and
 * UpdateDialogAsync each create a fresh TaskCompletionSource, set the message and buttons, then
 * wait until the view model's Result property changes, which completes the task through the
 * PropertyChanged handler; afterwards they hide the dialog. ShowLoadingDialog shows a message with
 * a loading indicator and no buttons and does not wait. UpdateDialogAsync replaces content in
 * place without setting the dialog visible, so it expects the dialog to be shown already.
 */
using BrimeNex.Models.Helpers;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.Services.Interfaces;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using BrimeNex.Models.PrintOrderModels;
using BrimeNex.Enumerations;

namespace ZenneTo.Services
{
    class ModalDialogService : NotifyPropertyChangedBase, IModalDialogService
    {
        private IModalDialogViewModel modalDialogViewModel;
        public IModalDialogViewModel ModalDialogViewModel
        {
            get
            {
                return modalDialogViewModel;
            }
            set
            {
                SetField(ref modalDialogViewModel, value);
            }
        }

        /// <summary>
        /// Only one pending answer is tracked at a time; starting another dialog replaces the
        /// source.
        /// </summary>
        private TaskCompletionSource<MessageBoxResult> dialogWasAnswered;

        public ModalDialogService(IModalDialogViewModel modalDialogViewModel)
        {
            ModalDialogViewModel = modalDialogViewModel;
            ModalDialogViewModel.PropertyChanged += ModalDialogViewModel_PropertyChanged;
        }

        public async Task<MessageBoxResult> ShowDialog(string message, MessageBoxButton buttonsToShow)
        {
            // Must exist before the buttons appear, since a click changes Result and the handler
            // completes whichever source is current.
            dialogWasAnswered = new TaskCompletionSource<MessageBoxResult>();
            ModalDialogViewModel.Message = message;
            ModalDialogViewModel.LoadingVisibility = Visibility.Collapsed;
            ModalDialogViewModel.Visibility = Visibility.Visible;
            SetButtonsVisibility(buttonsToShow);
            // Execution resumes only after ModalDialogViewModel_PropertyChanged calls SetResult.
            MessageBoxResult result = await dialogWasAnswered.Task; //wait for user to respond
            ModalDialogViewModel.Visibility = Visibility.Hidden;
            return result;
        }

        /// <summary>
        /// No TaskCompletionSource is created here, so nothing waits on this dialog; it stays up
        /// until a later UpdateDialogAsync or ShowDialog call hides it.
        /// </summary>
        public void ShowLoadingDialog(string message)
        {
            ModalDialogViewModel.Message = message;
            ModalDialogViewModel.LoadingVisibility = Visibility.Visible;
            ModalDialogViewModel.Visibility = Visibility.Visible;
            ModalDialogViewModel.CancelButtonVisibility = Visibility.Collapsed;
            ModalDialogViewModel.OKButtonVisibility = Visibility.Collapsed;
            ModalDialogViewModel.YesButtonVisibility = Visibility.Collapsed;
            ModalDialogViewModel.NoButtonVisibility = Visibility.Collapsed;
        }

        public async Task<MessageBoxResult> UpdateDialogAsync(string message, MessageBoxButton buttonsToShow)
        {
            // Visibility is not set to Visible here, so the dialog must already be shown, e.g. by
            // ShowLoadingDialog.
            dialogWasAnswered = new TaskCompletionSource<MessageBoxResult>();
            ModalDialogViewModel.Message = message;
            ModalDialogViewModel.LoadingVisibility = Visibility.Collapsed;
            SetButtonsVisibility(buttonsToShow);
            MessageBoxResult result = await dialogWasAnswered.Task; //wait for user to respond
            ModalDialogViewModel.Visibility = Visibility.Hidden;
            return result;
        }

        private void SetButtonsVisibility(MessageBoxButton buttonsToShow)
        {
            // All buttons are hidden first so only the requested combination remains from any
            // previous dialog.
            ModalDialogViewModel.CancelButtonVisibility = Visibility.Collapsed;
            ModalDialogViewModel.OKButtonVisibility = Visibility.Collapsed;
            ModalDialogViewModel.YesButtonVisibility = Visibility.Collapsed;
            ModalDialogViewModel.NoButtonVisibility = Visibility.Collapsed;
            switch (buttonsToShow)
            {
                case MessageBoxButton.OK:
                    ModalDialogViewModel.OKButtonVisibility = Visibility.Visible;
                    break;
                case MessageBoxButton.OKCancel:
                    ModalDialogViewModel.CancelButtonVisibility = Visibility.Visible;
                    ModalDialogViewModel.OKButtonVisibility = Visibility.Visible;
                    break;
                case MessageBoxButton.YesNoCancel:
                    // Throws before ShowDialog or UpdateDialogAsync reaches its await, so the
                    // caller gets this exception instead of a result.
                    throw new System.Exception("YesNoCancel dialog not implemented, please use a different button combination.", new System.NotImplementedException());
                case MessageBoxButton.YesNo:
                    ModalDialogViewModel.YesButtonVisibility = Visibility.Visible;
                    ModalDialogViewModel.NoButtonVisibility = Visibility.Visible;
                    break;
                // Any other value leaves every button hidden.
                default:

                    break;
            }
        }

        private void ModalDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every change of Result completes the current source; TaskCompletionSource.SetResult
            // throws if the source already has a result, so Result should change once per dialog.
            if (e.PropertyName == nameof(ModalDialogViewModel.Result))
                dialogWasAnswered.SetResult(ModalDialogViewModel.Result);
        }
    }
}
