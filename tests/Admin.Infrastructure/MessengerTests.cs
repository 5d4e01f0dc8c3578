/*
 * Tests Messenger's delivery by message type: handlers subscribe for one type, Publish reaches
 * only the handlers of that type, and Unsubscribe with the same method removes a handler. A
 * context that runs actions inline makes delivery synchronous, so _received can be checked right
 * after Publish.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class MessengerTests
    {
        private readonly List<string> _received = new List<string>();

        private void OnText(string text) => _received.Add(text);

        private void OnNumber(int number) => _received.Add("number " + number);

        [Fact]
        public void Publish_ReachesTheSubscribersOfItsTypeOnly()
        {
            var messenger = new Messenger(new FakeUISyncContext());
            messenger.Subscribe<string>(OnText);
            messenger.Subscribe<int>(OnNumber);

            messenger.Publish("hello");
            // Publishing with the extra true argument still reaches the int handler, and it
            // arrives after the string.
            messenger.Publish(7, true);

            Assert.Equal(new[] { "hello", "number 7" }, _received);
        }

        [Fact]
        public void Unsubscribe_StopsDelivery()
        {
            var messenger = new Messenger(new FakeUISyncContext());
            messenger.Subscribe<string>(OnText);
            messenger.Unsubscribe<string>(OnText);

            messenger.Publish("hello");

            // Nothing arrives once the only subscriber has left.
            Assert.Empty(_received);
        }
    }
}
