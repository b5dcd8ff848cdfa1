namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the results after slicing.
    /// </summary>
    public interface IPostPrisatiaView : IView
    {
    }
}
