/*
 * Data contract grouping mail settings, signature download settings, mail port options and an HTTP
 * port so they travel as one object. The copy constructor builds each nested part as a new
 * instance through that part's own copy constructor. GetDefault composes each part's own default.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class EMailSettings
    {
        #region [ Properties ]

        [DataMember]
        [CompareProperties]
        public MailParam MailSettings { get; set; }

        [DataMember]
        [CompareProperties]
        public MailSignatureDownloadParam MailSignatureDownloadSettings { get; set; }

        [DataMember]
        [CompareProperties]
        public MailPortViewOptions MailPortSettings { get; set; }

        [DataMember] 
        public string HttpPort { get; set; }

        #endregion
        
        public EMailSettings()
        {
        }

        public EMailSettings(EMailSettings other)
        {
            // A null source leaves all four members null rather than throwing.
            if (other != null)
            {
                // The source's part is passed as is, even when it is null, so handling a null part
                // is up to each part's constructor.
                MailSettings = new MailParam(other.MailSettings);
                MailSignatureDownloadSettings = new MailSignatureDownloadParam(other.MailSignatureDownloadSettings);
                MailPortSettings = new MailPortViewOptions(other.MailPortSettings);
                HttpPort = other.HttpPort;
            }
        }
        
        /// <summary>
        /// HttpPort is not set here, so the default leaves it null.
        /// </summary>
        public static EMailSettings GetDefault()
        {
            return new EMailSettings
            {
                MailSettings = MailParam.GetDefault(),
                MailSignatureDownloadSettings = MailSignatureDownloadParam.GetDefault(),
                MailPortSettings = MailPortViewOptions.GetDefault(false)
            };
        }
    }

}
