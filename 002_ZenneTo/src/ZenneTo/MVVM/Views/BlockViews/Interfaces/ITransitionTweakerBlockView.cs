using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the transition tweaker feature block.
    /// </summary>
    public interface ITransitionTweakerBlockView : IView
    {
    }
}
