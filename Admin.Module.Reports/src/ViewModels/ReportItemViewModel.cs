/*
 * Wraps a ReportItem for display in the reports grid and tree. Most values are passed straight
 * through. Display strings such as SenderString, StateDescription, Image, ContentDetails and
 * Folder are computed by converters on first read and then cached in fields. Only the State setter
 * clears any of these caches (StateDescription and Image). For unified reports, the constructor
 * parses ExtendedData as JSON once and builds a UnifiedReportWrapper; HasChildren and Sha256
 * depend on both. Children holds aggregated reports and is created on first access. IsReportRead
 * pushes its value down to the children. The context-menu flags are derived from Sender, State,
 * FileName and QuarFile.
 */
using System;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Behaviors;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Newtonsoft.Json.Linq;
using Res = Dalnolio.AntiVirus.Business.Admin.Controls.Resources.Res;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    public sealed class ReportItemViewModel : ViewModelBase, IUniqueID
    {
        /// <summary>
        /// Readonly reference, but the object it points to is mutated: the State, IsReportRead and
        /// HasChildren setters write into it.
        /// </summary>
        private readonly ReportItem _report;
        /// <summary>
        /// Set only for unified reports and null otherwise. Sha256 checks IsUnifiedReport before
        /// using it.
        /// </summary>
        private JObject _jObject;

        #region Fields

        /// <summary>
        /// Lazy caches. Null means not yet computed, because the getters test with ?? and so only
        /// null triggers a recompute.
        /// </summary>
        private string _senderString;
        private string _stateDescription;
        private string _image;
        private string _contentDetails;
        private string _folder;
        private ObservableCollectionEx<ReportItem> _children;

        #endregion

        public string UniqueID
        {
            get
            {
                // The key is the report ID concatenated with the server name, so the same ID
                // coming from two servers still yields different keys.
                return _report.ID + _report.ServerName;
            }
        }

        #region Complex Properties

        public ReportItem ReportItem
        {
            get
            {
                return _report;
            }
        }

        public UnifiedReportWrapper UnifiedReportWrapper { get; set; }

        #endregion

        public ReportItemViewModel(IAdminSettings settings, ReportItem report)
        {
            _report = report;

            if (_report.IsUnifiedReport)
            {
                // Parsed once up front so Sha256 can query it repeatedly. Malformed ExtendedData
                // makes the constructor throw.
                _jObject = JObject.Parse(_report.ExtendedData);
                UnifiedReportWrapper = new UnifiedReportWrapper(_report);
            }

            // The alias is resolved once at construction, so a later change to the server alias in
            // settings is not reflected here.
            Alias = settings.GetServerAlias(ServerName);
        }

        #region ReadOnly Properties

        public TabReport.Error Error
        {
            get
            {
                return _report.Error;
            }
        }

        public TabReport.Sender Sender
        {
            get
            {
                return _report.Sender;
            }
        }

        public string SenderString
        {
            get
            {
                // Computed from Sender, State and Error. The State setter does not clear this
                // cache, so it keeps the value from the first read.
                return _senderString ?? (_senderString = StateToLocalizedStringConverter.ConvertSenderError(Sender, State, Error));
            }
        }

        public TabReport.State State
        {
            get
            {
                return _report.State;
            }
            set
            {
                if (value != _report.State)
                {
                    _report.State = value;

                    // Both caches depend on State, so they are cleared before the notification.
                    // The bindings that re-read them then recompute fresh values.
                    _stateDescription = null;
                    _image = null;

                    NotifyPropertyChanged("State", "StateDescription", "Image");
                }
            }
        }

        public string SpamLevel
        {
            get
            {
                // A null level, or any level other than High, Medium or VeryHigh, falls through to
                // an empty string. High uses the shared Controls resources; the other two use this
                // module's resources.
                if (_report.SpamLevel != null)
                {
                    switch (_report.SpamLevel.Value)
                    {
                        case TabReport.SpamLevel.High:
                            return ResHelper<Res>.Get("Common.High");

                        case TabReport.SpamLevel.Medium:
                            return ResHelper<Resources.Res>.Get("ReportsView.SpamMedium");

                        case TabReport.SpamLevel.VeryHigh:
                            return ResHelper<Resources.Res>.Get("ReportsView.SpamVeryHigh");
                    }
                }

                return string.Empty;
            }
        }

        public string StateDescription
        {
            get
            {
                return _stateDescription ?? (_stateDescription = StateToLocalizedStringConverter.Convert(Sender, State, Error));
            }
        }

        public string Image
        {
            get
            {
                // The image also depends on whether aggregated children exist. Because the result
                // is cached, children added after the first read do not change it until State is
                // set.
                return _image ?? (_image = SenderToImageSourceConverter.Convert(Sender, State, Error, _children?.Count > 0).ToString());
            }
        }

        public string MachineName
        {
            get
            {
                return _report.MachineName;
            }
        }

        public string EmailSenderAddress
        {
            get
            {
                return _report.EmailSenderAddress;
            }
        }

        public NameParam NameParam
        {
            get
            {
                return _report.NameParam;
            }
        }

        public string MachineNameAlias
        {
            get
            {
                // Falls back to the raw machine name when no alias is stored, including when the
                // alias is an empty string.
                return !string.IsNullOrEmpty(_report.MachineNameAlias) ? _report.MachineNameAlias : _report.MachineName;
            }
        }

        public string FileName
        {
            get
            {
                return _report.FileName;
            }
        }

        public string ContentDetails
        {
            get
            {
                // Derived once from the whole report and cached for the lifetime of this view
                // model.
                return _contentDetails ?? (_contentDetails = ReportItemToFileNameConverter.Convert(_report));
            }
        }

        public string Folder
        {
            get
            {
                return _folder ?? (_folder = ReportItemToDirectoryConverter.Convert(_report));
            }
        }

        public IDParam IDParam
        {
            get
            {
                return _report.IDParam;
            }
        }

        public bool? IsReportRead
        {
            get
            {
                return _report.IsReportRead;
            }
            set
            {
                if (value != _report.IsReportRead)
                {
                    _report.IsReportRead = value;

                    // Propagates the new read state to each aggregated child ReportItem. The
                    // children raise no notification from here; only this row does.
                    if (_children?.Count > 0)
                    {
                        foreach (var item in _children)
                        {
                            item.IsReportRead = value;
                        }
                    }

                    NotifyPropertyChanged("IsReportRead");
                }
            }
        }

        public bool IsUnifiedReport
        {
            get
            {
                return _report.IsUnifiedReport;
            }
        }

        public string QuarFile
        {
            get
            {
                return _report.QuarFile;
            }
        }

        public string ServerName
        {
            get
            {
                return _report.ServerName;
            }
        }

        public bool HasChildren
        {
            get
            {
                // Unified reports take the flag from the wrapper. The setter still writes
                // _report.HasChildren, which the getter reads only for non-unified reports.
                return !IsUnifiedReport ? _report.HasChildren : UnifiedReportWrapper.HasUmrChildren;
            }
            set
            {
                _report.HasChildren = value;
            }
        }

        public string Sha256
        {
            get
            {
                // The JSONPath "$..Sha256" descends recursively, so every Sha256 property at any
                // depth is collected. Empty values are dropped and the rest are passed to Join
                // with a comma. Non-unified reports return an empty string.
                return _report.IsUnifiedReport
                    ? _jObject.SelectTokens("$..Sha256")
                        .Select(s => s.ToString())
                        .Where(s => !string.IsNullOrEmpty(s))
                        .ToArray()
                        .Join(",")
                    : string.Empty;
            }
        }

        public string Alias { get; private set; }

        public string UserName
        {
            get
            {
                // Exchange senders get special handling. An empty user name shows the
                // public-folder label, except for ID33 and ID19, which show an empty string. A
                // non-empty name is lowercased.
                if (_report.Sender.IsExchange())
                {
                    if (Sender != TabReport.Sender.ID33
                        && Sender != TabReport.Sender.ID19
                        && string.IsNullOrEmpty(_report.UserName))
                    {
                        return ResHelper<Res>.Get("Common.PublicFolder");
                    }

                    return !string.IsNullOrEmpty(_report.UserName) ? _report.UserName.ToLower() : string.Empty;
                }

                // Other senders return the stored name unchanged, which may be null.
                return _report.UserName;
            }
        }

        public string VirusName
        {
            get
            {
                // ID34 always shows the exploit label. ID37 shows the ransomware label only when
                // no virus name is stored; otherwise, like every other sender, it returns the
                // stored name.
                switch (_report.Sender)
                {
                    case TabReport.Sender.ID34:
                        return ResHelper<Resources.Res>.Get("ReportsView.ExploitThreat");

                    case TabReport.Sender.ID37:
                        if (string.IsNullOrEmpty(_report.VirusName))
                        {
                            return ResHelper<Resources.Res>.Get("ReportsView.RWThreat");
                        }

                        break;
                }

                return _report.VirusName;
            }
        }

        public string ExtendedData
        {
            get
            {
                return _report.ExtendedData;
            }
        }

        public DateTime? Date
        {
            get
            {
                return _report.Date;
            }
        }

        #endregion

        /// <summary>
        /// Represents an aggregated report
        /// </summary>
        #region Aggregated Reports

        public ObservableCollectionEx<ReportItem> Children
        {
            get
            {
                // Created on first access, so reading Children also makes Image and IsReportRead
                // see a non-null collection, though it is still empty.
                return _children ?? (_children = new ObservableCollectionEx<ReportItem>());
            }
        }

        #endregion

        #region TreeView Properties

        private bool _isExpanded;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;

                    NotifyPropertyChanged("IsExpanded");
                }
            }
        }

        #endregion

        #region Context Menu

        public bool IsMoveToQuarantineEnabled
        {
            get
            {
                return ReportSenderExtension.IsMoveToQuarantineEnabled(Sender, State);
            }
        }

        public bool IsAddGuardExceptionEnabled
        {
            get
            {
                // A guard exception can only be offered for ID0, ID1 and ID38, and only when the
                // report names a file.
                switch (Sender)
                {
                    case TabReport.Sender.ID0:
                    case TabReport.Sender.ID1:
                    case TabReport.Sender.ID38:
                        return !string.IsNullOrEmpty(FileName);
                    default:
                        return false;
                }
            }
        }

        public bool IsRemoveVirusEnabled
        {
            get
            {
                // Removal is offered only when the sender and state allow it and no quarantine
                // file is recorded.
                return ReportSenderExtension.IsRemoveVirusEnabled(Sender, State) && string.IsNullOrEmpty(QuarFile);
            }
        }

        public bool IsMoveFileFromQuarantineEnabled
        {
            get
            {
                // These states allow moving a file out of quarantine; every other state disables
                // the command.
                switch (State)
                {
                    case TabReport.State.Quarantine:
                    case TabReport.State.Quarantined:
                    case TabReport.State.Moved:
                    case TabReport.State.Deleted:
                    case TabReport.State.Renamed:
                    case TabReport.State.Unknown:
                    case TabReport.State.FileMoved:
                    case TabReport.State.FileDeleted:
                        return true;
                    default:
                        return false;
                }
            }
        }

        #endregion

        public TenantItem Tenant
        {
            get
            {
                return _report.Tenant;
            }
        }

        public string Comment
        {
            get
            {
                // Formats as the comment date in day.month.four-digit-year form, then " - ", then
                // the comment text. Without a comment it returns an empty string.
                return _report.Comment != null ? _report.Comment.Date.ToString("dd.MM.yyyy") + " - " + TranslateReportActionIfNeeded(_report.Comment) : "";
            }
        }

        private static string TranslateReportActionIfNeeded(CommentItem commentItem)
        {
            // Called for its effect on the comment item before the comment text is read; its
            // return value is not used.
            ReportActionTranslator.TranslateIfNeeded(commentItem);

            return commentItem.Comment;
        }

        public bool IsOutlookSender => Sender == TabReport.Sender.ID42;
    }
}
