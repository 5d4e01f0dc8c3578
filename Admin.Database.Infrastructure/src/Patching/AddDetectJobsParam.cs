using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// Adds a detect job for the given client groups; GroupID names the group job it belongs to, if any.
    /// </summary>
    [DataContract]
    public class AddDetectJobsParam
    {
        [DataMember] public IDsParam NetgroupIDs { get; set; }

        [DataMember] public int? GroupID { get; set; }

        [DataMember] public DetectJobParams JobParams { get; set; }
    }
}
