using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Converters
{
    /// <summary>
    /// Gives the text of the Extend column of the jobs list: what a scan job scans.
    /// </summary>
    public static class TargetToLocalizedTextConverter
    {
        /// <summary>
        /// A folder target lists its folders, e.g. "C:\, D:\Data"; every other target shows its
        /// name, read under "DefaultView.Target" + target.
        /// </summary>
        public static string ConvertStatic(List<string> folders, TabJob.Target target)
        {
            if (target == TabJob.Target.Folders)
                return string.Join(", ", folders);

            return ResHelper<Res>.Get("DefaultView.Target" + target);
        }

        /// <summary>
        /// An Exchange scan job covers all mailboxes, or lists the mailboxes it includes or
        /// excludes.
        /// </summary>
        public static string ExchangeConvertStatic(ScanJobViewModel job)
        {
            var mailboxes = new ObservableCollection<ExchangeFolderItemViewModel>();
            var type = FolderType.All;
            var checkPublicFolders = true;
            ExchangeFolderHelper.GetFromString(job.JobFolders, mailboxes, ref type, ref checkPublicFolders);

            if (type == FolderType.All)
                return ResHelper<Res>.Get("ExchangeJobDialog.AllMailboxes");

            var names = new List<string>();
            foreach (var mailbox in mailboxes)
                names.Add(mailbox.Folder);
            return string.Join(", ", names);
        }
    }
}
