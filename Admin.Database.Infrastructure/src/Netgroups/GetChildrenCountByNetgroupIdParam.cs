/*
 * Carries an IDParam and a set of netgroup types, as a serializable data contract, for a
 * children-count lookup.
 */
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    /// <summary>
    /// Parameters for GetChildrenCountByNetgroupId method
    /// </summary>
    [DataContract]
    public sealed class GetChildrenCountByNetgroupIdParam
    {
        [DataMember]
        public IDParam param { get; set; }
        /// <summary>
        /// Any sequence may be assigned; the property keeps the caller's reference as given.
        /// </summary>
        [DataMember]
        public IEnumerable<NetgroupType> NetgroupTypes { get; set; }
    }
}
