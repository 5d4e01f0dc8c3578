/*
 * Reply to a login check, named CheckLoginResultContract, carrying the outcome, rights, an error
 * code, a token and tenant data.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "CheckLoginResultContract")]
    public sealed class CheckLoginResult : IExtensibleDataObject
    {
        /// <summary>
        /// No member uses Order 3, so the wire sequence is Result, Rights, ErrorCode, Token,
        /// TenantName, TenantId; an element sent at that slot would land in ExtensionData.
        /// </summary>
        [DataMember(Order = 4, Name = "ErrorCode")]
        public int? ErrorCode { get; set; }

        [DataMember(Order = 1, Name = "Result")]
        public bool Result { get; set; }

        [DataMember(Order = 2, Name = "Rights")]
        public int Rights { get; set; }

        [DataMember(Order = 5, Name = "Token")]
        public string Token { get; set; }

        [DataMember(Order = 6, Name = "TenantName")]
        public string TenantName { get; set; }

        [DataMember(Order = 7, Name = "TenantId")]
        public long? TenantId { get; set; }

        #region IExtensibleDataObject Members

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
