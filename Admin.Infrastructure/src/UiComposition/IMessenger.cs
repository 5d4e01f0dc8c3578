/*
 * Message bus keyed by message type; ClientsViewController subscribes to SubModuleChangedEvent
 * through it.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public interface IMessenger
  {
    void Subscribe<T>(Action<T> handler);

    void Unsubscribe<T>(Action<T> handler);

    void Publish<T>(T message, bool send = false);
  }
}
