/*
 * Gives this module its own resource type by closing the generic ResHelper base over itself.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Resources
{
    public sealed class Res : ResHelper<Res>
    {
        public Res() : base()
        {
        }
    }
}
