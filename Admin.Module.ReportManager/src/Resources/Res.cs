/*
 * Empty sealed class that plugs this module into ResHelper's string lookup.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources
{
    public sealed class Res:ResHelper<Res>
    {
    }
}
