namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the object manager view.
    /// </summary>
    internal interface IObjectManagerViewModel : IViewModel
    {
    }
}
