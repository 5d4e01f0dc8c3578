using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// One slice of the patch priority chart: how many patches have a priority, blacklisted or not.
    /// </summary>
    [DataContract]
    public class PriorityChartItem
    {
        [DataMember] public TabPpxpls.Criticality Priority { get; set; }

        [DataMember] public bool Blacklisted { get; set; }

        [DataMember] public int Count { get; set; }
    }
}
