/*
 * Data contract for one anti-ransomware whitelist entry, keyed by an int ID and describing a file
 * by name, hash and virus name with its creation time. Members have no explicit Name, so renaming
 * a property changes its element name and breaks existing clients.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
    using System;
    using System.Runtime.Serialization;


    [DataContractAttribute(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AntiRansomwareWhitelistItem
    {
        [DataMemberAttribute]
        public DateTime Created
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public string FileName
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public string Hash
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public int ID
        {
            get;
            set;
        }

        [DataMemberAttribute]
        public string VirusName
        {
            get;
            set;
        }

        /// <summary>
        /// This is nullable, so an entry can travel without a tenant. EmitDefaultValue is left at
        /// true, so a null is written as an explicit nil element.
        /// </summary>
        [DataMemberAttribute]
        public long? TenantId
        {
            get;
            set;
        }
    }
}
