/*
 * Exposes a UI task scheduler and three ways to run an action: Post, Send, and Execute, which
 * returns a Task.
 */
using System;
using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public interface IUISyncContext
  {
    TaskScheduler UiScheduler { get; }

    void EnsureInitialized();

    void Post(Action action);

    void Send(Action action);

    Task Execute(Action action);
  }
}
