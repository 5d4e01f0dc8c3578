/*
 * Binds this module's string resources to lookups such as ResHelper<Res>.Get.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources
{
    public sealed class Res : ResHelper<Res>
    {
        public Res()
        {
        }
    }
}
