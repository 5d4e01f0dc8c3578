using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Application.Resources
{
    /// <summary>
    /// Resource accessor for the shell and the login; Get returns localized strings by key.
    /// </summary>
    public sealed class Res : ResHelper<Res>
    {
    }
}
