using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// The dialog that names and schedules a new patch detect job.
    /// </summary>
    public interface IDetectJobDialogViewModel
    {
        void Init(string name, bool isReadOnly, bool isWriteMode, DetectConfigJobViewModel job, IDsParam netgroupIDs, IEnumerable<IDParam> patchIDs);
    }
}
