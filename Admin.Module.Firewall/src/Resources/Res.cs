/*
 * Empty subclass; resource lookups for this module come from ResHelper<Res>.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources
{
    public sealed class Res : ResHelper<Res>
    {
    }
}
