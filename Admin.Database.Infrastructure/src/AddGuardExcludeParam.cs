/*
 * Data contract carrying one exclude string and the netgroup ids, as an IDsParam, that it applies
 * to.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AddGuardExcludeParam
    {
        [DataMember]
        public string Exclude { get; set; }

        [DataMember]
        public IDsParam NetgroupIds { get; set; }
    }
}
