/*
 * Data contract asking whether an action GUID is set on the named server.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class IsActionGuidSetParam
    {
        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public Guid ActionGuid { get; set; }
    }
}
