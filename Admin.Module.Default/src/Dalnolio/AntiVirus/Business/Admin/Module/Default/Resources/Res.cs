using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Resources
{
    /// <summary>
    /// Resource accessor of the client tree, the menus and their dialogs; ResHelper&lt;Res&gt;
    /// supplies Res.Get.
    /// </summary>
    public sealed class Res : ResHelper<Res>
    {
    }
}
