namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Holds the GetServerState reply: a numeric state plus optional detail and error text. Like
    /// the other contracts, it implements IExtensibleDataObject, so unknown elements are kept, and
    /// its member names come straight from the property names, so renaming one breaks
    /// deserialization.
    /// </summary>
    [DataContract(Namespace = Constant.DefaultContractNamespace, Name = "GetServerStateResultContract")]
    public sealed class GetServerStateResult : IExtensibleDataObject
    {
        #region Properties

        [DataMember]
        public string Details
        {
            get;
            set;
        }

        [DataMember]
        public string Error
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
        public int State
        {
            get;
            set;
        }

        #endregion
    }
}
