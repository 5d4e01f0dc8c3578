/*
 * Response contract holding a list of ReportModuleConfigurationData entries in Modules, which
 * arrives null if the sender omits the member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetModuleDefinitionsResult
    {
        [DataMember]
        public List<ReportModuleConfigurationData> Modules { get; set; }
    }
}
