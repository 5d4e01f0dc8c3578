/*
 * Decodes a report item's extended data once, in the constructor, and renders it as localized
 * multi-section text for a details dialog. ToDetailsText builds its sections in a fixed order: the
 * last detection, then engine, machine, user, and finally all earlier detections as history. Each
 * finished section is added to a list and the shared builder is cleared before the next one
 * starts. The sections are joined with newlines, but when at most one section was collected the
 * method returns the malformed-action text instead. All labels come from ResHelper<Res> resource
 * keys.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class AmsiReportItemParsed : IParserItemBase
	{
		/// <summary>
		/// Set once by the constructor; a null result from deserialization makes ToDetailsText
		/// return the malformed text.
		/// </summary>
		private AmsiReportExtendedData ExtendedData { get; set; }

		/// <summary>
		/// Parsing runs immediately, so Base64 or JSON errors from AmsiExtensionDataParser surface
		/// from this constructor.
		/// </summary>
		public AmsiReportItemParsed(ReportItem reportItem)
		{
			ExtendedData = ParseExtendedData(reportItem.ExtendedData);
		}

		private static AmsiReportExtendedData ParseExtendedData(string extendedData)
		{
			return AmsiExtensionDataParser.Parse(extendedData);
		}

		/// <summary>
		/// Rebuilds the whole text from ExtendedData on every call; nothing is cached between
		/// calls.
		/// </summary>
		public string ToDetailsText()
		{
			// Collects the finished sections; their count decides the malformed fallback at the
			// end.
			var list = new List<string>();
			// Uses the same malformed-text key as BeastReportItemParsed.
			string malformedText = ResHelper<Res>.Get("BeastReportDetailsDialog.ActionMalformed");
			if (ExtendedData == null)
			{
				return malformedText;
			}
			var stringBuilder = new StringBuilder();
			// The last detection is shown as the current one; every earlier one goes into the
			// history section below.
			Detection detection = ExtendedData.Detections.LastOrDefault();
			if (detection?.Data != null)
			{
				// A non-blank content name heads the section, followed by a blank line.
				if (!string.IsNullOrWhiteSpace(detection.Data.Amsi.ContentName))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.AmsiAdminNotifyThreat") + ": " + detection.Data.Amsi.ContentName);
					stringBuilder.AppendLine();
				}
				stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.FurtherInformation") + ":");
				if (!string.IsNullOrWhiteSpace(detection.Data.ProcessName))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.ProcessName") + ": " + detection.Data.ProcessName);
				}
				if (detection.Data.ProcessId.HasValue)
				{
					stringBuilder.AppendLine($"{ResHelper<Res>.Get("ReportDetailsDialog.ProcessId")}: {detection.Data.ProcessId.Value}");
				}
				if (detection.Data.ThreadId.HasValue)
				{
					stringBuilder.AppendLine($"{ResHelper<Res>.Get("ReportDetailsDialog.ThreadId")}: {detection.Data.ThreadId.Value}");
				}
				if (!string.IsNullOrWhiteSpace(detection.Data.ProcessFileName))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.ProcessFileName") + ": " + detection.Data.ProcessFileName);
				}
				if (!string.IsNullOrWhiteSpace(detection.Data.StreamSha256))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.StreamSha256") + ": " + detection.Data.StreamSha256);
				}
				if (detection.Data.Amsi.Session.HasValue)
				{
					stringBuilder.AppendLine($"{ResHelper<Res>.Get("ReportDetailsDialog.Session")}: {detection.Data.Amsi.Session.Value}");
				}
				if (!string.IsNullOrWhiteSpace(detection.Data.StreamMode))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.StreamMode") + ": " + detection.Data.StreamMode);
				}
				if (detection.Data.CurrentTime.HasValue)
				{
					// The raw CurrentTime number is converted through FromEpochToDateTime before
					// it is formatted.
					stringBuilder.AppendLine($"{ResHelper<Res>.Get("ReportDetailsDialog.CurrentTime")}: {detection.Data.CurrentTime.Value.FromEpochToDateTime()}");
				}
				// The infection name is shown only when a result exists, its name is not blank and
				// it is not marked Hidden.
				if (detection.Result != null && !string.IsNullOrWhiteSpace(detection.Result.Name) && !detection.Result.Hidden)
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.Infection") + ": " + detection.Result.Name);
				}
				if (stringBuilder.Capacity > 0)
				{
					// Stores the finished section and empties the builder so the next section
					// starts fresh; every later section closes the same way.
					list.Add(stringBuilder.ToString());
					stringBuilder.Clear();
				}
			}
			// The engine section needs both a name and a version; if either is blank, the section
			// is skipped.
			if (ExtendedData.Engines?.Gdav != null && !string.IsNullOrWhiteSpace(ExtendedData.Engines.Gdav.Name) && !string.IsNullOrWhiteSpace(ExtendedData.Engines.Gdav.Version))
			{
				stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.Engine") + ": " + ExtendedData.Engines.Gdav.Name);
				stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.Version") + ": " + ExtendedData.Engines.Gdav.Version);
				if (stringBuilder.Capacity > 0)
				{
					list.Add(stringBuilder.ToString());
					stringBuilder.Clear();
				}
			}
			// The machine heading is written even when the name and OS version are both blank.
			if (ExtendedData.Machine != null)
			{
				stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.Machine") + ":");
				if (!string.IsNullOrWhiteSpace(ExtendedData.Machine.Name))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.Name") + ": " + ExtendedData.Machine.Name);
				}
				if (!string.IsNullOrWhiteSpace(ExtendedData.Machine.OsVersion))
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.OsVersion") + ": " + ExtendedData.Machine.OsVersion);
				}
				if (stringBuilder.Capacity > 0)
				{
					list.Add(stringBuilder.ToString());
					stringBuilder.Clear();
				}
			}
			// The user section appears only for a non-blank user name.
			if (ExtendedData.User != null && !string.IsNullOrWhiteSpace(ExtendedData.User.Name))
			{
				stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.User") + ": " + ExtendedData.User.Name);
				if (stringBuilder.Capacity > 0)
				{
					list.Add(stringBuilder.ToString());
					stringBuilder.Clear();
				}
			}
			// Takes every detection except the last. With 3 detections, Take(2) yields the first
			// two; with 1 detection Take(0), and with none Take(-1), both give an empty list and
			// no history.
			List<Detection> source = ExtendedData.Detections.Take(ExtendedData.Detections.Count - 1).ToList();
			if (source.Count > 0)
			{
				stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.History") + ":");
				// History entries list fewer fields than the current detection (process name, ID,
				// stream hash and time), and all entries share one section.
				foreach (Detection item in source)
				{
					if (!string.IsNullOrWhiteSpace(item.Data.ProcessName))
					{
						stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.ProcessName") + ": " + item.Data.ProcessName);
					}
					if (item.Data.ProcessId.HasValue)
					{
						stringBuilder.AppendLine($"{ResHelper<Res>.Get("ReportDetailsDialog.ProcessId")}: {item.Data.ProcessId.Value}");
					}
					if (!string.IsNullOrWhiteSpace(item.Data.StreamSha256))
					{
						stringBuilder.AppendLine(ResHelper<Res>.Get("ReportDetailsDialog.StreamSha256") + ": " + item.Data.StreamSha256);
					}
					if (item.Data.CurrentTime.HasValue)
					{
						stringBuilder.AppendLine($"{ResHelper<Res>.Get("ReportDetailsDialog.CurrentTime")}: {item.Data.CurrentTime.Value.FromEpochToDateTime()}");
					}
				}
				if (stringBuilder.Capacity > 0)
				{
					list.Add(stringBuilder.ToString());
					stringBuilder.Clear();
				}
			}
			// Fewer than two sections counts as malformed. For example, a report holding only a
			// user name yields one section and returns malformedText.
			if (list.Count <= 1)
			{
				return malformedText;
			}
			// Each section already ends with a newline, so joining with another newline separates
			// the sections by a blank line.
			return string.Join(Environment.NewLine, list);
		}
	}
}
