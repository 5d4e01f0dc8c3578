using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ApplicationExtendedData
    {
        [DataMember]
        public string Checksum { get; set; }
        [DataMember]
        public string Copyright { get; set; }
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public string Vendor { get; set; }
        /// <summary>
        /// VersionStart and VersionEnd are plain strings, so any comparison between them is left to
        /// whoever reads them.
        /// </summary>
        [DataMember]
        public string VersionEnd { get; set; }
        [DataMember]
        public string VersionStart { get; set; }
    }
}
