/*
 * Server state reply named GetServerStateResultContract, written as State, Error, Details by
 * Order.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    /// <summary>
    /// Unlike its sibling contracts it is not sealed, so a derived contract may add members; the
    /// serializer writes those after these.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "GetServerStateResultContract")]
    public class GetServerStateResult : IExtensibleDataObject
    {
        [DataMember(Order = 3, Name = "Details")]
        public string Details { get; set; }

        [DataMember(Order = 2, Name = "Error")]
        public string Error { get; set; }

        #region IExtensibleDataObject Members

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        [DataMember(Order = 1, Name = "State")]
        public int State { get; set; }
    }
}
