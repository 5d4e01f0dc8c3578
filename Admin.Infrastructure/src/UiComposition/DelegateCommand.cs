using System;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
    /// <summary>
    /// Adapts delegates to ICommand. Execute calls the action, if any, with the parameter.
    /// CanExecute calls the predicate and returns true when no predicate was given.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> _executeMethod;
        private readonly Func<object, bool> _canExecuteMethod;

        public DelegateCommand(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            this._executeMethod = executeMethod;
            this._canExecuteMethod = canExecuteMethod;
        }

        public DelegateCommand(Action<object> executeMethod)
        {
            this._executeMethod = executeMethod;
        }

        public bool CanExecute(object parameter)
        {
            if (_canExecuteMethod == null)
            {
                return true;
            }

            return _canExecuteMethod(parameter);
        }

        public void Execute(object parameter)
        {
            _executeMethod?.Invoke(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers attach to WPF's requery only when a predicate exists. Without one the
            // command is always executable, so there is nothing to re-evaluate.
            add { if (this._canExecuteMethod != null) CommandManager.RequerySuggested += value; }
            remove { if (this._canExecuteMethod != null) CommandManager.RequerySuggested -= value; }
        }

        public void RaiseCanExecuteChanged()
        {
            // Triggers a requery of every command subscribed through CommandManager, not only this
            // one.
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
