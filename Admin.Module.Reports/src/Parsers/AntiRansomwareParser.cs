/*
 * Decodes a report item's Base64 UTF-16 JSON extended data into AntiRansomData and renders that
 * data as localized details text. Parse returns false instead of throwing when the input is
 * missing, decoding or deserialization fails, or the result is null. AntiRansomData.ToString
 * writes sections for actions, processes, quarantined files and the threat, each followed by a
 * blank line. Mode decides whether the process and file headings use the log-only wording. The
 * nested Action and Process types format their own lines, which the outer ToString joins.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers
{
	public class AntiRansomwareParser
	{
		public class AntiRansomData
		{
			/// <summary>
			/// One suspicious file operation; ToString maps Name to a localized format string and
			/// fills it with the Parameter values.
			/// </summary>
			public class Action
			{
				public string Name { get; set; }

				public string Description { get; set; }

				public List<string> Parameter { get; set; }

				public override string ToString()
				{
					// A missing or empty Parameter becomes a single localized "unknown" argument,
					// so the format strings still receive a value.
					List<string> arguments = ((Parameter != null && Parameter.Count >= 1) ? Parameter : new List<string>
					{
						ResHelper<Res>.Get("AntiRansomwareDetailsDialog.Unknown")
					});
					// Upper-casing makes the match case-insensitive, so "rename" matches RENAME. A
					// null or empty name becomes empty and falls through to the custom branches.
					string upperName = (string.IsNullOrEmpty(Name) ? string.Empty : Name.ToUpperInvariant());
					switch (upperName)
					{
					case "WRITE":
						// Casting to object[] passes each parameter as its own format argument;
						// the raw list would count as a single argument.
						return string.Format(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionWrite"), arguments.Cast<object>().ToArray());
					case "DELETE":
						return string.Format(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionDelete"), arguments.Cast<object>().ToArray());
					case "RENAME":
						return string.Format(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionRename"), arguments.Cast<object>().ToArray());
					case "CREATE":
						return string.Format(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionCreate"), arguments.Cast<object>().ToArray());
					}
					// Unknown names use Description itself as the format string, prefixed with the
					// custom-action label.
					if (!string.IsNullOrEmpty(Description))
					{
						return ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionCustom") + " " + string.Format(Description, arguments.Cast<object>().ToArray());
					}
					// Without a description, the arguments are comma-separated; for example
					// ["a","b"] gives the label followed by " a, b".
					return ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionCustom") + " " + string.Join(", ", arguments);
				}
			}

			/// <summary>
			/// Process involved in the incident, rendered as its path plus optional ID and user
			/// parts.
			/// </summary>
			public class Process
			{
				public string Path { get; set; }

				public int? Pid { get; set; }

				public string UserName { get; set; }

				public override string ToString()
				{
					// Each optional part is a leading space plus a localized format filled with
					// the value; it is omitted when Pid is null or UserName is empty.
					return Path + (!Pid.HasValue ? string.Empty : string.Format(" " + ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ProzessId"), Pid)) + (string.IsNullOrEmpty(UserName) ? string.Empty : string.Format(" " + ResHelper<Res>.Get("AntiRansomwareDetailsDialog.UserName"), UserName));
				}
			}

			/// <summary>
			/// Shared instance with every property null; because no section has data, its ToString
			/// yields the malformed-action text.
			/// </summary>
			public static readonly AntiRansomData Empty = new AntiRansomData();

			public List<Action> Actions { get; set; }

			public List<Process> Processes { get; set; }

			public List<string> Quarantine { get; set; }

			public string QuarantineFile { get; set; }

			public string ReportString { get; set; }

			public string Mode { get; set; }

			public string Threat { get; set; }

			/// <summary>
			/// True when Mode matches REPORT_ONLY through EqualsI; it selects the log-only headings
			/// for the process and file sections.
			/// </summary>
			public bool IsLogOnlyMode => Mode.EqualsI("REPORT_ONLY");

			public override string ToString()
			{
				StringBuilder stringBuilder = new StringBuilder();
				if (Actions != null && Actions.Count > 0)
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.SuspiciousOperations"));
					// string.Join calls each Action's ToString, giving one action per line.
					stringBuilder.AppendLine(string.Join(Environment.NewLine, Actions));
					stringBuilder.AppendLine();
				}
				if (Processes != null && Processes.Count > 0)
				{
					if (IsLogOnlyMode)
					{
						stringBuilder.AppendLine(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ProcessesShouldBeKilled"));
					}
					else
					{
						stringBuilder.AppendLine(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.KilledProcesses"));
					}
					stringBuilder.AppendLine(string.Join(Environment.NewLine, Processes));
					stringBuilder.AppendLine();
				}
				if (Quarantine != null && Quarantine.Count > 0)
				{
					if (IsLogOnlyMode)
					{
						stringBuilder.AppendLine(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.AffectedFiles"));
					}
					else
					{
						stringBuilder.AppendLine(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.MovedToQuarantine"));
					}
					stringBuilder.AppendLine(string.Join(Environment.NewLine, Quarantine));
					stringBuilder.AppendLine();
				}
				// A non-empty threat adds a detection line and the threat name filled into a
				// localized format.
				if (!string.IsNullOrEmpty(Threat))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.TrojanerDetected"));
					stringBuilder.AppendLine(string.Format(ResHelper<Res>.Get("AntiRansomwareDetailsDialog.Threat"), Threat));
					stringBuilder.AppendLine();
				}
				// An empty builder means no section had data, so the malformed text is returned
				// instead of an empty string.
				if (stringBuilder.Length < 1)
				{
					return ResHelper<Res>.Get("AntiRansomwareDetailsDialog.ActionMalformed");
				}
				return stringBuilder.ToString();
			}
		}

		/// <summary>
		/// Returns true only when data is non-null; on every false return, data is left null.
		/// </summary>
		public static bool Parse(ReportItem reportItem, out AntiRansomData data)
		{
			data = null;
			try
			{
				// A null item or blank extended data is rejected before any decoding.
				if (reportItem == null || string.IsNullOrWhiteSpace(reportItem.ExtendedData))
				{
					return false;
				}
				// Decodes the bytes as UTF-16; there is no backslash-doubling retry here, so JSON
				// that fails to parse leads to a false return.
				string json = reportItem.ExtendedData.DecodeBase64(Encoding.Unicode);
				data = JsonConvert.DeserializeObject<AntiRansomData>(json);
				return data != null;
			}
			catch (Exception)
			{
			}
			// Reached only after an exception, which is swallowed and reported as false.
			return false;
		}
	}
}
