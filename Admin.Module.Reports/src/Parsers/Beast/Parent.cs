/*
 * Path and publisher of a parent process, held by Process.Parent.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{

	public sealed class Parent
	{
		public string Path { get; set; }

		public string Publisher { get; set; }
	}
}
