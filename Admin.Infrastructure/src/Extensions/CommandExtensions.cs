/*
 * Lets any ICommand ask for its CanExecute to be queried again. Only DelegateCommand instances
 * raise CanExecuteChanged; for any other command, or for null, the call does nothing.
 */
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions
{
    public static class CommandExtensions
    {
        public static void RaiseCanExecuteChanged (this ICommand command)
        {
            var updatableCommand = command as DelegateCommand;
            if (updatableCommand != null)
                updatableCommand.RaiseCanExecuteChanged();
        }
    }
}
