/*
 * Wraps the single Guid returned for a client search.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class SearchClientsResult
    {
        [DataMember]
        public Guid Guid { get; set; }
    }
}
