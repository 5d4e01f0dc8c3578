using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.ViewModels
{
    /// <summary>
    /// Edits one backup job definition. NonShared, so every dialog gets its own instance.
    /// </summary>
    [Export(typeof(IBackupJobDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class BackupJobDialogViewModel : ValidationViewModel, IBackupJobDialogViewModel
    {
        public BackupJobDialogViewModel()
        {
            AddRule(nameof(Job), new ValidateRule(() => !string.IsNullOrWhiteSpace(Job?.Name) && !string.IsNullOrWhiteSpace(Job.ArchiveName)));
        }

        [Rule(typeof(Res), "BackupJobDialog.ProvideJobName")]
        public BackupJobDefinitionViewModel Job
        {
            get { return GetValue<BackupJobDefinitionViewModel>(nameof(Job)); }
            private set { SetValue(nameof(Job), value); }
        }

        /// <summary>
        /// A member of a group job (GroupJobID set to another job's ID) is edited through its group
        /// job only.
        /// </summary>
        public bool IsPartOfGroupJob => Job != null && Job.GroupJobID.GetValueOrDefault() != 0 && Job.GroupJobID != Job.IDParam.ID;

        public void Init(ClientTreeSelectEventParam currentTreeItem, BackupJobDefinitionViewModel job)
        {
            Job = job;
            NotifyPropertyChanged(nameof(IsPartOfGroupJob));
        }

        /// <summary>
        /// The job needs a name and an archive name.
        /// </summary>
        public bool IsValid()
        {
            return Validate(nameof(Job));
        }

        /// <summary>
        /// Replaces every character that a file name can't hold with '_', e.g. "a/b:c" gives "a_b_c".
        /// </summary>
        public static string ToValidFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars();
            return new string((name ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
