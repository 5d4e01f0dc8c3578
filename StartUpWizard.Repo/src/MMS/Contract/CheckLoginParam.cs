/*
 * Carries the credentials sent to the admin service's CheckLogin operation. The data contract
 * fixes each element name and the order UserName, Password, WinAuth, MasterAdmin, so changing a
 * Name or Order changes the wire format the server must read.
 */
namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(Namespace = Constant.DefaultContractNamespace, Name = "CheckLoginParamContract")]
    public sealed class CheckLoginParam : IExtensibleDataObject
    {
        #region Properties

        /// <summary>
        /// Keeps elements the contract does not know, so they survive a round trip;
        /// Browsable(false) hides it from property grids.
        /// </summary>
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Is "Master" Account ?
        /// </summary>
        [DataMember(Order = 4, Name = "MasterAdmin")]
        public bool IsMasterAdmin
        {
            get;
            set;
        }

        [DataMember(Order = 2, Name = "Password")]
        public string Password
        {
            get;
            set;
        }

        [DataMember(Order = 1, Name = "UserName")]
        public string UserName
        {
            get;
            set;
        }

        [DataMember(Order = 3, Name = "WinAuth")]
        public bool WinAuth
        {
            get;
            set;
        }

        #endregion
    }
}
