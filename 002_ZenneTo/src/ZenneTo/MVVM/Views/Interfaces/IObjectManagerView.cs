namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the object manager.
    /// </summary>
    public interface IObjectManagerView : IView
    {
    }
}
