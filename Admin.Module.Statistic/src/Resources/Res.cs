using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Resources
{
    /// <summary>
    /// Looked up as ResHelper&lt;Res&gt; for this module's own keys, such as "ClientsView.cbxGuard".
    /// </summary>
    public sealed class Res : ResHelper<Res>
    {
        public Res()
        {
        }
    }
}
