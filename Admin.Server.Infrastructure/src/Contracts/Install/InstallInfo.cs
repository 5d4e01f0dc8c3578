/*
 * Status record for one install, sent as a data contract whose members serialize alphabetically
 * from Authorized to Status.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class InstallInfo
    {
        #region Public Properties

        [DataMember]
        public bool Authorized { get; set; }

        /// <summary>
        /// Component, ErrorCode and the two dates are nullable, so a receiver must handle missing
        /// values; the int and bool members fall back to zero or false instead.
        /// </summary>
        [DataMember]
        public int? Component { get; set; }

        [DataMember]
        public int? ErrorCode { get; set; }

        [DataMember]
        public bool HasLog { get; set; }

        [DataMember]
        public int InstallType { get; set; }

        [DataMember]
        public DateTime? LastChange { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }

        [DataMember]
        public DateTime? NextInstallationDate { get; set; }

        [DataMember]
        public int Status { get; set; }

        #endregion
    }
}
