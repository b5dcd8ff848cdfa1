namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the modal dialog.
    /// </summary>
    public interface IModalDialogView : IView
    {
    }
}
