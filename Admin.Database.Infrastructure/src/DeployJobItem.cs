using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The run of a patch deploy job on one client.
    /// </summary>
    [DataContract]
    public class DeployJobItem
    {
        [DataMember] public int ID { get; set; }

        [DataMember] public string ServerName { get; set; }

        [DataMember] public string MachineName { get; set; }

        [DataMember] public int PlsID { get; set; }

        [DataMember] public string PatchTitle { get; set; }

        [DataMember] public DateTime? Date { get; set; }

        [DataMember] public string ErrorDescription { get; set; }

        [DataMember] public TabPpxdeployjob.State State { get; set; }

        [DataMember] public TabPpxdeployjob.Result Result { get; set; }

        [DataMember] public string DeployFlags { get; set; }

        /// <summary>
        /// Built from ServerName and ID on each read. Not serialized.
        /// </summary>
        [IgnoreDataMember, XmlIgnore]
        public IDParam IDParam => new IDParam(ServerName, ID);
    }
}
