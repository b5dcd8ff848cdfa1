using System.Threading.Tasks;
using System.Windows;
using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.Services.Interfaces
{
    /// <summary>
    /// Shows messages and the loading screen in the modal dialog.
    /// </summary>
    internal interface IModalDialogService
    {
        IModalDialogViewModel ModalDialogViewModel { get; }

        Task<MessageBoxResult> ShowDialog(string message, MessageBoxButton buttonsToShow);

        void ShowLoadingDialog(string message);
    }
}
