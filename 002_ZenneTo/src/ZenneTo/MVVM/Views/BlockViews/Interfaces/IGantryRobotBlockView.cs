using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.Views.BlockViews.Interfaces
{
    /// <summary>
    /// The view of the gantry robot feature block.
    /// </summary>
    public interface IGantryRobotBlockView : IView
    {
    }
}
