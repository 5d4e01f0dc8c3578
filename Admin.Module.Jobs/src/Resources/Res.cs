/*
 * Empty class used as the type argument for ResHelper<Res>.Get string lookups.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Resources
{
    public sealed class Res : ResHelper<Res>
    {
    }
}
