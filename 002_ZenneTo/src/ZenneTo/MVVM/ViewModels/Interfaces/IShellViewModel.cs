namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the shell that hosts the other views.
    /// </summary>
    internal interface IShellViewModel
    {
    }
}
