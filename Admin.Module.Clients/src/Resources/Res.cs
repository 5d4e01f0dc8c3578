using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources
{
    /// <summary>
    /// Класс для типобезопасного доступа к файлу ресурсов.
    /// </summary>
    public sealed class Res : ResHelper<Res>
    {
    }
}
