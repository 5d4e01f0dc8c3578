/*
 * Returns update file names as a list of strings under GetUpdateFileListResultContract.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "GetUpdateFileListResultContract")]
    public sealed class GetUpdateFileListResult : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// Comes back null, not empty, when the sender omits the element, so check it before use.
        /// </summary>
        [DataMember(Order = 1, Name = "Files")]
        public List<string> Files { get; set; }
    }
}
