/*
 * Returns the string items listed for one machine name, together with an error value of the
 * imported BrowseClientResultError type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
    using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Exchange
{
    [DataContract]
    public sealed class GetExchangeMailboxResult
    {
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// New instances start with an empty list. The data contract serializer does not run field
        /// initializers, though, so a deserialized result whose data lacks Items has null here.
        /// </summary>
        [DataMember]
        public List<string> Items { get; set; } = new();

        [DataMember]
        public BrowseClientResultError Error { get; set; }
    }
}
