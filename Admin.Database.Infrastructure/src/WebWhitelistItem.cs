/*
 * Describes one URL whitelist entry as a data contract. IDParam is built lazily from ServerName
 * and ID, cached in _idParam, and kept out of both serializations. TenantName has no DataMember
 * attribute, so the data contract serializer leaves it out. The copy constructor copies each
 * settable property but not the cache, so a copy builds its own IDParam on first read.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class WebWhitelistItem
    {
        [DataMember]
        public Int32 ID { get; set; }

        [DataMember]
        [XmlIgnore]
        public String ServerName { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam
        {
            // The first read fixes the value. If ID is 5 when IDParam is first read and is later
            // set to 6, IDParam still holds the value built from 5.
            get { return this._idParam ?? (this._idParam = new IDParam(ServerName, ID)).Value; }
        }

        [DataMember]
        public String Description { get; set; }

        [DataMember]
        public DateTime? DateAdded { get; set; }

        [DataMember]
        public String Url { get; set; }

        [DataMember]
        public Int64? TenantId { get; set; }

        public String TenantName { get; set; }

        private IDParam? _idParam;

        public WebWhitelistItem()
        {
        }

        public WebWhitelistItem(WebWhitelistItem other)
        {
            // A null other leaves every property at its default.
            if (other == null) return;
            this.ID = other.ID;
            this.ServerName = other.ServerName;
            this.Description = other.Description;
            this.DateAdded = other.DateAdded;
            this.Url = other.Url;
            this.TenantId = other.TenantId;
            this.TenantName = other.TenantName;
        }
    }
}
