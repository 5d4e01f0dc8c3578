using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    /// <summary>
    /// Settings that describe their changes as audit entries for the server log.
    /// </summary>
    public interface ISettingsWithAuditing
    {
        int GroupNetgroupId { get; }

        IEnumerable<AuditingData> GetAuditingData();
    }
}
