/*
 * One row of client data for a paginated result, serialized as a data contract. It combines
 * identity and network details from the machine with two engine status groups and nested
 * GuardParam, AutoUpdateParam and MailParam objects. Every value-typed member is nullable, and the
 * nested objects and strings may be null, so a row can be partly filled.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
  [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
  public sealed class PaginatorClientSettingsDataItemsResult
  {
    [DataMember]
    public bool? AllowQuarantine { get; set; }

    [DataMember]
    public bool? AllowScanjob { get; set; }

    [DataMember]
    public AutoUpdateParam AutoUpdate { get; set; }

    [DataMember]
    public string DhcpServer { get; set; }

    [DataMember]
    public string Dns { get; set; }

    [DataMember]
    public string Domain { get; set; }

    /// <summary>
    /// Engine1 and Engine2 each have a date, a status and a version, read as matching groups; the
    /// status is an untyped int.
    /// </summary>
    [DataMember]
    public DateTime? Engine1Date { get; set; }

    [DataMember]
    public int? Engine1Status { get; set; }

    [DataMember]
    public string Engine1Version { get; set; }

    [DataMember]
    public DateTime? Engine2Date { get; set; }

    [DataMember]
    public int? Engine2Status { get; set; }

    [DataMember]
    public string Engine2Version { get; set; }

    [DataMember]
    public string Gateway { get; set; }

    [DataMember]
    public GuardParam GuardParam { get; set; }

    [DataMember]
    public string IPv4 { get; set; }

    [DataMember]
    public string IPv6 { get; set; }

    [DataMember]
    public DateTime? LastAccess { get; set; }

    [DataMember]
    public string MacAddress { get; set; }

    [DataMember]
    public string MachineName { get; set; }

    [DataMember]
    public MailParam MailOptions { get; set; }

    /// <summary>
    /// The monitor and on-demand excludes are single strings here, whereas
    /// ClientSettings.ScanJobExcludes is a list of ExcludeItem.
    /// </summary>
    [DataMember]
    public string MonitorExclude { get; set; }

    [DataMember]
    public string NetworkInterfaceName { get; set; }

    [DataMember]
    public string OnDemandExclude { get; set; }

    [DataMember]
    public string PrimaryWins { get; set; }

    [DataMember]
    public string ProgramVersion { get; set; }

    [DataMember]
    public string SecondaryWins { get; set; }

    [DataMember]
    public string SubnetMask { get; set; }

    [DataMember]
    public int? TrayIconMode { get; set; }
  }
}
