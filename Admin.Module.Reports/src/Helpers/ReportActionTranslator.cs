using System;
using System.Text.RegularExpressions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers
{
    /// <summary>
    /// Turns a comment written by WriteActionToComments, "##DALNOLIOReportAction5#User#admin##",
    /// into the localized text of the action followed by the user.
    /// </summary>
    public static class ReportActionTranslator
    {
        private static readonly Regex _actionRegex = new Regex(
            "^" + Regex.Escape(ReportActionStringTemplate.Prefix) + @"(?<action>\d+)" +
            Regex.Escape(ReportActionStringTemplate.Interfix) + "(?<user>.*)" +
            Regex.Escape(ReportActionStringTemplate.Suffix) + "$");

        /// <summary>
        /// Other comments, and numbers that name no ReportAction, are left as they are.
        /// </summary>
        public static void TranslateIfNeeded(CommentItem commentItem)
        {
            if (string.IsNullOrEmpty(commentItem?.Comment))
                return;

            var match = _actionRegex.Match(commentItem.Comment);
            if (!match.Success || !int.TryParse(match.Groups["action"].Value, out var number) ||
                !Enum.IsDefined(typeof(ReportAction), number))
                return;

            var text = ResHelper<Res>.Get("ReportsView.ReportAction" + (ReportAction)number);
            var user = match.Groups["user"].Value;
            commentItem.Comment = string.IsNullOrEmpty(user) ? text : $"{text} ({user})";
        }
    }
}
