/*
 * Defines the empty request contract for the server-state query: it has no fields of its own, and
 * any members a peer sends that this type does not know are kept in ExtensionData so they survive
 * a round trip.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract
{
    /// <summary>
    /// The contract name and namespace set here, not the class name, are what appear on the wire,
    /// so renaming the class is harmless but changing these values changes the contract.
    /// </summary>
    [DataContract(Namespace = "http://contracts.fabrikam.example/mms", Name = "GetServerStateParamContract")]
    public sealed class GetServerStateParam : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        /// <summary>
        ///     Gets or sets the extension data.
        /// </summary>
        /// <value>
        ///     The extension data.
        /// </value>
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
