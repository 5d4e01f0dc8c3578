/*
 * Empty request contract named GetServerStateParamContract. It declares no data members and only
 * keeps unknown elements through ExtensionData.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "GetServerStateParamContract")]
    public sealed class GetServerStateParam : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
