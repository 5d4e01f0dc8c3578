/*
 * Wraps a PotentialClient in the shared DataItem view-model base, passing the item to the base
 * constructor and adding no members of its own.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    public class ClientEntry : DataItem<PotentialClient>
    {
        public ClientEntry(PotentialClient item) : base(item)
        {
        }
    }
}
