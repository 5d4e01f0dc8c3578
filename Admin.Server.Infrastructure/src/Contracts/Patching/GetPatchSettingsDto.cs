using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching
{
    /// <summary>
    /// The patch settings of the asked client groups, a flag per setting whose value differs
    /// between them, and the clients that differ.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetPatchSettingsDto
    {
        [DataMember]
        public PatchSettingsDto Settings { get; set; }

        [DataMember]
        public List<DiffNetgroupItem> ConflictClients { get; set; }

        [DataMember]
        public bool ActivatePatchManagementConflict { get; set; }

        [DataMember]
        public bool AutoPatchModeConflict { get; set; }

        [DataMember]
        public bool AllowPatchRequestsConflict { get; set; }

        [DataMember]
        public bool AllowPatchRejectsConflict { get; set; }

        [DataMember]
        public bool LockClientWhilePatchingConflict { get; set; }

        [DataMember]
        public bool NumberOfPatchRetriesConflict { get; set; }

        [DataMember]
        public bool TimeBetweenPatchRetriesConflict { get; set; }
    }
}
