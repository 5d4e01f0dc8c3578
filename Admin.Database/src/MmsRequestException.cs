using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Thrown inside ServiceManager when a server cannot be reached or refuses the login; the
    /// worker turns it into its error code.
    /// </summary>
    internal sealed class MmsRequestException : Exception
    {
        internal MmsRequestException(MmsRequestError error, string server)
            : base(error + ": " + server)
        {
            Error = error;
        }

        internal MmsRequestError Error { get; }
    }
}
