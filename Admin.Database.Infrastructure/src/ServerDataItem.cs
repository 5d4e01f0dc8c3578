/*
 * Generic data contract that pairs a payload of type T with a list of server names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ServerDataItem<T>
    {
        [DataMember]
        public List<String> ServerNames { get; set; }

        [DataMember]
        public T Data { get; set; }
    }
}
