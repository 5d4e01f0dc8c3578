/*
 * Serializable request that sets a single Criticality value, as the new priority, on every patch
 * named in IDsParam.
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
    /// Gives patches a new priority.
    /// </summary>
    [DataContract]
    public class SetPatchPriorityParam
    {
        [DataMember] public IDsParam IDsParam { get; set; }

        [DataMember] public TabPpxpls.Criticality Priority { get; set; }
    }
}
