/*
 * Describes a netgroup with its name, comment, Active Directory flag, subnet server and OS and
 * service pack details. The OS properties are named differently from those in ClientOverviewItem
 * and Node, for example OSVMajor against OsMajorVersion, so their elements differ and the values
 * cannot be matched by name.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    /// <summary>
    /// Contract for netgroup item
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class NetgroupItem
    {
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public bool IsInActiveDirectory { get; set; }
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// The only nullable OS field in this contract, so missing flags are sent as null; the
        /// other OS integers default to 0.
        /// </summary>
        [DataMember]
        public int? OSFlags { get; set; }
        [DataMember]
        public int OSProductType { get; set; }
        [DataMember]
        public int OSSuiteMask { get; set; }
        [DataMember]
        public int OSVMajor { get; set; }
        [DataMember]
        public int OSVMinor { get; set; }
        /// <summary>
        /// A string, while the version parts above are ints, so a build number can hold any text.
        /// </summary>
        [DataMember]
        public string OsBuildNumber { get; set; }
        [DataMember]
        public int PlatformId { get; set; }
        [DataMember]
        public string ServicePackInfo { get; set; }
        [DataMember]
        public int ServicePackMajorVersion { get; set; }
        [DataMember]
        public int ServicePackMinorVersion { get; set; }
        [DataMember]
        public string SubnetServer { get; set; }
        [DataMember]
        public string SystemVersion { get; set; }
        [DataMember]
        public string OsFeatureVersion { get; set; }
        [DataMember]
        public bool FoundMatchingFeatureVersion { get; set; }
    }
}
