/*
 * File path whose ToString turns null into an empty string when the list is joined.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{

	public sealed class File
	{
		public string Path { get; set; }

		public override string ToString()
		{
			return Path ?? string.Empty;
		}
	}
}
