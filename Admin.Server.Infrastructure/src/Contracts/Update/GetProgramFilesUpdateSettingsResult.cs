/*
 * Data contract returning an update Schedule together with an optional return state code and its
 * time, and whether a new server update is available.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetProgramFilesUpdateSettingsResult
    {
        [DataMember]
        public Schedule Schedule { get; set; }
        [DataMember]
        public int? ReturnStateMms { get; set; }
        [DataMember]
        public DateTime? TimeReturnMms { get; set; }
        [DataMember]
        public bool NewServerUpdateAvailable { get; set; }
    }
}
