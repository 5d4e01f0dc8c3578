using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Fired when a specific module page is selected.
    /// </summary>
    public sealed class RequestModuleChangeEvent
    {
        /// <summary>
        /// Gets the module.
        /// </summary>
        public ModuleType? Module { get; private set; }

        /// <summary>
        /// Gets or sets if the module has been canceled
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestModuleChangeEvent"/> class.
        /// </summary>
        /// <param name="module">The module type</param>
        public RequestModuleChangeEvent(ModuleType? module = null)
        {
            // Module is null when no argument is given. Cancel starts as false and stays settable
            // by any holder of the event.
            Module = module;
        }
    }
}
