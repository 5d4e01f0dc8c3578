/*
 * Gives this module its resource lookup by passing Res itself as ResHelper's type argument.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.Resources
{
	using Controls.Helpers;

	public sealed class Res : ResHelper<Res>
    {
    }
}
