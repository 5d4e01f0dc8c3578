namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Holds the CheckLogin reply. Its members set no explicit Name or Order, so the serializer
    /// uses the property names and orders them alphabetically; renaming a property therefore
    /// changes the wire format.
    /// </summary>
    [DataContract(Namespace = Constant.DefaultContractNamespace, Name = "CheckLoginResultContract")]
    public sealed class CheckLoginResult : IExtensibleDataObject
    {
        #region Properties

        /// <summary>
        /// Nullable, so a reply that leaves out the code reads as null instead of zero.
        /// </summary>
        [DataMember]
        public int? ErrorCode
        {
            get;
            set;
        }

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        [DataMember]
        public bool Result
        {
            get;
            set;
        }

        [DataMember]
        public int Rights
        {
            get;
            set;
        }

        [DataMember]
        public string Token
        {
            get;
            set;
        }

        [DataMember]
        public string TenantName
        {
            get;
            set;
        }

        [DataMember]
        public long? TenantId
        {
            get;
            set;
        }

        #endregion
    }
}
