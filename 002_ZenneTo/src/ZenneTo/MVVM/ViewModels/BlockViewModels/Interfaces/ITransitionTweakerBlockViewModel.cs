using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the transition tweaker feature block.
    /// </summary>
    internal interface ITransitionTweakerBlockViewModel : IViewModel
    {
    }
}
