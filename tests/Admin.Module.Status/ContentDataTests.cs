/*
 * Checks the counting, titles, flags and command rules of one status card. A card takes the
 * affected clients and a total. It counts the clients that are fine as the total minus the
 * affected. It chooses the error, success or undefined look from those numbers. Its button needs a
 * selection in which every client allows the command.
 */
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Module.Status.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Status
{
    public class ContentDataTests
    {
        public ContentDataTests()
        {
            StatusTexts.Use();
        }

        /// <summary>
        /// Builds one item for each flag, so Items() gives an empty array and Items(true, false)
        /// gives two items.
        /// </summary>
        private static ContentDataItem[] Items(params bool[] allowCommand)
        {
            return allowCommand.Select(a => new ContentDataItem { AllowCommand = a }).ToArray();
        }

        private static ContentData Card(ContentDataItem[] affected, int total)
        {
            // Only the affected items, the total and the two subtitles vary between tests. The
            // command action does nothing, and the card type is fixed to Guard.
            return new ContentData(affected, false, total, false, o => { }, "ok", "not ok", ContentDataType.Guard);
        }

        [Fact]
        public void AffectedClientsShowTheErrorAndTheRestAreCounted()
        {
            var card = Card(Items(true, true, true), 10);

            // 10 clients, 3 of them affected, leaves 7 counted as fine.
            Assert.Equal(7, card.Count);
            Assert.Equal("not ok", card.SubTitle);
            Assert.True(card.ShowError);
            Assert.False(card.ShowSuccess);
            Assert.False(card.ShowUndef);
        }

        [Fact]
        public void NoAffectedClientShowsSuccess()
        {
            // With no affected clients, all 4 count and the success subtitle is used.
            var card = Card(Items(), 4);

            Assert.Equal(4, card.Count);
            Assert.Equal("ok", card.SubTitle);
            Assert.True(card.ShowSuccess);
        }

        [Fact]
        public void NoClientsAtAllOverrideBothTitles()
        {
            // A total of zero takes priority: the card shows the no-clients text and the undefined
            // state, not success.
            var card = Card(Items(), 0);

            Assert.Equal("StatusView.NoClients", card.SubTitle);
            Assert.True(card.ShowUndef);
            Assert.False(card.ShowSuccess);
        }

        [Fact]
        public void TheButtonNeedsASelectionThatAllowsTheCommandThroughout()
        {
            var items = Items(true, false, true);
            var card = Card(items, 3);

            // With nothing selected the command cannot run.
            Assert.False(card.ButtonCommand.CanExecute(null));

            card.SelectedClients.ReplaceRange(new[] { items[0], items[2] });
            // Both selected items allow the command, so it can run. Adding the middle item, which
            // does not allow it, disables the command again.
            Assert.True(card.ButtonCommand.CanExecute(null));

            card.SelectedClients.ReplaceRange(items);
            Assert.False(card.ButtonCommand.CanExecute(null));
        }

        [Fact]
        public void RemovingTheLastAffectedClientsTurnsTheCardToSuccess()
        {
            var items = Items(true, true);
            var card = Card(items, 5);

            // Removing one of the two affected clients from a total of 5 gives 5 - 1 = 4 fine, and
            // the error subtitle stays.
            card.Remove(new[] { items[0] });
            Assert.Equal(4, card.Count);
            Assert.Equal("not ok", card.SubTitle);

            card.Remove(new[] { items[1] });
            // Once no affected client is left, all 5 count and the card switches to success.
            Assert.Equal(5, card.Count);
            Assert.Equal("ok", card.SubTitle);
            Assert.True(card.ShowSuccess);
        }
    }
}
