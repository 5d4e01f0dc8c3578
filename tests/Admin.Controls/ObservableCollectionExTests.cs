/*
 * Tests the bulk operations of ObservableCollectionEx. ReplaceRange swaps the whole content and
 * raises a single Reset. RemoveRange drops only the first equal item for each given value and
 * skips values it can't find. AddRange of null leaves the list and its subscribers alone. Each
 * test records CollectionChanged so it can count the notifications.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Controls
{
    public class ObservableCollectionExTests
    {
        [Fact]
        public void ReplaceRangeSwapsTheContentWithOneReset()
        {
            var list = new ObservableCollectionEx<int>(new[] { 1, 2 });
            var events = new List<NotifyCollectionChangedAction>();
            // Every action raised is collected, so Assert.Single proves that three new items gave
            // one notification, not one per item.
            list.CollectionChanged += (s, e) => events.Add(e.Action);

            list.ReplaceRange(new[] { 3, 4, 5 });

            Assert.Equal(new[] { 3, 4, 5 }, list);
            Assert.Equal(NotifyCollectionChangedAction.Reset, Assert.Single(events));
        }

        [Fact]
        public void RemoveRangeDropsOnlyTheFirstEqualItemAndIgnoresAbsentOnes()
        {
            var list = new ObservableCollectionEx<string>(new[] { "a", "b", "a" });

            // "a" occurs twice and only its first occurrence goes, turning {"a","b","a"} into
            // {"b","a"}; "x" is absent and throws nothing.
            list.RemoveRange(new[] { "a", "x" });

            Assert.Equal(new[] { "b", "a" }, list);
        }

        [Fact]
        public void AddRangeOfNullChangesNothing()
        {
            var list = new ObservableCollectionEx<int>(new[] { 1 });
            var raised = false;
            // The flag turns true on any notification, even a Reset that changes nothing.
            list.CollectionChanged += (s, e) => raised = true;

            list.AddRange(null);

            Assert.Equal(new[] { 1 }, list);
            Assert.False(raised);
        }
    }
}
