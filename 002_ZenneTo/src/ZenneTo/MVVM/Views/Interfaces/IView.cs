namespace ZenneTo.MVVM.Views.Interfaces
{
    /// <summary>
    /// A view that shows the view model it is given.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Sets the data context of the view.
        /// </summary>
        /// <param name="datacontext">The data context to set.</param>
        void SetDataContext(object datacontext);
    }
}
