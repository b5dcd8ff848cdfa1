namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// The view model of the print configuration view.
    /// </summary>
    internal interface IPrintConfigurationViewModel : IViewModel
    {
    }
}
