using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.Controllers
{
    /// <summary>
    /// Message published to switch the visible Postfix page.
    /// </summary>
    public class PostfixSubModuleChangedEvent
    {
        public PostfixModule Module { get; private set; }

        public PostfixSubModuleChangedEvent(PostfixModule module)
        {
            Module = module;
        }
    }
}
