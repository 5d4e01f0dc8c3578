/*
 * Numbers ten names from 0 to 9, ID through LinuxSambaClients, with no Meta names; NetgroupId is
 * 1.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    [Serializable]
    public enum ColumnLicensehistory
    {
        ID,
        NetgroupId,
        UtcDateTime,
        TotalActiveClients,
        ActiveDesktopClients,
        ActiveMobileClients,
        ActiveExchangeClients,
        LinuxEmailGateways,
        LinuxWebGateways,
        LinuxSambaClients
    }
}
