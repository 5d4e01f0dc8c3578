/*
 * Checks that two handlers of one subscriber on the static LocaleChanged event of
 * ResourceManagerService stay apart: removing one must leave the other registered and called when
 * the locale changes.
 */
using System.Collections.Generic;
using System.Globalization;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Infrastructure
{
    public class WeakEventHandlerTests
    {
        private readonly List<string> _received = new List<string>();

        private void OnFirst(object sender, LocaleChangedEventArgs e) => _received.Add("first");

        private void OnSecond(object sender, LocaleChangedEventArgs e) => _received.Add("second");

        [Fact]
        public void RemovingOneOfTwoHandlersOfOneSubscriber_KeepsTheOther()
        {
            ResourceManagerService.LocaleChanged += OnFirst;
            ResourceManagerService.LocaleChanged += OnSecond;
            ResourceManagerService.LocaleChanged -= OnSecond;

            ResourceManagerService.ChangeLocale(CultureInfo.CurrentUICulture.Name);
            // The event is static, so unsubscribing after the raise keeps this test instance from
            // staying registered into later tests.
            ResourceManagerService.LocaleChanged -= OnFirst;

            Assert.Equal(new[] { "first" }, _received);
        }
    }
}
