using ZenneTo.MVVM.Views.Interfaces;

namespace ZenneTo.MVVM.ViewModels.Interfaces
{
    /// <summary>
    /// A view model with the view that shows it.
    /// </summary>
    internal interface IViewModel
    {
        /// <summary>
        /// Gets or sets the view that shows this view model.
        /// </summary>
        IView View { get; set; }

        /// <summary>
        /// Gets or sets whether this view model is the selected one.
        /// </summary>
        bool IsSelected { get; set; }
    }
}
