/*
 * Data contract pairing a list of server names with the mail group items to add.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class AddMailGroupItemsParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }

        [DataMember]
        public List<MailGroupItem> MailGroupItems { get; set; }
    }
}
