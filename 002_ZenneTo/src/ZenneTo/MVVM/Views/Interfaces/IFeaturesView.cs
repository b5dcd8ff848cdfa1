namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// The view of the features.
    /// </summary>
    public interface IFeaturesView : IView
    {
    }
}
