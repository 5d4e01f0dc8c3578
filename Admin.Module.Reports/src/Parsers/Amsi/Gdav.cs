/*
 * Name and version pair, used both under Engines and as Modules.Amsi.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class Gdav
	{
		public string Name { get; set; }

		public string Version { get; set; }
	}

}
