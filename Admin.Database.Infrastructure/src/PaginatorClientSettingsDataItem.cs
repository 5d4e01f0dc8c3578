/*
 * Data contract holding one client's settings and state for a paged view: versions, engine update
 * dates and states, guard, auto-update, account, tray, permission and exclusion options, mail
 * settings and network details. Convert builds one from a PaginatorClientSettingsDataItemsResult.
 * It copies plain fields, turns nullable raw values into typed ones with fixed fallbacks where a
 * value is missing, and hands nested settings to the Convert methods of MailParam, GuardParam and
 * AutoUpdateParam.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Policy;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class PaginatorClientSettingsDataItem
    {
        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string Engine1Version { get; set; }

        [DataMember]
        public string Engine2Version { get; set; }

        [DataMember]
        public string ProgramVersion { get; set; }

        /// <summary>
        /// Nullable; Convert copies it unchanged, so it stays null when the source has no value.
        /// </summary>
        [DataMember]
        public System.DateTime? LastAccess { get; set; }

        /// <summary>
        /// Though nullable, Convert never leaves it null: a missing source date becomes
        /// DateTimeEx.MinValue.
        /// </summary>
        [DataMember]
        public System.DateTime? Engine1Date { get; set; }

        [DataMember]
        public System.DateTime? Engine2Date { get; set; }

        /// <summary>
        /// Convert maps a missing source status to TabClient.UpdateState.Unkown.
        /// </summary>
        [DataMember]
        public TabClient.UpdateState Engine1Status { get; set; }

        [DataMember]
        public TabClient.UpdateState Engine2Status { get; set; }

        [DataMember]
        public GuardParam GuardParam { get; set; }

        [DataMember]
        public AutoUpdateParam AutoUpdate { get; set; }

        [DataMember]
        public AccountParam Account { get; set; }

        /// <summary>
        /// Null when the source has no tray mode; otherwise Convert casts the raw value to
        /// TrayIconModeType.
        /// </summary>
        [DataMember]
        public TrayIconModeType? TrayIconMode { get; set; }

        [DataMember]
        public bool? AllowQuarantine { get; set; }

        [DataMember]
        public bool? AllowScanjob { get; set; }

        [DataMember]
        public string OnDemandExclude { get; set; }

        [DataMember]
        public string MonitorExclude { get; set; }

        [DataMember]
        public MailParam MailOptions { get; set; }

        [DataMember]
        public string MailProtocol { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string NetworkInterfaceName { get; set; }

        [DataMember]
        public string MacAddress { get; set; }

        [DataMember]
        public string IPv4 { get; set; }

        [DataMember]
        public string IPv6 { get; set; }

        [DataMember]
        public string SubnetMask { get; set; }

        [DataMember]
        public string Gateway { get; set; }

        [DataMember]
        public string Dns { get; set; }

        [DataMember]
        public string DhcpServer { get; set; }

        [DataMember]
        public string PrimaryWins { get; set; }

        [DataMember]
        public string SecondaryWins { get; set; }

        public static PaginatorClientSettingsDataItem Convert(PaginatorClientSettingsDataItemsResult clientSettingsDataItem)
        {
            var item = new PaginatorClientSettingsDataItem();

            // A missing engine date is replaced by DateTimeEx.MinValue, so the result always has
            // both dates set and readers need not handle null here.
            item.Engine1Date = clientSettingsDataItem.Engine1Date ?? DateTimeEx.MinValue;
            item.Engine2Date = clientSettingsDataItem.Engine2Date ?? DateTimeEx.MinValue;

            // The source status is a nullable int. Null falls back to the number of the Unkown
            // member before the cast, and any other number is cast as it is, whether or not it
            // names a defined UpdateState.
            item.Engine1Status = (TabClient.UpdateState)(clientSettingsDataItem.Engine1Status ?? (int)TabClient.UpdateState.Unkown);
            item.Engine2Status = (TabClient.UpdateState)(clientSettingsDataItem.Engine2Status ?? (int)TabClient.UpdateState.Unkown);

            // Version strings, network details, machine name, last access and exclusion lists are
            // copied as they are, nulls included.
            item.ProgramVersion = clientSettingsDataItem.ProgramVersion;
            item.Engine1Version = clientSettingsDataItem.Engine1Version;
            item.Engine2Version = clientSettingsDataItem.Engine2Version;

            item.Domain = clientSettingsDataItem.Domain;
            item.NetworkInterfaceName = clientSettingsDataItem.NetworkInterfaceName;
            item.MacAddress = clientSettingsDataItem.MacAddress;
            item.IPv4 = clientSettingsDataItem.IPv4;
            item.IPv6 = clientSettingsDataItem.IPv6;
            item.SubnetMask = clientSettingsDataItem.SubnetMask;
            item.Gateway = clientSettingsDataItem.Gateway;
            item.Dns = clientSettingsDataItem.Dns;
            item.DhcpServer = clientSettingsDataItem.DhcpServer;
            item.PrimaryWins = clientSettingsDataItem.PrimaryWins;
            item.SecondaryWins = clientSettingsDataItem.SecondaryWins;
            item.MachineName = clientSettingsDataItem.MachineName;
            item.LastAccess = clientSettingsDataItem.LastAccess;
            item.OnDemandExclude = clientSettingsDataItem.OnDemandExclude;
            item.MonitorExclude = clientSettingsDataItem.MonitorExclude;
            // The conditional keeps null as null and casts only a present value, because casting
            // null straight to the non-nullable enum would throw.
            item.TrayIconMode = clientSettingsDataItem.TrayIconMode == null
                ? (TrayIconModeType?)null
                : (TrayIconModeType)clientSettingsDataItem.TrayIconMode;
            item.AllowQuarantine = clientSettingsDataItem.AllowQuarantine;
            item.AllowScanjob = clientSettingsDataItem.AllowScanjob;

            // Mail, guard and auto-update settings are each built by their own Convert method from
            // the matching source part; how a null source part is handled is decided there.
            item.MailOptions =
                MailParam.Convert(
                    clientSettingsDataItem.MailOptions);

            item.GuardParam =
                GuardParam.Convert(
                clientSettingsDataItem.GuardParam);

            item.AutoUpdate =
                AutoUpdateParam.Convert(
                clientSettingsDataItem.AutoUpdate);

            return item;
        }
    }
}
