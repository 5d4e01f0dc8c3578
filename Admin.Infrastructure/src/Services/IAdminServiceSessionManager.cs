/*
 * Gives access to the database RequestManager and registers or unregisters the session, optionally
 * against test links.
 */
using Dalnolio.AntiVirus.Business.Admin.Database;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    public interface IAdminServiceSessionManager
    {
        RequestManager GetDb();

        void Register(bool useTestLinks);

        void Unregister();
    }
}
