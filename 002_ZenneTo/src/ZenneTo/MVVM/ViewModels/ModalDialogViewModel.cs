/*
 * Backs a modal dialog whose message, loading indicator and cancel, OK, yes and no buttons are
 * shown or hidden through bound Visibility properties. Every button binds to the one
 * PressedCommand and passes a parameter whose text names a MessageBoxResult. Pressed parses that
 * text and publishes it through Result, which the dialog's caller can watch. The command runs only
 * while the dialog itself is Visible.
 */
using System;
using System.Windows;
using System.Windows.Input;
using ZenneTo.MVVM.BaseClasses;
using ZenneTo.MVVM.Models;
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.ViewModels
{
    /// <inheritdoc />
    class ModalDialogViewModel : ViewModelBase, IModalDialogViewModel
    {
        private string message;
        private Visibility visibility;
        private MessageBoxResult result;
        private Visibility cancelButtonVisibility;
        private Visibility okButtonVisibility;
        private Visibility yesButtonVisibility;
        private Visibility noButtonVisibility;
        private Visibility loadingVisibility;

        /// <inheritdoc />
        public ModalDialogViewModel(IModalDialogView modalDialogView) : base(modalDialogView)
        {
            // Create the pressed command
            PressedCommand = new RelayCommand(Pressed, CanBePressed);

            // The dialog starts Hidden, and the buttons and loading indicator start Collapsed. The
            // latter are written straight to their fields, so no change notification is raised for
            // them here.
            Visibility = Visibility.Hidden;
            cancelButtonVisibility = Visibility.Collapsed;
            okButtonVisibility = Visibility.Collapsed;
            yesButtonVisibility = Visibility.Collapsed;
            noButtonVisibility = Visibility.Collapsed;
            loadingVisibility = Visibility.Collapsed;
        }

        /// <inheritdoc />
        public ICommand PressedCommand { get; set; }

        /// <inheritdoc />
        public Visibility CancelButtonVisibility
        {
            get => cancelButtonVisibility;
            set => SetProperty(value, ref cancelButtonVisibility, nameof(CancelButtonVisibility));
        }

        /// <inheritdoc />
        public Visibility OKButtonVisibility
        {
            get => okButtonVisibility;
            set => SetProperty(value, ref okButtonVisibility, nameof(OKButtonVisibility));
        }
        public Visibility YesButtonVisibility
        {
            get => yesButtonVisibility;
            set => SetProperty(value, ref yesButtonVisibility, nameof(YesButtonVisibility));
        }
        public Visibility NoButtonVisibility
        {
            get => noButtonVisibility;
            set => SetProperty(value, ref noButtonVisibility, nameof(NoButtonVisibility));
        }

        public string Message
        {
            get => message;
            set => SetProperty(value, ref message, nameof(Message));
        }

        public Visibility LoadingVisibility
        {
            get => loadingVisibility;
            set => SetProperty(value, ref loadingVisibility, nameof(LoadingVisibility));
        }

        /// <inheritdoc />
        public Visibility Visibility
        {
            get => visibility;
            set => SetProperty(value, ref visibility, nameof(Visibility));
        }

        /// <inheritdoc />
        public MessageBoxResult Result
        {
            get => result;
            // Raises the notification on every assignment without comparing the old and new
            // values, so each press is reported.
            set
            {
                result = value;
                RaisePropertyChanged(nameof(Result));
            }
        }

        private void Pressed(object value)
        {
            // Needs a non-null command parameter. The parse is case-sensitive, so "Yes" gives
            // MessageBoxResult.Yes. Text that does not parse, such as "Close", leaves outResult at
            // its default, None.
            Enum.TryParse(value.ToString(), out MessageBoxResult outResult);
            Result = outResult;
        }

        private bool CanBePressed(object value)
        {
            // Hidden and Collapsed both disable the command, so a dialog that is not on screen
            // cannot change Result.
            return visibility == Visibility.Visible;
        }
    }
}
