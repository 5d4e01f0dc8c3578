/*
 * Holds engine details under Gdav, which ToDetailsText reads for the engine section.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class Engines
	{
		public Gdav Gdav { get; set; }
	}

}
