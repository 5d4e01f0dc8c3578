using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching
{
    /// <summary>
    /// Puts patches on the blacklist, or takes them off when Blacklist is false.
    /// </summary>
    [DataContract]
    public class BlacklistPatchParam
    {
        [DataMember] public IDsParam IDs { get; set; }

        [DataMember] public bool Blacklist { get; set; }
    }
}
