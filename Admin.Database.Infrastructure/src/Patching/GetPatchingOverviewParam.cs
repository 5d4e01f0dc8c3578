/*
 * Serializable request for one page of patch state, covering a set of client groups. PageIndex
 * defaults to 0, and PageSize is nullable, so it can be left unset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// One page of the patch states of the given client groups.
    /// </summary>
    [DataContract]
    public class GetPatchingOverviewParam
    {
        [DataMember] public IDsParam NetgroupIDs { get; set; }

        [DataMember] public int PageIndex { get; set; }

        [DataMember] public int? PageSize { get; set; }

        /// <summary>
        /// A default instance has this set to false.
        /// </summary>
        [DataMember] public bool PendingAndCriticalOnly { get; set; }
    }
}
