/*
 * License details for a tenant: password, user and an MmsGuid string, with a static Convert that
 * reads them from the server's GetLicenseInfoForTenantResult.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
    using System.Runtime.Serialization;

    [DataContract]
    public class LicenseResult
    {
        [DataMember]
        public string LicensePassword { get; set; }

        [DataMember]
        public string LicenseUser { get; set; }

        [DataMember]
        public string MmsGuid { get; set; }

        /// <summary>
        /// Copies the three fields one to one; a null value throws NullReferenceException.
        /// </summary>
        public static LicenseResult Convert(GetLicenseInfoForTenantResult value)
        {
            return new LicenseResult
            {
                LicensePassword = value.LicensePassword,
                LicenseUser = value.LicenseUser,
                MmsGuid = value.MmsGuid
            };
        }
    }
}
