using System;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Outcome of one call: the error code and the exception it came from, if any.
    /// </summary>
    public sealed class MmsRequestErrorDto
    {
        public MmsRequestError Error { get; set; }

        public Exception Exception { get; set; }
    }
}
