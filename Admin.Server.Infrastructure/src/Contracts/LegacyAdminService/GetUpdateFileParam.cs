/*
 * Requests one update file by name within a numeric Type, as GetUpdateFileParamContract.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms", Name = "GetUpdateFileParamContract")]
    public sealed class GetUpdateFileParam : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// Order 2 places FileName after Type on the wire even though it is declared first.
        /// </summary>
        [DataMember(Order = 2, Name = "FileName")]
        public string FileName { get; set; }

        [DataMember(Order = 1, Name = "Type")]
        public int Type { get; set; }
    }
}
