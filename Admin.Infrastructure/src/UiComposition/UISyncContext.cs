/*
 * Moves work onto the UI thread through a dispatcher synchronization context. EnsureInitialized
 * must run on the UI thread before any other member is used, because it captures that thread's
 * dispatcher and task scheduler; until then Post, Send and Execute have no context.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  [Export(typeof(IUISyncContext)), PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class UISyncContext : IUISyncContext
  {
    DispatcherSynchronizationContext _context;
    TaskScheduler _uiScheduler;

    TaskScheduler IUISyncContext.UiScheduler => _uiScheduler;

    void IUISyncContext.EnsureInitialized()
    {
      _uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
      _context = new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher);
    }

    void IUISyncContext.Post(Action action)
    {
      _context.Post(state => action(), null);
    }

    void IUISyncContext.Send(Action action)
    {
      _context.Send(state => action(), null);
    }

    Task IUISyncContext.Execute(Action action)
    {
      var tcs = new TaskCompletionSource<bool>();
      // The returned task completes after the action has run on the UI thread, or faults with the
      // action's exception.
      _context.Post(state =>
      {
        try
        {
          action();
          tcs.SetResult(true);
        }
        catch (Exception ex)
        {
          tcs.SetException(ex);
        }
      }, null);
      return tcs.Task;
    }
  }
}
