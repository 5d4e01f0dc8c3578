/*
 * Groups several commands behind one ICommand. Execute runs each registered command in
 * registration order. CanExecute is true only when every registered command agrees, so an empty
 * composite counts as executable.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public class CompositeCommand : ICommand
  {
    private readonly List<ICommand> _commands = new List<ICommand>();


    /// <summary>
    /// Change notification comes from WPF's global requery rather than from the child commands, so
    /// subscribers are re-asked whenever CommandManager suggests it.
    /// </summary>
    public event EventHandler CanExecuteChanged
    {
      add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
    }

    public void RegisterCommand(ICommand command)
    {
      // Registering the same instance twice throws instead of adding a duplicate.
      if (_commands.Contains(command))
      {
        throw new InvalidOperationException();
      }

      this._commands.Add(command);
    }

    public void UnregisterCommand(ICommand command)
    {
      this._commands.Remove(command);
    }

    public bool CanExecute(object parameter)
    {
      foreach (ICommand command in this._commands)
      {
        if (!command.CanExecute(parameter))
        {
          return false;
        }
      }

      return true;
    }

    public void Execute(object parameter)
    {
      foreach (ICommand command in this._commands)
      {
        command.Execute(parameter);
      }
    }

    public void RaiseCanExecuteChanged()
    {
      CommandManager.InvalidateRequerySuggested();
    }
  }
}
