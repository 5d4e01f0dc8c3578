using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// One call of a controller without a result, for the server named in Server.
    /// </summary>
    /// <typeparam name="TService">Controller the call is made on</typeparam>
    internal class TaskParam<TService>
    {
        internal string Server;

        internal Action<TService> Action;
    }

    /// <summary>
    /// One call of a controller with a result, for the server named in Server.
    /// </summary>
    /// <typeparam name="TService">Controller the call is made on</typeparam>
    /// <typeparam name="TResult">Type of the produced result value</typeparam>
    internal class TaskParam<TService, TResult>
    {
        internal string Server;

        internal Func<TService, TResult> Action;
    }
}
