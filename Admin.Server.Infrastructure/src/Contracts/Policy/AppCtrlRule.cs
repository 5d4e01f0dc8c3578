/*
 * Describes one application control rule: how the application is identified (name, path, hash,
 * Md5, vendor, product, version and version range), the policy and use case it relates to, and its
 * change flags. Rules nest because Excludes holds further rules of the same type, so a serialized
 * rule forms a tree.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AppCtrlRule
    {
        /// <summary>
        /// Added, Deleted and IsUndef are independent booleans, and nothing here stops more than
        /// one of them from being true at once.
        /// </summary>
        [DataMember]
        public bool Added { get; set; }
        [DataMember]
        public string ApplicationName { get; set; }
        [DataMember]
        public string ApplicationPath { get; set; }
        [DataMember]
        public int ApplicationSubPath { get; set; }
        [DataMember]
        public string Copyright { get; set; }
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        public string Description { get; set; }
        /// <summary>
        /// A null list and an empty list are distinct on the wire, and each child rule may again
        /// carry its own Excludes.
        /// </summary>
        [DataMember]
        public List<AppCtrlRule> Excludes { get; set; }
        [DataMember]
        public string Hash { get; set; }
        [DataMember]
        public bool IsDefinedForSelectedNetgroupId { get; set; }
        [DataMember]
        public bool IsUndef { get; set; }
        [DataMember]
        public int ListMode { get; set; }
        [DataMember]
        public string Md5 { get; set; }
        [DataMember]
        public int ParentPolicyId { get; set; }
        [DataMember]
        public string PolicyName { get; set; }
        [DataMember]
        public string Product { get; set; }
        [DataMember]
        public string ProductName { get; set; }
        [DataMember]
        public int UseCase { get; set; }
        [DataMember]
        public string Vendor { get; set; }
        [DataMember]
        public string Version { get; set; }
        [DataMember]
        public string VersionEnd { get; set; }
        [DataMember]
        public string VersionStart { get; set; }
    }
}
