/*
 * Adds no members to BaseReportItem, so it differs on the wire only by its contract name, which
 * defaults to ExportReportItem.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class ExportReportItem : BaseReportItem
    {
      
    }
}
