/*
 * Reports the outcome of a program update: when it ran, the version, and a return code, each of
 * which may be absent.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class ProgramUpdateState
    {
        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public int? ReturnState { get; set; }
    }
}
