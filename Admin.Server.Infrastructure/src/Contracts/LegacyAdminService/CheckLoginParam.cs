/*
 * Login request for the legacy admin service, sent under the contract name
 * CheckLoginParamContract. Explicit Order values put UserName first and Password second on the
 * wire, whatever the declaration order.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "CheckLoginParamContract")]
    public sealed class CheckLoginParam : IExtensibleDataObject
    {
        [DataMember(Order = 2, Name = "Password")]
        public string Password { get; set; }

        [DataMember(Order = 1, Name = "UserName")]
        public string UserName { get; set; }

        [DataMember(Order = 3, Name = "WinAuth")]
        public bool WinAuth { get; set; }

        /// <summary>
        /// Serialized under the element name MasterAdmin, not under the property name.
        /// </summary>
        [DataMember(Order = 4, Name = "MasterAdmin")]
        public bool IsMasterAdmin { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps incoming elements this contract does not declare, so they are written back when
        /// the object is serialized again.
        /// </summary>
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
