/*
 * Data contract naming a server and an array of its server domain ids for an AD group query.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class GetAllAdGroupsParam
    {
        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public int[] ServerDomainIds { get; set; }
    }
}
