using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    /// <summary>
    /// Fired when the module has been changed (Client management / Report globally).
    /// </summary>
    public sealed class ModuleChangedEvent
    {
        /// <summary>
        /// Gets the module.
        /// </summary>
        public ModuleType? Module { get; private set; }

        /// <summary>
        /// Gets or sets the sub module. Some modules have sub modules. (Settings)
        /// </summary>
        public System.Enum SubModule { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleChangedEvent"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ModuleChangedEvent(ModuleType? module)
        {
            // SubModule is not set here. Publishers of modules that have sub modules assign it
            // separately; otherwise it stays null.
            Module = module;
        }
    }
}
