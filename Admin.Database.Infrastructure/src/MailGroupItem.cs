/*
 * Serializable mail group tied to a server, with conversions to and from the server's MailGroup
 * contract. Equals and GetHashCode work over the same fields. DeepClone builds a copy and then
 * clones AlertOptions into it. All three of these methods dereference AlertOptions, so it must be
 * set before any of them is called.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class MailGroupItem : IDeepCloneable<MailGroupItem>
    {
        private IDParam? _idParam;

        [DataMember]
        public int ID { get; set; }

        [XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam
        {
            get
            {
                // Creates the IDParam from ServerName and ID on the first read and then caches it;
                // later changes to either property do not alter it.
                return _idParam ?? (_idParam = new IDParam(ServerName, ID)).Value;
            }
        }

        [DataMember]
        public string Recipients { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsInUse { get; set; }

        [DataMember]
        public bool UseForAlertMessages { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public long? TenantId { get; set; }

        [DataMember]
        public string TenantName { get; set; }

        [DataMember]
        public MailAlertOptionsItem AlertOptions { get; set; }

        public MailGroupItem DeepClone()
        {
            // The copy of the other members comes from CloneValueTypes; whatever that put into
            // AlertOptions is overwritten on the next line by a clone of this item's options.
            MailGroupItem item = this.CloneValueTypes();
            item.AlertOptions = AlertOptions.DeepClone();
            return item;
        }

        public override bool Equals(object obj)
        {
            MailGroupItem other = obj as MailGroupItem;
            if (other == null)
                return false;

            // Same instance: equal without comparing any fields.
            if (ReferenceEquals(this, other))
                return true;

            // TenantId and TenantName are not compared, so two items that differ only in tenant
            // are equal; AlertOptions is compared through its own Equals.
            return ID == other.ID &&
                   Recipients == other.Recipients &&
                   Name == other.Name &&
                   IsInUse == other.IsInUse &&
                   UseForAlertMessages == other.UseForAlertMessages &&
                   ServerName == other.ServerName &&
                   AlertOptions.Equals(other.AlertOptions);
        }

        public override int GetHashCode()
        {
            // Uses the same fields that Equals compares, with AlertOptions contributing its own
            // hash code.
            return this.CalcHash(ID, Recipients, Name, IsInUse, UseForAlertMessages, ServerName, AlertOptions.GetHashCode());
        }

        /// <summary>
        /// Builds an item from the server contract; the serverName argument fills ServerName, and
        /// the alert settings go through MailAlertOptionsItem.Convert.
        /// </summary>
        public static MailGroupItem Convert(MailGroup value, string serverName)
        {
            return new MailGroupItem
            {
                Name = value.Name,
                ServerName = serverName,
                ID = value.Id,
                IsInUse = value.IsInUse,
                Recipients = value.Recipients,
                TenantId = value.TenantId,
                TenantName = value.TenantName,
                UseForAlertMessages = value.UseForAlertMessages,
                AlertOptions = MailAlertOptionsItem.Convert(value.ServerAlertSettings)
            };
        }

        public MailGroup Convert()
        {
            // When AlertOptions is missing, MailAlertOptionsItem defaults are used instead, so the
            // contract always receives alert settings; ServerName is not part of the MailGroup
            // built here.
            MailAlertOptionsItem settings = AlertOptions ?? MailAlertOptionsItem.GetDefaults();

            return new MailGroup
            {
                Name = Name,
                Id = ID,
                UseForAlertMessages = UseForAlertMessages,
                Recipients = Recipients,
                IsInUse = IsInUse,
                TenantId = TenantId,
                TenantName = TenantName,
                ServerAlertSettings = settings.Convert(),
            };
        }
    }
}
