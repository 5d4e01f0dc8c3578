/*
 * Prepares the reports grid when the user follows a request from the notification bar. It applies
 * the stored notification-bar time range to the model and points the grid settings at the model's
 * settings name. It then builds a column filter that depends on the request type and loads it into
 * the grid. The filters match localized display text, not enum values. For that reason the
 * expected values are produced by the same converter that ReportItemViewModel uses for
 * SenderString and StateDescription, so they match in whatever language is active.
 */
using System.Linq.Expressions;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    internal static class ReportsViewFilterSettings
    {
        /// <summary>
        /// Order matters here. SettingsName is assigned before the filter is built under the same
        /// name and before LoadSettings applies it.
        /// </summary>
        public static void Update(IAdminSettings adminSettings, RadGridViewSettings gridViewSettings, NotificationBarRequestType t, ReportsViewModel model)
        {
            // The cast expects the stored notification-bar range to be a TimeRangeItem.
            model.SetTempTimeRange((TimeRangeItem)adminSettings.NotificationBarTimeRange);
            gridViewSettings.SettingsName = model.GridSettingsName;

            // Starts from the grid settings stored under the model's settings name; the
            // request-specific column filter is added on top of them.
            var filter = new GridFilterSettings(adminSettings, model.GridSettingsName);

            // Request types without a case here add no filter, so the grid loads only the stored
            // settings.
            switch (t)
            {
                case NotificationBarRequestType.DangerousReports:
                    // The column name is taken from the property expression, so renaming
                    // SenderString keeps the filter pointing at the same column.
                    filter.Add(
                        PropertyNameHelper.GetPropertyName<ReportItemViewModel>(u => u.SenderString),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID6),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID2),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID33),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID19),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID13));
                    break;

                case NotificationBarRequestType.Reports:
                    // The general reports view includes many sender kinds, among them ID42, the
                    // sender that IsOutlookSender tests for.
                    filter.Add(
                        PropertyNameHelper.GetPropertyName<ReportItemViewModel>(u => u.SenderString),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID0),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID1),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID38),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID5),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID42),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID8),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID15),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID21),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID34),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID37),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID26),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID39),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID40),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID41)
                        );
                    break;

                case NotificationBarRequestType.WithoutSpamMail:
                    filter.Add(
                        PropertyNameHelper.GetPropertyName<ReportItemViewModel>(u => u.SenderString),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID14),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID16),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID17),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID18),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID23),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID19),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID25)
                        );
                    break;

                case NotificationBarRequestType.ExtendedReports:
                    // Filters the StateDescription column instead. Each expected value is the
                    // description of an infected report with error 0 from one of these senders, so
                    // rows with any other state or error do not match.
                    filter.Add(
                        PropertyNameHelper.GetPropertyName<ReportItemViewModel>(u => u.StateDescription),
                        StateToLocalizedStringConverter.Convert(TabReport.Sender.ID11, TabReport.State.Infected, 0),
                        StateToLocalizedStringConverter.Convert(TabReport.Sender.ID12, TabReport.State.Infected, 0),
                        StateToLocalizedStringConverter.Convert(TabReport.Sender.ID10, TabReport.State.Infected, 0),
                        StateToLocalizedStringConverter.Convert(TabReport.Sender.ID9, TabReport.State.Infected, 0),
                        StateToLocalizedStringConverter.Convert(TabReport.Sender.ID20, TabReport.State.Infected, 0));
                    break;

                case NotificationBarRequestType.FreshCoreReports:
                    // A single sender value, so only reports whose SenderString equals that one
                    // localized name remain.
                    filter.Add(
                        PropertyNameHelper.GetPropertyName<ReportItemViewModel>(u => u.SenderString),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID36));
                    break;

                case NotificationBarRequestType.FritzBoxReports:
                    filter.Add(
                        PropertyNameHelper.GetPropertyName<ReportItemViewModel>(u => u.SenderString),
                        StateToLocalizedStringConverter.ConvertSender(TabReport.Sender.ID35));
                    break;
            }

            // Applies the assembled filter together with the stored grid settings.
            gridViewSettings.LoadSettings(filter.GridSettings, null);
        }
    }
}
