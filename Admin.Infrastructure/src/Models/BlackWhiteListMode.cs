/*
 * Lists the two modes a list can run in, whitelist or blacklist.
 */
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models
{
    public enum BlackWhiteListMode
    {
        Whitelist,
        Blacklist
    }
}
