/*
 * Data contract for an update state code, a DoAvStatus flag and two timestamps. Unlike the other
 * update contracts its members are non-nullable, so unset times are DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class UpdateStatus
    {
        [DataMember]
        public int State { get; set; }
        [DataMember]
        public bool DoAvStatus { get; set; }
        [DataMember]
        public DateTime TimeSuccessfully { get; set; }
        [DataMember]
        public DateTime TimeReturn { get; set; }
    }
}
