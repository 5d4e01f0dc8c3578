using System.Collections.Generic;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// Edits the detect job the caller passes to Init; the caller reads Job and
    /// SelectedNetgroupIDs back when the dialog is committed.
    /// </summary>
    [Export(typeof(IDetectJobDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DetectJobDialogViewModel : ViewModel, IDetectJobDialogViewModel
    {
        public DetectConfigJobViewModel Job
        {
            get { return GetValue<DetectConfigJobViewModel>(); }
            private set { SetValue(value); }
        }

        public IDsParam SelectedNetgroupIDs { get; private set; }

        /// <summary>
        /// The fields can be edited only in write mode and when the dialog is not read-only.
        /// </summary>
        public bool IsEnabled
        {
            get { return GetValue<bool>(); }
            private set { SetValue(value); }
        }

        /// <summary>
        /// The name given here replaces the job's name. The patches stay with the caller, which
        /// adds them to the job itself.
        /// </summary>
        public void Init(string name, bool isReadOnly, bool isWriteMode, DetectConfigJobViewModel job, IDsParam netgroupIDs, IEnumerable<IDParam> patchIDs)
        {
            job.Name = name;
            Job = job;
            SelectedNetgroupIDs = netgroupIDs;
            IsEnabled = !isReadOnly && isWriteMode;
        }

        /// <summary>
        /// A job needs a name.
        /// </summary>
        public bool IsValid()
        {
            return Job != null && !string.IsNullOrWhiteSpace(Job.Name);
        }
    }
}
