/*
 * Request contract for the patch signature list. NetgroupIds names the client groups, and each
 * Visible flag asks the server to fill one matching column of PatchSignatureDto.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching
{
    /// <summary>
    /// Selects the patches of the given client groups. The Visible flags name the columns the
    /// server fills.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class PatchSignaturesParam
    {
        [DataMember]
        public List<int> NetgroupIds { get; set; }

        [DataMember]
        public bool TitleVisible { get; set; }

        [DataMember]
        public bool DescriptionVisible { get; set; }

        [DataMember]
        public bool HyperlinkVisible { get; set; }

        [DataMember]
        public bool LanguageVisible { get; set; }

        [DataMember]
        public bool LicenseUrlVisible { get; set; }

        [DataMember]
        public bool MD5Visible { get; set; }

        [DataMember]
        public bool PlatformVisible { get; set; }

        [DataMember]
        public bool ArchitectureVisible { get; set; }

        /// <summary>
        /// Unlike the flags above, ExcludeDeprecated names no column of PatchSignatureDto.
        /// </summary>
        [DataMember]
        public bool ExcludeDeprecated { get; set; }
    }
}
