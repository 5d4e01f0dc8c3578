/*
 * Data contract pairing a comment text with its date. The date is non-nullable, so an unsent value
 * becomes DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;


namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class CommentItem
    {
        [DataMember]
        public DateTime CommentDate { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
