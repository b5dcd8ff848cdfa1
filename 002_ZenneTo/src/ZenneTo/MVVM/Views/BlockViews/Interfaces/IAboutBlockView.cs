using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the about block.
    /// </summary>
    public interface IAboutBlockView : IView
    {
    }
}
