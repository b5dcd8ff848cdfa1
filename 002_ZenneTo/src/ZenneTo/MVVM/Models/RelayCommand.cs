/*
 * Adapts a pair of delegates to WPF's ICommand.
 */
using System;
using System.Windows.Input;

namespace ZenneTo.MVVM.Models
{
    public class RelayCommand : ICommand
    {
        private Action<object> execute;
        private Func<object, bool> canExecute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }
        public event EventHandler CanExecuteChanged
        {
            // Handlers go to CommandManager.RequerySuggested, so WPF re-runs CanExecute after its
            // own input events rather than waiting for the command to raise anything.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// A null canExecute leaves the command disabled, not always enabled.
        /// </summary>
        public bool CanExecute(object parameter) => (canExecute != null) && canExecute(parameter);
        public void Execute(object parameter) => execute(parameter);
    }
}
