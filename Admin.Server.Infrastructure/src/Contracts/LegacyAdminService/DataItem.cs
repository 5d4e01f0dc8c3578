/*
 * Name, type and value triple for the legacy admin service, with a ToString for diagnostics.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class DataItem : IExtensibleDataObject
    {
        [DataMember] public string Name { get; set; }

        [DataMember] public int Type { get; set; }

        [DataMember] public string Value { get; set; }

        /// <summary>
        /// Concatenation turns null into an empty string, so Name null, Type 3 and Value "x" give
        /// "Name: , Type: 3, Value: x".
        /// </summary>
        public override string ToString()
        {
            return "Name: " + Name + ", Type: " + Type + ", Value: " + Value;
        }

        #region IExtensibleDataObject Members

        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
