using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Thrown to the console when a request to a server failed; carries the server and the error.
    /// </summary>
    public sealed class MmsException : Exception
    {
        public MmsException(string server, MmsRequestErrorDto error)
            : base(error.Error + ": " + server, error.Exception)
        {
            Server = server;
            MmsRequestErrorDto = error;
        }

        public string Server { get; }

        public MmsRequestErrorDto MmsRequestErrorDto { get; }
    }
}
