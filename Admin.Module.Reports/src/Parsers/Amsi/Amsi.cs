/*
 * JSON-bound content fields: application and content name, content size, and a session number that
 * stays null when absent.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class Amsi
	{
		public string ApplicationName { get; set; }

		public string ContentName { get; set; }

		public long ContentSize { get; set; }

		public long? Session { get; set; }
	}

}
