/*
 * Tabular query reply holding rows as string arrays, an int error code and a list of string-to-int
 * pairs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    /// <summary>
    /// A struct, so default(QueryResult) has null lists and Error 0, and copies share the same list
    /// instances.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public struct QueryResult : IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public List<string[]> Result { get; set; }

        [DataMember(Order = 2)]
        public int Error { get; set; }

        [DataMember(Order = 3)]
        public List<KeyValuePair<string, int>> Mapping { get; set; }

        #region IExtensibleDataObject Members
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
