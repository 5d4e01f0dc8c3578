using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.Resources
{
    /// <summary>
    /// Type argument for this module's ResHelper&lt;Res&gt;.Get string lookups, such as
    /// "SquidView.TitleNew".
    /// </summary>
    public sealed class Res : ResHelper<Res>
    {
    }
}
