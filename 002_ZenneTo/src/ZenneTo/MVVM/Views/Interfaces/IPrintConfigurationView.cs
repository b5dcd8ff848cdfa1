namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the print configuration.
    /// </summary>
    public interface IPrintConfigurationView : IView
    {
    }
}
