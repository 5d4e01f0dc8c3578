/*
 * Serializable argument pairing one software black or white list entry with the names of the
 * servers it targets.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AddSoftwareBlackWhitelistParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }
        [DataMember]
        public SoftwareBlackWhitelistItem Item { get; set; }
    }
}
