/*
 * Data contract carrying an internet update request as one serialized argument: the target server
 * names, the kind of update and an update status object.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class DoInternetUpdateParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }
        
        [DataMember]
        public UpdateKind UpdateKind { get; set; }
        
        [DataMember]
        public UpdateStatusParam UpdatStatus { get; set; }
    }
}
