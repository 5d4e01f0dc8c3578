/*
 * Serializable page of results of type T, together with the total count across all pages.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class PagedDataResult<T>
    {
        [DataMember]
        public List<T> PayLoad { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        public PagedDataResult()
        {
            // Starts with an empty list so that new results can be filled without a null check;
            // DataContractSerializer does not run this constructor when deserializing.
            PayLoad = new List<T>();
        }
    }
}
