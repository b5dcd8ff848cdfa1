using System.ComponentModel;
using System.Windows;

namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the modal dialog shown over the other views.
    /// </summary>
    internal interface IModalDialogViewModel : IViewModel, INotifyPropertyChanged
    {
        string Message { get; set; }
        Visibility Visibility { get; set; }
        Visibility LoadingVisibility { get; set; }
        Visibility CancelButtonVisibility { get; set; }
        Visibility OKButtonVisibility { get; set; }
        Visibility YesButtonVisibility { get; set; }
        Visibility NoButtonVisibility { get; set; }
        MessageBoxResult Result { get; set; }
    }
}
