/*
 * Registry entry rendered as its path followed by the name in parentheses, skipping any blank
 * part.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{
	
	public sealed class Registry
	{
		public string Path { get; set; }

		public string Name { get; set; }

		public override string ToString()
		{
			string text = string.Empty;
			if (!string.IsNullOrWhiteSpace(Path))
			{
				text += Path;
			}
			if (!string.IsNullOrWhiteSpace(Name))
			{
				// The name part always starts with a space, so a blank Path with Name "Run" gives
				// " (Run)".
				text = text + " (" + Name + ")";
			}
			return text;
		}
	}
}
