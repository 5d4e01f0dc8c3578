/*
 * Plain class with no data contract attributes, pairing a server name with an AdminConfigDto.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    public class SetAdminConfigParam
    {
        public string ServerName { get; set; }

        public Admin.Server.Infrastructure.Contracts.Admin.AdminConfigDto AdminConfig { get; set; }
    }
}
