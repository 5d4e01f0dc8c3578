/*
 * Decodes Base64 extended report data as UTF-16 text and deserializes that JSON into an
 * AmsiReportExtendedData; a malformed Base64 string throws before any parsing.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{
	public static class AmsiExtensionDataParser
	{
		public static AmsiReportExtendedData Parse(string data)
		{
			byte[] bytes = Convert.FromBase64String(data);
			string json = Encoding.Unicode.GetString(bytes);
			try
			{
				return JsonConvert.DeserializeObject<AmsiReportExtendedData>(json);
			}
			catch (JsonReaderException)
			{
				// Retries with every backslash doubled so that single unescaped backslashes become
				// valid JSON escapes; a second failure propagates to the caller.
				return JsonConvert.DeserializeObject<AmsiReportExtendedData>(json.Replace("\\", "\\\\"));
			}
		}
	}
}
