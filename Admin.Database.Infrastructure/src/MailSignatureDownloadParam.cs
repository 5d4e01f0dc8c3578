/*
 * Holds the download mode and interval for mail signature downloads, with a copy constructor,
 * defaults and a check for an undefined mode.
 */
using System.Runtime.Serialization;
using ClientParamEMailOptionsModusDLType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientParamEMailOptionsModusDLType;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract()]
    public sealed class MailSignatureDownloadParam
    {
        [DataMember()]
        public ClientParamEMailOptionsModusDLType? ModusDL { get; set; }

        [DataMember()]
        public int? IntervalDL { get; set; }

        public MailSignatureDownloadParam() { }

        public MailSignatureDownloadParam(MailSignatureDownloadParam other)
        {
            // A null source leaves both values null.
            if (other != null)
            {
                ModusDL = other.ModusDL;
                IntervalDL = other.IntervalDL;
            }
        }

        /// <summary>
        /// Both values are set, so HasUndef is false on the default.
        /// </summary>
        public static MailSignatureDownloadParam GetDefault()
        {
            return new MailSignatureDownloadParam
            {
                IntervalDL = 1,
                ModusDL = ClientParamEMailOptionsModusDLType.Auto
            };
        }

        [System.Xml.Serialization.XmlIgnore()]
        [System.Runtime.Serialization.IgnoreDataMemberAttribute()]
        public bool HasUndef
        {
            get
            {
                // Only ModusDL is tested: an instance with ModusDL set and IntervalDL null reports
                // false.
                return ModusDL == null;
            }
        }
    }
}
