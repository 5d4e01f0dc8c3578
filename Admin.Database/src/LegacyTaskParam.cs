using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// One call of the main (legacy) admin service for the server named in Server.
    /// </summary>
    /// <typeparam name="TResult">Type of the produced result value</typeparam>
    internal class LegacyTaskParam<TResult>
    {
        internal string Server;

        internal Func<IMmsServiceAdminWcfController, TResult> Action;
    }
}
