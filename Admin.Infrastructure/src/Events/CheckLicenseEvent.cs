/*
 * Wraps a list of server names, keeping the caller's list reference rather than a copy, and leaves
 * the property publicly settable.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class CheckLicenseEvent
    {
        public List<string> Server { get; set; }

        public CheckLicenseEvent(List<string> server)
        {
            this.Server = server;
        }
    }
}
