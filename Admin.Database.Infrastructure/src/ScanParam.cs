/*
 * Holds a set of nullable virus-scan settings as a data contract, builds default settings for a
 * job type and node type, and maps the settings to and from the jobs and exchange contract forms.
 * Enum settings cross into the contracts as nullable ints and come back by casting, so a null
 * stays null in both directions. The jobs mappings carry all eleven settings. The exchange
 * mappings carry only seven: ScanMbr, ScanDialer, ScanEmailArchives and ScanRootkits are not
 * written to the exchange form and come back null when read from it.
 */
using System;
using System.Runtime.Serialization;
using JobContract = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.ScanParam;
using ExchangeContract = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange.ScanParam;
using JobTypeContract = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabJob.Type;
using NetgroupTypeContract = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup.NetgroupType;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ScanParam
    {
        public ScanParam()
        {
        }

        /// <summary>
        /// Copies every setting from other; a null other leaves all eleven settings null, as the
        /// parameterless constructor does.
        /// </summary>
        public ScanParam(ScanParam other)
        {
            if (other != null)
            {
                UseHeuristic = other.UseHeuristic;
                ScanArchives = other.ScanArchives;
                FileType = other.FileType;
                ActionOnVirus = other.ActionOnVirus;
                ScanMbr = other.ScanMbr;
                ActionOnVirusRemovalFailed = other.ActionOnVirusRemovalFailed;
                Engines = other.Engines;
                ActionOnInfectedArchive = other.ActionOnInfectedArchive;
                ScanEmailArchives = other.ScanEmailArchives;
                ScanDialer = other.ScanDialer;
                ScanRootkits = other.ScanRootkits;
            }
        }

        /// <summary>
        /// Each setting is nullable, so an instance can carry only some values, and every converter
        /// passes a null setting on as null.
        /// </summary>
        [DataMember]
        public bool? UseHeuristic { get; set; }

        [DataMember]
        public bool? ScanArchives { get; set; }

        [DataMember]
        public ScanParamFileType? FileType { get; set; }

        [DataMember]
        public ScanParamActionOnVirus? ActionOnVirus { get; set; }

        [DataMember]
        public bool? ScanMbr { get; set; }

        [DataMember]
        public ScanParamActionOnVirusRemovalFailed? ActionOnVirusRemovalFailed { get; set; }

        [DataMember]
        public ScanParamEngines? Engines { get; set; }

        [DataMember]
        public ScanParamActionOnInfectedArchive? ActionOnInfectedArchive { get; set; }

        [DataMember]
        public bool? ScanEmailArchives { get; set; }

        [DataMember]
        public bool? ScanDialer { get; set; }

        [DataMember]
        public bool? ScanRootkits { get; set; }

        /// <summary>
        /// Nodes on the exchange path get the exchange defaults whatever the job type. For other
        /// nodes, RequestReports and SendReports jobs delete a file when virus removal fails, while
        /// every other job type ignores it. RSS nodes and light agents use MiiOnly engines; other
        /// nodes use MiiCyren. Example: a SendReports job on a light agent gets Delete and MiiOnly.
        /// </summary>
        public static ScanParam GetDefault(JobTypeContract scanJobType, NetgroupTypeContract nodeType)
        {
            if (nodeType.IsOnExchangePath())
            {
                return GetExchangeDefault();
            }

            return new ScanParam()
            {
                UseHeuristic = true,
                ScanArchives = true,
                FileType = ScanParamFileType.All,
                ActionOnVirus = ScanParamActionOnVirus.Desinfect,
                ScanMbr = true,
                ActionOnVirusRemovalFailed = (scanJobType == JobTypeContract.RequestReports ||
                              scanJobType == JobTypeContract.SendReports)
                    ? ScanParamActionOnVirusRemovalFailed.Delete
                    : ScanParamActionOnVirusRemovalFailed.Ignore,
                Engines = nodeType.IsRssNode() || nodeType.IsLightAgent() ? ScanParamEngines.MiiOnly : ScanParamEngines.MiiCyren,
                ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.Protocoll,
                ScanEmailArchives = true,
                ScanDialer = true,
                ScanRootkits = true
            };
        }

        /// <summary>
        /// Differs from the non-exchange defaults only in the removal-failed action (Quarantine),
        /// the engines (BothOptimized) and infected archives following ActionOnVirus; the other
        /// eight settings match.
        /// </summary>
        public static ScanParam GetExchangeDefault()
        {
            return new ScanParam()
            {
                UseHeuristic = true,
                ScanArchives = true,
                FileType = ScanParamFileType.All,
                ActionOnVirus = ScanParamActionOnVirus.Desinfect,
                ScanMbr = true,
                ActionOnVirusRemovalFailed = ScanParamActionOnVirusRemovalFailed.Quarantine,
                Engines = ScanParamEngines.BothOptimized,
                ActionOnInfectedArchive = ScanParamActionOnInfectedArchive.ActionOnVirus,
                ScanEmailArchives = true,
                ScanDialer = true,
                ScanRootkits = true
            };
        }

        public JobContract ConvertToJobsScanParam()
        {
            var jobsScanParam = new JobContract();

            // The nullable int casts pass each enum's underlying value through unchecked, and a
            // null setting becomes null.
            jobsScanParam.ActionOnInfectedArchive = (int?)ActionOnInfectedArchive;
            jobsScanParam.ActionOnVirus = (int?)ActionOnVirus;
            jobsScanParam.ActionOnVirusRemovalFailed = (int?)ActionOnVirusRemovalFailed;
            jobsScanParam.Engines = (int?)Engines;
            jobsScanParam.FileType = (int?)FileType;
            jobsScanParam.ScanArchives = ScanArchives;
            jobsScanParam.ScanDialer = ScanDialer;
            jobsScanParam.ScanEmailArchives = ScanEmailArchives;
            jobsScanParam.ScanMbr = ScanMbr;
            jobsScanParam.ScanRootkits = ScanRootkits;
            jobsScanParam.UseHeuristic = UseHeuristic;

            return jobsScanParam;
        }

        public ExchangeContract ConvertToExchangeScanParam()
        {
            var exchangeScanParam = new ExchangeContract();

            exchangeScanParam.ActionOnInfectedArchive = (int?)ActionOnInfectedArchive;
            exchangeScanParam.ActionOnVirus = (int?)ActionOnVirus;
            exchangeScanParam.ActionOnVirusRemovalFailed = (int?)ActionOnVirusRemovalFailed;
            exchangeScanParam.Engines = (int?)Engines;
            exchangeScanParam.FileType = (int?)FileType;
            exchangeScanParam.ScanArchives = ScanArchives;
            exchangeScanParam.UseHeuristic = UseHeuristic;

            return exchangeScanParam;
        }

        /// <summary>
        /// source is dereferenced directly, so it must not be null. Casting an int back to an enum
        /// does not validate it: an int that matches no defined member becomes an undefined enum
        /// value without error.
        /// </summary>
        internal static ScanParam Convert(ExchangeContract scanParam)
        {
            var t = new ScanParam();
            t.ActionOnVirus = (ScanParamActionOnVirus?)scanParam.ActionOnVirus;
            t.ActionOnVirusRemovalFailed = (ScanParamActionOnVirusRemovalFailed?)scanParam.ActionOnVirusRemovalFailed;
            t.ActionOnInfectedArchive = (ScanParamActionOnInfectedArchive?)scanParam.ActionOnInfectedArchive;
            t.Engines = (ScanParamEngines?)scanParam.Engines;
            t.FileType = (ScanParamFileType?)scanParam.FileType;
            t.ScanArchives = scanParam.ScanArchives;
            t.UseHeuristic = scanParam.UseHeuristic;
            return t;
        }

        /// <summary>
        /// Reads all eleven settings from the jobs form, so a round trip through
        /// ConvertToJobsScanParam keeps every value, nulls included.
        /// </summary>
        public static ScanParam Convert(JobContract source)
        {
            var destination = new ScanParam();
            destination.ActionOnVirus = (ScanParamActionOnVirus?)source.ActionOnVirus;
            destination.ActionOnVirusRemovalFailed = (ScanParamActionOnVirusRemovalFailed?)source.ActionOnVirusRemovalFailed;
            destination.ActionOnInfectedArchive = (ScanParamActionOnInfectedArchive?)source.ActionOnInfectedArchive;
            destination.Engines = (ScanParamEngines?)source.Engines;
            destination.FileType = (ScanParamFileType?)source.FileType;
            destination.ScanArchives = source.ScanArchives;
            destination.UseHeuristic = source.UseHeuristic;
            destination.ScanDialer = source.ScanDialer;
            destination.ScanEmailArchives = source.ScanEmailArchives;
            destination.ScanMbr = source.ScanMbr;
            destination.ScanRootkits = source.ScanRootkits;
            return destination;
        }

        /// <summary>
        /// Builds the same eleven-field mapping as ConvertToJobsScanParam, but as a static method;
        /// source must not be null.
        /// </summary>
        public static JobContract Convert(ScanParam source)
        {
            var sp = new JobContract();
            sp.ActionOnVirus = (int?)source.ActionOnVirus;
            sp.ActionOnVirusRemovalFailed = (int?)source.ActionOnVirusRemovalFailed;
            sp.ActionOnInfectedArchive = (int?)source.ActionOnInfectedArchive;
            sp.Engines = (int?)source.Engines;
            sp.FileType = (int?)source.FileType;
            sp.ScanArchives = source.ScanArchives;
            sp.UseHeuristic = source.UseHeuristic;
            sp.ScanDialer = source.ScanDialer;
            sp.ScanEmailArchives = source.ScanEmailArchives;
            sp.ScanMbr = source.ScanMbr;
            sp.ScanRootkits = source.ScanRootkits;
            return sp;
        }
    }
}
