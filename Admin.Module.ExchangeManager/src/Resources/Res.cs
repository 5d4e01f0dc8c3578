/*
 * Res declares no members of its own and only closes ResHelper over itself.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Resources
{
  public sealed class Res : ResHelper<Res>
  {
  }
}
