/*
 * Base data contract of a report entry, shared by ReportItem and ExportReportItem. Every member
 * except Id is nullable or a reference type, so absent values arrive as null, while Id arrives as
 * 0. When a derived type is serialized, these base members are written before the derived type's
 * own.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public class BaseReportItem
    {
        [DataMember]
        public string ArchiveName { get; set; }

        [DataMember]
        public DateTime? Date { get; set; }

        [DataMember]
        public int? Error { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int? Sender { get; set; }

        [DataMember]
        public int? State { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string VirusName { get; set; }

        [DataMember]
        public int? SpamLevel { get; set; }

        [DataMember]
        public string EmailSenderAddress { get; set; }

        [DataMember]
        public CommentItem CommentItem { get; set; }

        [DataMember]
        public int Id { get; set; }
    }
}
