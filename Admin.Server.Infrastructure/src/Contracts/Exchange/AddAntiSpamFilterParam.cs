using System.Collections.Generic;
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The add anti spam filterParam.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public class AddAntiSpamFilterParam
    {
        /// <summary>
        /// Gets or sets the ListEntries.
        /// </summary>
        [DataMember]
        public List<string> ListEntries { get; set; }
        /// <summary>
        /// Gets or sets the ListType.
        /// </summary>
        [DataMember]
        public TabExchangespamfilterlist.ListType ListType { get; set; }
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
