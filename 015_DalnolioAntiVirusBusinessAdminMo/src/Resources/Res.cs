namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

    /// <summary>
    /// Has no members; lookups such as ResHelper&lt;Res&gt;.Get go through the generic base.
    /// </summary>
    public sealed class Res : ResHelper<Res>
    {
    }
}
