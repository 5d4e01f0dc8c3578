using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// Asks for the patches that supersede one patch on one client group.
    /// </summary>
    [DataContract]
    public class GetSupersededOverviewParam
    {
        [DataMember] public string ServerName { get; set; }

        [DataMember] public int NetgroupID { get; set; }

        [DataMember] public int PatchID { get; set; }
    }
}
