/*
 * Carries one restore job between the contract type of the server API and this database layer,
 * serialized as a data contract. The static Convert builds an item from a contract plus the name
 * of the server it came from, and the instance Convert maps back but does not carry ServerName.
 * Clone copies an item with a new file list but a shared Tenant. IDParam and NameParam are
 * computed on first read from ServerName together with ID or MachineName and then cached, so those
 * properties need their values before either is read.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;
using System.Collections.Generic;
using System.Linq;
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using RestoreJobContract = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs.RestoreJob;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class RestoreJobItem
    {
        /// <summary>
        /// These defaults apply only when the constructor runs; DataContractSerializer creates
        /// objects without calling it, so after deserialization RestoreFiles comes from the
        /// serialized data.
        /// </summary>
        public RestoreJobItem()
        {
            this.Param = TabRestorejob.Param.Restorejob;
            this.RestoreFiles = new List<RestoreFile>();
        }
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string ServerName { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        #region IDGenerator

        /// <summary>
        /// Cache for IDParam; it is not a data member, so it starts empty on a deserialized or
        /// cloned item.
        /// </summary>
        private IDParam? _idParam;

        [System.Xml.Serialization.XmlIgnore]
        [IgnoreDataMember]
        public IDParam IDParam
        {
            get
            {
                // The assignment inside ?? fills the cache on the first read and .Value unwraps
                // it; once cached, later changes to ServerName or ID are not reflected.
                return this._idParam ?? (this._idParam = new IDParam(this.ServerName, this.ID)).Value;
            }
        }

        private NameParam? _nameParam;

        [System.Xml.Serialization.XmlIgnore]
        [IgnoreDataMember]
        public NameParam NameParam
        {
            get
            {
                // Same caching as IDParam, built from ServerName and MachineName.
                return this._nameParam ?? (this._nameParam = new NameParam(this.ServerName, this.MachineName)).Value;
            }
        }

        #endregion

        [DataMember]
        public int? BackupId { get; set; }

        [DataMember]
        public TabRestorejob.Options Options { get; set; }

        [DataMember]
        public string RestorePath { get; set; }

        [DataMember]
        public List<RestoreFile> RestoreFiles { get; set; }

        [DataMember]
        public DateTime? TimeStampFinished { get; set; }

        [DataMember]
        public string Summary { get; set; }
        [DataMember]
        public TabRestorejob.Param Param { get; set; }
        [DataMember]
        public TabRestorejob.Result Result { get; set; }
        [DataMember]
        public string JobName { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public int? JobID { get; set; }

        [DataMember]
        public int DbId { get; set; }
        [DataMember]
        public TenantItem Tenant { get; set; }

        /// <summary>
        /// ServerName comes only from the serverName argument, and the same name is passed to
        /// TenantItem.Convert. Each RestoreFile is converted into a new list; a null
        /// value.RestoreFiles makes Select throw ArgumentNullException.
        /// </summary>
        public static RestoreJobItem Convert(RestoreJobContract value, string serverName)
        {
            return new RestoreJobItem
            {
                ServerName = serverName,
                ID = value.Id,
                DbId = value.DbId,
                Comment = value.Comment,
                MachineName = value.MachineName,
                Param = value.Param,
                BackupId = value.BackupId,
                JobID = value.JobId,
                JobName = value.JobName,
                Options = value.Options,
                RestoreFiles = value.RestoreFiles.Select(file => RestoreFile.Convert(file)).ToList(),
                RestorePath = value.RestorePath,
                Result = value.Result,
                Summary = value.Summary,
                TimeStampFinished = value.TimeStampFinished,
                Tenant = TenantItem.Convert(value.Tenant, serverName)
            };
        }

        /// <summary>
        /// Reverse of the static Convert. ServerName is not set on the contract, and Tenant goes
        /// through TenantItem's explicit conversion to TenantContract. RestoreFiles must not be
        /// null.
        /// </summary>
        public RestoreJobContract Convert()
        {
            return new RestoreJobContract
            {
                Id = this.ID,
                DbId = this.DbId,
                MachineName = this.MachineName,
                Comment = this.Comment,
                RestoreFiles = this.RestoreFiles.Select(file => file.Convert()).ToList(),
                Param = this.Param,
                JobName = this.JobName,
                BackupId = this.BackupId,
                JobId = this.JobID,
                Options = this.Options,
                Summary = this.Summary,
                TimeStampFinished = this.TimeStampFinished,
                Result = this.Result,
                RestorePath = this.RestorePath,
                Tenant = (TenantContract)this.Tenant
            };
        }

        /// <summary>
        /// Plain values are copied, RestoreFiles gets new RestoreFile objects that carry only DBID
        /// and FileName, and Tenant is shared by reference, so changes to the tenant show in both
        /// items. The cached IDParam and NameParam are not copied and are rebuilt on first read.
        /// </summary>
        public RestoreJobItem Clone()
        {
            return new RestoreJobItem()
            {
                ID = this.ID,
                DbId = this.DbId,
                ServerName = this.ServerName,
                MachineName = this.MachineName,
                BackupId = this.BackupId,
                Options = this.Options,
                RestorePath = this.RestorePath,
                RestoreFiles = new List<RestoreFile>(this.RestoreFiles.Select(r => new RestoreFile { DBID = r.DBID, FileName = r.FileName }).ToList() ?? new List<RestoreFile>()),
                TimeStampFinished = this.TimeStampFinished,
                Summary = this.Summary,
                Param = this.Param,
                Result = this.Result,
                JobName = this.JobName,
                Comment = this.Comment,
                JobID = this.JobID,
                Tenant = this.Tenant
            };
        }
    }
}
