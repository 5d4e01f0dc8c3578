/*
 * Request contract carrying one ReportDocumentConfiguration for preview.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReportDefinitionPreviewParam
    {

        /// <summary>
        /// Uses a null-conditional call, so a null Report yields Report: () instead of throwing.
        /// </summary>
        public override string ToString()
        {
            return "Report: (" + Report?.ToString() + ")";
        }
        
        [DataMember]
        public ReportDocumentConfiguration Report { get; set; }
    }
}
