/*
 * Plain counters of clients that are offline, online, have sync problems or are not authorized,
 * all starting at zero.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic
{
    public class ClientStateStatistics
    {
        public int Offline { get; set; }

        public int Online { get; set; }

        public int SyncProblems { get; set; }

        public int NotAuthorized { get; set; }
    }
}
