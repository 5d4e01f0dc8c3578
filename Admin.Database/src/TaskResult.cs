using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Base-Class to store the envolved Server names to task results
    /// </summary>
    /// <typeparam name="TResult">Type of the produced result value</typeparam>
    internal class TaskResult<TResult>
    {
        /// <summary>
        /// Server name of the client
        /// </summary>
        internal readonly string Server;

        internal TResult Value;

        internal bool ThrowError;

        public TaskResult(string server)
        {
            this.Value = default(TResult);
            this.Server = server;
            // ThrowError starts as true, so callers must clear it explicitly. Value stays
            // default(TResult) until a result is assigned.
            this.ThrowError = true;
        }
    }

    internal class TaskResult
    {
        /// <summary>
        /// Server name of the client
        /// </summary>
        internal readonly string Server;

        internal bool ThrowError;

        public TaskResult(string server)
        {
            this.Server = server;
            // Same default as the generic form: errors are thrown unless ThrowError is cleared.
            this.ThrowError = true;
        }
    }
}
