/*
 * Four nullable update options carried as a data contract, so each can be left unset. The same
 * type is the AutoUpdate member of PaginatorClientSettingsDataItemsResult.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class AutoUpdateParam
  {
    [DataMember]
    public bool? AllowClientIUpdate { get; set; }

    [DataMember]
    public bool? AutoUpdateProgram { get; set; }

    [DataMember]
    public bool? AutoUpdateVirusDB { get; set; }

    [DataMember]
    public int? RebootMode { get; set; }
  }
}
