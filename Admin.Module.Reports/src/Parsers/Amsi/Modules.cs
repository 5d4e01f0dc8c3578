/*
 * Holds a name and version pair under Amsi, reusing the shape of Gdav.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{
	public class Modules
	{
		public Gdav Amsi { get; set; }
	}
}
