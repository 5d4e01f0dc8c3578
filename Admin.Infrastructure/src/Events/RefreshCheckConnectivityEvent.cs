/*
 * Carries one Retry flag that starts as true and can be changed after construction.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class RefreshCheckConnectivityEvent
    {
        public bool Retry { get; set; } = true;
    }
}
