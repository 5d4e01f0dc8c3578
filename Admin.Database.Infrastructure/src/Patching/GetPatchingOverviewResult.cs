using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// One page of patch states and whether patch downloads are still pending.
    /// </summary>
    [DataContract]
    public class GetPatchingOverviewResult
    {
        [DataMember] public PagedDataResult<PatchingOverviewItem> Items { get; set; }

        [DataMember] public bool HasPendingPatchDownloads { get; set; }
    }
}
