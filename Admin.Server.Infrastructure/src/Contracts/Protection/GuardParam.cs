/*
 * Nullable scan options serialized as a data contract and carried as
 * PaginatorClientSettingsDataItemsResult.GuardParam. Null is a third state for every member.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class GuardParam
  {
    /// <summary>
    /// The actions, Engines and ScanMode are plain nullable ints. This type defines no enum or
    /// range for them, so any int deserializes.
    /// </summary>
    [DataMember]
    public int? ActionOnInfectedArchive { get; set; }

    [DataMember]
    public int? ActionOnVirus { get; set; }

    [DataMember]
    public bool? AlertUserOnVirus { get; set; }

    [DataMember]
    public bool? Enabled { get; set; }

    [DataMember]
    public int? Engines { get; set; }

    [DataMember]
    public bool? ScanArchives { get; set; }

    [DataMember]
    public bool? ScanDialerSpywareRiskware { get; set; }

    [DataMember]
    public bool? ScanEmailArchives { get; set; }

    [DataMember]
    public bool? ScanMbrOnMediumChange { get; set; }

    [DataMember]
    public bool? ScanMbrOnStartUp { get; set; }

    [DataMember]
    public int? ScanMode { get; set; }

    [DataMember]
    public bool? ScanNetworkAccess { get; set; }

    [DataMember]
    public bool? ScanOnWrite { get; set; }

    [DataMember]
    public bool? UseHeuristic { get; set; }

    /// <summary>
    /// The three UserMayChange members repeat the same-named members of ClientSettings; the two
    /// copies are separate values.
    /// </summary>
    [DataMember]
    public bool? UserMayChangeEMail { get; set; }

    [DataMember]
    public bool? UserMayChangeGuard { get; set; }

    [DataMember]
    public bool? UserMayChangeWeb { get; set; }
  }
}
