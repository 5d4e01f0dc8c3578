/*
 * Decodes Base64 extended data as UTF-16 text and deserializes that JSON into a
 * BeastReportExtendedData; a malformed Base64 string throws before any parsing.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{

	public static class BeastExtensionDataParser
	{
		public static BeastReportExtendedData Parse(string jsonString)
		{
			byte[] bytes = Convert.FromBase64String(jsonString);
			string json = Encoding.Unicode.GetString(bytes);
			try
			{
				return JsonConvert.DeserializeObject<BeastReportExtendedData>(json);
			}
			catch (JsonReaderException)
			{
				// Retries with every backslash doubled so that single unescaped backslashes become
				// valid JSON escapes; if this retry also fails, the exception propagates.
				return JsonConvert.DeserializeObject<BeastReportExtendedData>(json.Replace("\\", "\\\\"));
			}
		}
	}
}
