namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the results view.
    /// </summary>
    internal interface IPostPrisatiaViewModel : IViewModel
    {
    }
}
