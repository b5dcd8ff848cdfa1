using ZenneTo.MVVM.ViewModels.Interfaces;

namespace ZenneTo.MVVM.ViewModels.BlockViewModels.Interfaces
{
    /// <summary>
    /// The view model of the visualisation layers block.
    /// </summary>
    internal interface IVisualisationLayersBlockViewModel : IViewModel
    {
    }
}
