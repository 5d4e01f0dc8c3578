/*
 * Typed resource accessor; its lookups such as Get come from ResHelper.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Resources
{
    public sealed class Res : ResHelper<Res>
    {
    }
}
