using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// The patch settings of the selected clients merged into one, with a flag for each setting
    /// whose value differs between them and the clients that differ.
    /// </summary>
    [DataContract]
    public class GetPatchSettingsResult
    {
        [DataMember] public PatchSettings Settings { get; set; }

        [DataMember] public List<DiffNetgroupItem> ConflictingClients { get; set; }

        [DataMember] public bool ActivatePatchManagementConflict { get; set; }

        [DataMember] public bool AutoPatchModeConflict { get; set; }

        [DataMember] public bool AllowPatchRequestsConflict { get; set; }

        [DataMember] public bool AllowPatchRejectsConflict { get; set; }

        [DataMember] public bool LockClientWhilePatchingConflict { get; set; }

        [DataMember] public bool NumberOfPatchRetriesConflict { get; set; }

        [DataMember] public bool TimeBetweenPatchRetriesConflict { get; set; }
    }
}
