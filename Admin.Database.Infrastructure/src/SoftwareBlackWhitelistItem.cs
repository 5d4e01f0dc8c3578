/*
 * One software blacklist or whitelist entry: match mask, vendor, product, version, description,
 * server, default flag, tenant and list type. ListType is the alias for
 * TabExchangespamfilterlist.ListType set in the usings. IDParam gives the server and ID as a
 * lazily cached key, and DeepClone hands the copying to the CloneValueTypes helper.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using ListType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabExchangespamfilterlist.ListType;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class SoftwareBlackWhitelistItem : IDeepCloneable<SoftwareBlackWhitelistItem>
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public SoftwareMatchMask MatchMask { get; set; }

        [DataMember]
        public string Vendor { get; set; }

        [DataMember]
        public string Product { get; set; }

        [DataMember]
        public string ProductVersion { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public bool IsDefault { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public ListType ListType { get; set; }

        /// <summary>
        /// Cached on the first read from ServerName and ID, so later edits to those properties
        /// leave the cached key unchanged; it is not serialized.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IDParam IDParam
        {
            get
            {
                return _idParam
                    ?? (_idParam = new IDParam(this.ServerName, this.ID)).Value;
            }
        }

        private IDParam? _idParam;

        public SoftwareBlackWhitelistItem DeepClone()
        {
            return this.CloneValueTypes();
        }
    }
}
