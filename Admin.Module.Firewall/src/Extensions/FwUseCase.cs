using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Extensions
{
    /// <summary>
    /// The UseCase flags of a firewall rule under the names the rule views use.
    /// </summary>
    public static class FwUseCase
    {
        /// <summary>
        /// The rule's protocol section, which holds its protocol, applications and ports
        /// (NewRuleDialogViewModel.SpecifyProtocol).
        /// </summary>
        public const TabPolicy.UseCase Network = TabPolicy.UseCase.Protocol;
    }
}
