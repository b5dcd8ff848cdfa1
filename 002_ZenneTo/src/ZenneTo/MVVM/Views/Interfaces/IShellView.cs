namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the shell that hosts the other views.
    /// </summary>
    public interface IShellView : IView
    {
    }
}
