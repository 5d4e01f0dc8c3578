/*
 * Data contract carrying a list of login entries together with a language, a test-links flag and a
 * flag marking the caller as master admin.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class AddLoginsParam
    {
        [DataMember]
        public List<LoginData> Logins { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public bool UseTestLinks { get; set; }

        [DataMember]
        public bool IsMasterAdmin { get; set; }
    }
}
