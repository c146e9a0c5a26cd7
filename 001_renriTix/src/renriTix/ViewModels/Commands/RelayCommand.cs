/*
 * Wraps an action and an optional condition as a WPF command. With no condition it is always
 * enabled, and the condition ignores the parameter that Execute passes on. CanExecuteChanged
 * follows CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;

namespace renriTix.ViewModels.Commands
{
    /// <summary>
    /// A command of the main window that runs the given view model action.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action<object> execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }
}
