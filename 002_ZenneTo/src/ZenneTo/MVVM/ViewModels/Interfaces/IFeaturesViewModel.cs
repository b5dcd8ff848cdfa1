namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the features view.
    /// </summary>
    internal interface IFeaturesViewModel : IViewModel
    {
    }
}
