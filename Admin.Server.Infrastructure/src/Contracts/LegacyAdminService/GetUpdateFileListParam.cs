/*
 * Asks the legacy admin service for the update files of a given numeric Type, sent as
 * GetUpdateFileListParamContract. ExtensionData preserves elements it does not declare.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "GetUpdateFileListParamContract")]
    public sealed class GetUpdateFileListParam : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        [DataMember(Order = 1, Name = "Type")]
        public int Type { get; set; }
    }
}
