/*
 * Exchange settings contracts and their conversions between this layer and the server's Exchange
 * contracts. ExchangeSettings builds itself from the server's settings result and converts back to
 * an ExchangeSettingsParam, handing the basic, proxy and scan parts to their own Convert methods.
 * GetDefault gives a starting set and DeepClone copies an existing one.
 * GetExchangeMobileSettingsResult flattens a mobile Exchange settings result and fills missing
 * dates and statuses with fixed fallbacks.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;
using ServerExchange = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange;
using ProxySettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server.ProxySettings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange
{
    [DataContract]
    public class GetExchangeMobileSettingsResult
    {
        [DataMember]
        public bool EnableProActiveScan { get; set; }

        [DataMember]
        public IDParam NetgroupId { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string EngineA { get; set; }

        [DataMember]
        public DateTime Engine1Date { get; set; }

        [DataMember]
        public DateTime Engine2Date { get; set; }

        [DataMember]
        public UpdateState Engine1Status { get; set; }

        [DataMember]
        public UpdateState Engine2Status { get; set; }

        [DataMember]
        public string EngineB { get; set; }

        [DataMember]
        public DateTime? SigsUpToDate { get; set; }

        [DataMember]
        public DateTime? LastAccess { get; set; }

        [DataMember]
        public string ProgramVersion { get; set; }

        /// <summary>
        /// moblieExchangeSettings is dereferenced directly, so it must not be null. Every missing
        /// date becomes DateTimeEx.MinValue, including LastAccess and SigsUpToDate even though
        /// those targets are nullable. Each status is cast to a nullable UpdateState, so a missing
        /// status falls back to default(UpdateState).
        /// </summary>
        public static GetExchangeMobileSettingsResult Convert(IDParam netgroupId, GetMoblieExchangeSettingsResult moblieExchangeSettings)
        {
            return new GetExchangeMobileSettingsResult
            {
                EnableProActiveScan = moblieExchangeSettings.EnableProActiveScan,
                NetgroupId = netgroupId,
                MachineName = moblieExchangeSettings.MachineName,
                LastAccess = moblieExchangeSettings.LastAccess ?? DateTimeEx.MinValue,
                ProgramVersion = moblieExchangeSettings.ProgramVersion,
                Engine2Date = moblieExchangeSettings.Engine2Date ?? DateTimeEx.MinValue,
                Engine2Status = (UpdateState?)moblieExchangeSettings.Engine2Status ?? default(UpdateState),
                EngineA = moblieExchangeSettings.EngineA,
                EngineB = moblieExchangeSettings.EngineB,
                Engine1Date = moblieExchangeSettings.Engine1Date ?? DateTimeEx.MinValue,
                Engine1Status = (UpdateState?)moblieExchangeSettings.Engine1Status ?? default(UpdateState),
                SigsUpToDate = moblieExchangeSettings.SigsUpToDate ?? DateTimeEx.MinValue,
            };
        }
    }

    /// <summary>
    /// Settings returned together with the conflict settings and the list of clients in conflict.
    /// </summary>
    [DataContract]
    public class GetExchangeSettingsResult
    {
        [DataMember]
        public bool IsCloseGapOnly { get; set; }

        [DataMember]
        public ExchangeSettings Settings { get; set; }

        [DataMember]
        public ExchangeConflictSettings ConflictSettings { get; set; }

        [DataMember]
        public List<DiffNetgroupItem> ConflictClients { get; set; }
    }

    /// <summary>
    /// Exchange settings as edited at this layer, with nullable flags and limits. ProxySettings,
    /// ScanParams and BasicSettings are nested objects, converted and copied through their own
    /// types.
    /// </summary>
    [DataContract]
    public class ExchangeSettings : IDeepCloneable<ExchangeSettings>
    {
        [DataMember]
        public ProxySettings ProxySettings { get; set; }

        [DataMember]
        [CompareProperties]
        public ScanParam ScanParams { get; set; }

        [DataMember]
        [CompareProperties]
        public ExchangeBasicSettingsParam BasicSettings { get; set; }

        /// <summary>
        /// Nullable; GetDefault sets it to -1.
        /// </summary>
        [DataMember]
        public int? OnAccessLowerAgeLimit { get; set; }

        [DataMember]
        public bool? AutoUpdateSigs { get; set; }

        [DataMember]
        public bool? AutoUpdateProgramData { get; set; }

        /// <summary>
        /// Only GetDefault fills ConflictSettings and ConflictClients. DeepClone and both Convert
        /// methods leave them unset.
        /// </summary>
        [DataMember]
        public ExchangeConflictSettings ConflictSettings { get; set; }

        [DataMember]
        public List<DiffNetgroupItem> ConflictClients { get; set; }

        /// <summary>
        /// BasicSettings and ScanParams are copied through their copy constructors, and
        /// ProxySettings through its own DeepClone. ProxySettings is dereferenced here. The
        /// conflict members are not carried over, so on the clone they are null.
        /// </summary>
        public ExchangeSettings DeepClone()
        {
            return new ExchangeSettings
            {
                AutoUpdateProgramData = AutoUpdateProgramData,
                AutoUpdateSigs = AutoUpdateSigs,
                BasicSettings = new ExchangeBasicSettingsParam(BasicSettings),
                OnAccessLowerAgeLimit = OnAccessLowerAgeLimit,
                ScanParams = new ScanParam(ScanParams),
                ProxySettings = ProxySettings.DeepClone(),
            };
        }

        /// <summary>
        /// Scan and basic defaults come from their types' own GetDefault methods. The conflict
        /// members start as an empty list and a fresh ExchangeConflictSettings rather than null.
        /// </summary>
        public static ExchangeSettings GetDefault()
        {
            return new ExchangeSettings
            {
                ScanParams = ScanParam.GetExchangeDefault(),
                BasicSettings = ExchangeBasicSettingsParam.GetDefault(),
                OnAccessLowerAgeLimit = -1,
                AutoUpdateProgramData = true,
                AutoUpdateSigs = true,
                ProxySettings = ProxySettings.GetDefaults(),
                ConflictClients = new List<DiffNetgroupItem>(),
                ConflictSettings = new ExchangeConflictSettings(),
            };
        }

        /// <summary>
        /// Builds the parameter sent to the server. A null basic, scan or proxy part stays null in
        /// the result. The conflict members have no counterpart in the parameter and are dropped.
        /// </summary>
        public ExchangeSettingsParam Convert()
        {
            return new ExchangeSettingsParam
            {
                AutoUpdateProgramData = AutoUpdateProgramData,
                AutoUpdateSigs = AutoUpdateSigs,
                ExchangeBasicSettingsParam = BasicSettings?.Convert(),
                OnAccessLowerAgeLimit = OnAccessLowerAgeLimit,
                ScanParam = ScanParams?.ConvertToExchangeScanParam(),
                ProxySettings = ProxySettings == null ? null : ProxySettings.Convert(ProxySettings)
            };
        }

        /// <summary>
        /// The reverse of the instance Convert: each nested part of the server result goes through
        /// its type's static Convert, and the three scalar settings are copied as they are.
        /// </summary>
        public static ExchangeSettings Convert(ServerExchange.GetExchangeSettingsResult exchangeSettings)
        {
            return new ExchangeSettings
            {
                BasicSettings = ExchangeBasicSettingsParam.Convert(exchangeSettings.Basic),
                ProxySettings = ProxySettings.Convert(exchangeSettings.Proxy),
                ScanParams = ScanParam.Convert(exchangeSettings.ScanParam),
                OnAccessLowerAgeLimit = exchangeSettings.OnAccessLowerAgeLimit,
                AutoUpdateProgramData = exchangeSettings.AutoUpdateProgramData,
                AutoUpdateSigs = exchangeSettings.AutoUpdateSigs,
            };
        }
    }

    [DataContract]
    public class ExchangeBasicSettingsParam
    {
        public ExchangeBasicSettingsParam()
        {
        }

        /// <summary>
        /// With a null other, both flags stay null. That lets DeepClone copy a settings object
        /// whose BasicSettings is null.
        /// </summary>
        public ExchangeBasicSettingsParam(ExchangeBasicSettingsParam other)
        {
            if (other != null)
            {
                DisableVsapi = other.DisableVsapi;
                EnableProActiveScan = other.EnableProActiveScan;
            }
        }

        [DataMember]
        public bool? EnableProActiveScan { get; set; }

        [DataMember]
        public bool? DisableVsapi { get; set; }

        /// <summary>
        /// Only proactive scanning is switched on. DisableVsapi is left null.
        /// </summary>
        public static ExchangeBasicSettingsParam GetDefault()
        {
            return new ExchangeBasicSettingsParam
            {
                EnableProActiveScan = true,
            };
        }

        /// <summary>
        /// One-to-one mapping onto the server contract type. Null flags stay null.
        /// </summary>
        public ExchangeBasicSettings Convert()
        {
            return new ExchangeBasicSettings
            {
                DisableVsapi = DisableVsapi,
                EnableProActiveScan = EnableProActiveScan,
            };
        }

        /// <summary>
        /// Inverse of the instance Convert, used when ExchangeSettings is built from a server
        /// result. basic is dereferenced, so it must not be null.
        /// </summary>
        internal static ExchangeBasicSettingsParam Convert(ExchangeBasicSettings basic)
        {
            return new ExchangeBasicSettingsParam()
            {
                EnableProActiveScan = basic.EnableProActiveScan,
                DisableVsapi = basic.DisableVsapi,
            };
        }
    }
}
