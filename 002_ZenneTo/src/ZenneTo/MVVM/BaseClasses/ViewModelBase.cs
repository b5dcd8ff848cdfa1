/*
 * Base for this program's view models, built on Rhino.UI.ViewModel. The constructor sets this
 * instance as the view's data context. IsSelected raises change notification only when its value
 * actually changes.
 */
using ZenneTo.MVVM.ViewModels.Interfaces;
using ZenneTo.MVVM.Views.Interfaces;
using Rhino.UI;

namespace ZenneTo.MVVM.BaseClasses
{
    internal abstract class ViewModelBase : ViewModel, IViewModel
    {
        private bool isSelected;


        protected ViewModelBase(IView view)
        {
            View = view;
            // This runs before the derived constructor bodies, so the view is bound while derived
            // fields are still unset.
            View.SetDataContext(this);
        }


        public IView View { get; set; }
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }
    }
}
