/*
 * Describes the GetTechnologyCache reply: a list of technologies, each identified by a Guid with
 * activated and capability counts, plus a security flag and report text.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = Constant.DefaultContractNamespace)]
    public class Technology
    {
        [DataMember]
        public int ActivatedCount { get; set; }

        [DataMember]
        public int CapabilityCount { get; set; }

        [DataMember]
        public Guid Guid { get; set; }
    }

    [DataContract(Namespace = Constant.DefaultContractNamespace)]
    public class TechnologyCache
    {
        /// <summary>
        /// DataContractSerializer skips constructors, so a deserialized reply that omits the list
        /// leaves Technologies null; the empty list only applies to instances created in code.
        /// </summary>
        public TechnologyCache()
        {
            Technologies = new List<Technology>();
        }

        [DataMember]
        public List<Technology> Technologies { get; set; }

        [DataMember]
        public bool? IsMinimumNumberOfClientsSecure { get; set; }

        [DataMember]
        public string ProtectionTechnologyReport { get; set; }
    }
}
