using System;
using System.Collections.Generic;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Services
{
    public interface IConnectivityService
    {
        /// <summary>
        /// Checks the endpoints of the connected servers and hands the results to resultAction.
        /// </summary>
        void CheckServerConnectivityStatus(Action<IEnumerable<ServerEndpointConnectivity>> resultAction);
    }
}
