/*
 * One scan job log entry with its ID, server, job ID, date, text, file counts and return state,
 * implementing IJobDetailItem. Convert builds one from the server-side ScanJobLogItem and takes
 * the server name as a separate argument.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ScanJobLogItem : IJobDetailItem
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Built from ServerName and ID on the first read and cached, so later changes to either
        /// property are not reflected; it is left out of both data contract and XML serialization.
        /// </summary>
        [XmlIgnore, IgnoreDataMember]
        public IDParam IDParam
        {
            get
            {
                return _idParam
                    ?? (_idParam = new IDParam(this.ServerName, this.ID)).Value;
            }
        }

        [DataMember]
        public int JobID { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public String Content { get; set; }

        [DataMember]
        public int ScannedFiles { get; set; }

        [DataMember]
        public int SuspectFiles { get; set; }

        [DataMember]
        public int InfectedFiles { get; set; }

        [DataMember]
        public TabJob.State ReturnStatus { get; set; }

        /// <summary>
        /// Null until IDParam is first read, including on a freshly deserialized object.
        /// </summary>
        private IDParam? _idParam;

        /// <summary>
        /// Converts server data item into normal database item.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public static ScanJobLogItem Convert(Admin.Server.Infrastructure.Contracts.Jobs.ScanJobLogItem source, string serverName)
        {
            // Copies fields one to one. A missing source date becomes DateTimeEx.MinValue because
            // Date here is not nullable. The status is cast straight to TabJob.State, so a number
            // with no matching member passes through unchanged.
            var item = new ScanJobLogItem
            {
                ID = source.Id,
                ServerName = serverName,
                JobID = source.JobId,
                Date = source.Date ?? DateTimeEx.MinValue,
                ReturnStatus = (TabJob.State)source.ReturnStatus,
                ScannedFiles = source.ScannedFiles,
                SuspectFiles = source.SuspectFiles,
                InfectedFiles = source.InfectedFiles,
                Content = source.Content
            };

            return item;
        }
    }
}
