using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the gantry robot feature block.
    /// </summary>
    internal interface IGantryRobotBlockViewModel : IViewModel
    {
    }
}
