/*
 * Two generic serializable wrappers: one pairs a payload with the server names it targets, and the
 * other pairs a payload with netgroup IDs plus paging values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ServerSettingsContainer<T>
    {        
        [DataMember]
        public List<String> ServerNames
        {
               get;set;
        }

        [DataMember]
        public T Param
        {
               get;set;
        }
    }

    [DataContract]
    public class NetgroupPagingContainer<T>
    {
        /// <summary>
        /// Nullable, so a request can leave the page size unset, while PageIndex is a plain int and
        /// defaults to 0.
        /// </summary>
        [DataMember]
        public int? PageSize
        {
            get; set;
        }

        [DataMember]
        public int PageIndex
        {
            get;
            set;
        }

        [DataMember]
        public IDsParam NetgroupIDs
        {
            get;set;
        }

        [DataMember]
        public T Payload
        {
            get; set;
        }
    }

}
