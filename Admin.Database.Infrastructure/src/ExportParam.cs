/*
 * Serializable request that names the kind of export, the netgroup it covers and the target file
 * name.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ExportParam
    {
        [DataMember]
        public ExportType ExportType { get; set; }

        [DataMember]
        public IDParam NetgroupID { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }
}
