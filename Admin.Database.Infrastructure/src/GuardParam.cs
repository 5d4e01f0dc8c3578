/*
 * Holds the settings of the guard scanner as a serializable data contract. All seventeen settings
 * are nullable, and HasUndef reports whether any of them is null. GetDefault returns a fully
 * populated set. The static Convert builds an instance from the same-named contract type in the
 * Protection namespace, and the copy constructor duplicates an existing instance. Because every
 * setting is a nullable value type, copying assigns independent values, and changing a copy never
 * affects its source.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The copy constructor, HasUndef, GetDefault and Convert each list all seventeen settings by
    /// hand. A new setting has to be added to all four; otherwise copies, conversions and the
    /// undefined check quietly skip it.
    /// </summary>
    [DataContract]
    public class GuardParam
    {
        public GuardParam() { }
        /// <summary>
        /// Copies all seventeen settings. A null argument gives an instance with every setting
        /// null, for which HasUndef is true.
        /// </summary>
        public GuardParam(GuardParam p)
        {
            if (p != null)
            {
                Enabled = p.Enabled;
                Engines = p.Engines;
                ActionOnVirus = p.ActionOnVirus;
                ActionOnInfectedArchive = p.ActionOnInfectedArchive;
                ScanMode = p.ScanMode;
                ScanOnWrite = p.ScanOnWrite;
                ScanNetworkAccess = p.ScanNetworkAccess;
                UseHeuristic = p.UseHeuristic;
                ScanArchives = p.ScanArchives;
                ScanEmailArchives = p.ScanEmailArchives;
                ScanMbrOnStartUp = p.ScanMbrOnStartUp;
                ScanMbrOnMediumChange = p.ScanMbrOnMediumChange;
                AlertUserOnVirus = p.AlertUserOnVirus;
                ScanDialerSpywareRiskware = p.ScanDialerSpywareRiskware;
                UserMayChangeGuard = p.UserMayChangeGuard;
                UserMayChangeEMail = p.UserMayChangeEMail;
                UserMayChangeWeb = p.UserMayChangeWeb;
            }
        }

        [DataMember]
        public bool? Enabled { get; set; }

        [DataMember]
        public bool? UseHeuristic { get; set; }

        [DataMember]
        public bool? ScanArchives { get; set; }

        [DataMember]
        public GuardParamScanMode? ScanMode { get; set; }

        [DataMember]
        public GuardParamActionType? ActionOnVirus { get; set; }

        [DataMember]
        public bool? ScanOnWrite { get; set; }

        [DataMember]
        public bool? ScanEmailArchives { get; set; }

        [DataMember]
        public bool? UserMayChangeGuard { get; set; }

        [DataMember]
        public bool? UserMayChangeEMail { get; set; }

        [DataMember]
        public bool? UserMayChangeWeb { get; set; }

        [DataMember]
        public bool? AlertUserOnVirus { get; set; }

        [DataMember]
        public GuardParamEngineType? Engines { get; set; }

        [DataMember]
        public bool? ScanMbrOnStartUp { get; set; }

        [DataMember]
        public bool? ScanMbrOnMediumChange { get; set; }

        [DataMember]
        public GuardParamActionArchiveType? ActionOnInfectedArchive { get; set; }

        [DataMember]
        public bool? ScanNetworkAccess { get; set; }

        [DataMember]
        public bool? ScanDialerSpywareRiskware { get; set; }

        /// <summary>
        /// True as soon as any one of the seventeen settings is null. For example, a GetDefault
        /// result with Engines set to null reports true. XmlIgnore and IgnoreDataMember keep this
        /// computed value out of both XML and data-contract serialization.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public bool HasUndef { get { return !Enabled.HasValue || !UseHeuristic.HasValue || !ScanArchives.HasValue || !ScanOnWrite.HasValue || !ScanEmailArchives.HasValue || !UserMayChangeGuard.HasValue || !UserMayChangeEMail.HasValue || !UserMayChangeWeb.HasValue || !AlertUserOnVirus.HasValue || !ScanMbrOnStartUp.HasValue || !ScanMbrOnMediumChange.HasValue || !ScanNetworkAccess.HasValue ||
                                         !ScanDialerSpywareRiskware.HasValue || !ScanMode.HasValue || !ActionOnVirus.HasValue || !Engines.HasValue || !ActionOnInfectedArchive.HasValue; } }

        /// <summary>
        /// Sets all seventeen settings, so HasUndef is false on the result. The defaults enable the
        /// guard and scan archives, MBRs and network access. They do not scan e-mail archives, and
        /// they stop users from changing the guard, e-mail and web settings.
        /// </summary>
        public static GuardParam GetDefault()
        {
            return new GuardParam
            {
                ActionOnInfectedArchive = GuardParamActionArchiveType.BlockFileAccess,
                ActionOnVirus = GuardParamActionType.CureQuarOnFail,
                AlertUserOnVirus = true,
                Enabled = true,
                Engines = GuardParamEngineType.BothOptimized,
                ScanMode = GuardParamScanMode.ReadWrite,
                ScanArchives = true,
                ScanDialerSpywareRiskware = true,
                ScanEmailArchives = false,
                ScanMbrOnMediumChange = true,
                ScanMbrOnStartUp = true,
                ScanNetworkAccess = true,
                ScanOnWrite = true,
                UseHeuristic = true,
                UserMayChangeGuard = false,
                UserMayChangeEMail = false,
                UserMayChangeWeb = false
            };
        }
        /// <summary>
        /// Maps the contract type field by field. The four enum settings are cast to this
        /// namespace's enum types, with null kept as null, and the booleans are copied as they are.
        /// guardParam must not be null, because its members are read directly.
        /// </summary>
        public static GuardParam Convert(global::Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.GuardParam guardParam)
        {
            return new GuardParam
            {
                ActionOnInfectedArchive = guardParam.ActionOnInfectedArchive != null ? (GuardParamActionArchiveType?)guardParam.ActionOnInfectedArchive : null,
                ActionOnVirus = guardParam.ActionOnVirus != null ? (GuardParamActionType?)guardParam.ActionOnVirus : null,
                AlertUserOnVirus = guardParam.AlertUserOnVirus,
                Enabled = guardParam.Enabled,
                Engines = guardParam.Engines != null ? (GuardParamEngineType?)guardParam.Engines : null,
                ScanArchives = guardParam.ScanArchives,
                ScanDialerSpywareRiskware = guardParam.ScanDialerSpywareRiskware,
                ScanEmailArchives = guardParam.ScanEmailArchives,
                ScanMbrOnMediumChange = guardParam.ScanMbrOnMediumChange,
                ScanMbrOnStartUp = guardParam.ScanMbrOnStartUp,
                ScanMode = guardParam.ScanMode != null ? (GuardParamScanMode?)guardParam.ScanMode : null,
                ScanNetworkAccess = guardParam.ScanNetworkAccess,
                ScanOnWrite = guardParam.ScanOnWrite,
                UseHeuristic = guardParam.UseHeuristic,
                UserMayChangeEMail = guardParam.UserMayChangeEMail,
                UserMayChangeGuard = guardParam.UserMayChangeGuard,
                UserMayChangeWeb = guardParam.UserMayChangeWeb
            };
        }
    }
}
