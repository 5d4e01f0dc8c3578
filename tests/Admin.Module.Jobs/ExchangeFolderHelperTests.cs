/*
 * Exercises ExchangeFolderHelper.GetFromString, which reads a folder row into a mailbox collection
 * plus a FolderType and a public-folder flag passed by ref. Read wraps the fields and starts from
 * Excludes and false, so the tests can see what the helper overwrites. It returns the result as a
 * tuple with the mailbox folder names.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Jobs
{
    /// <summary>
    /// The folder row of an Exchange scan job, split on "||": mailbox option, included mailboxes,
    /// excluded mailboxes and public folder option; the mailboxes of a field are split on "|".
    /// </summary>
    public class ExchangeFolderHelperTests
    {
        private static (FolderType type, bool publicFolders, string[] mailboxes) Read(params string[] fields)
        {
            var mailboxes = new ObservableCollection<ExchangeFolderItemViewModel>();
            var type = FolderType.Excludes;
            var publicFolders = false;

            // The helper reports type and publicFolders through these ref arguments rather than
            // through a return value, and it fills mailboxes in place.
            ExchangeFolderHelper.GetFromString(new ObservableCollectionEx<string>(fields), mailboxes, ref type, ref publicFolders);

            return (type, publicFolders, mailboxes.Select(m => m.Folder).ToArray());
        }

        [Fact]
        public void TheMailboxOptionPicksItsFieldAndDropsEmptyEntries()
        {
            // Option "1" selects the included field. "Inbox||Sent|" gives Inbox and Sent without
            // the empty pieces, and the excluded field "Junk" is ignored. The public-folder field
            // "2" leaves public folders off.
            var included = Read("1", "Inbox||Sent|", "Junk", "2", "", "", "");
            Assert.Equal(FolderType.Includes, included.type);
            Assert.Equal(new[] { "Inbox", "Sent" }, included.mailboxes);
            Assert.False(included.publicFolders);

            // Option "2" selects the excluded field instead, and "3" in the public-folder field
            // turns public folders on.
            var excluded = Read("2", "Inbox", "Junk|Spam", "3");
            Assert.Equal(FolderType.Excludes, excluded.type);
            Assert.Equal(new[] { "Junk", "Spam" }, excluded.mailboxes);
            Assert.True(excluded.publicFolders);
        }

        [Fact]
        public void AShortOrUnreadableRowMeansAllMailboxesWithPublicFolders()
        {
            // Two fields are too few to read, so the helper falls back to All with public folders
            // on and adds no mailbox.
            var shortRow = Read("1", "Inbox");
            Assert.Equal(FolderType.All, shortRow.type);
            Assert.True(shortRow.publicFolders);
            Assert.Empty(shortRow.mailboxes);

            // Four fields whose option values are not recognised give the same fallback, and no
            // mailbox is added.
            var unreadable = Read("x", "Inbox", "", "y");
            Assert.Equal(FolderType.All, unreadable.type);
            Assert.True(unreadable.publicFolders);
            Assert.Empty(unreadable.mailboxes);
        }
    }
}
