/*
 * Backs a dialog for editing a comment on one or more reports. Init records whether exactly one
 * report is selected and, only in that case, fetches that report's comment history from the admin
 * service asynchronously. Each history entry is passed to ReportActionTranslator before it is
 * added to History. ShowHistory is computed from both, so the fetch callback raises its change
 * notification by hand once History is filled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Helpers;
using Telerik.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    [Export( typeof(IEditCommentDialogViewModel) )]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class EditCommentDialogViewModel: ViewDialogModelBase, IEditCommentDialogViewModel
    {
        private readonly IAdminServiceProvider _adminService;

        public Control View { get; private set; }
        public ObservableCollection<CommentItem> History { get; }

        public string Comment
        {
            get => GetValue< string >();
            set => SetValue( value );
        }

        public bool IsSingleSelectedReport
        {
            get;
            private set;
        }

        /// <summary>
        /// This has no backing field or setter to raise a change, which is why the callback
        /// notifies "ShowHistory" explicitly.
        /// </summary>
        public bool ShowHistory => IsSingleSelectedReport && History.Count != 0;

        [ImportingConstructor]
        public EditCommentDialogViewModel( IAdminServiceProvider adminService )
        {
            _adminService = adminService;
            History = new ObservableCollection< CommentItem >();
            View = new EditCommentDialog { DataContext = this };
        }

        public void Init( List< IDParam > reportIds )
        {
            // Zero or several ids both take the else branch, so no history is fetched.
            if ( reportIds.Count == 1 )
            {
                IsSingleSelectedReport = true;
                // Begin/End delegates select the GetCommentHistory call, with the single id as its
                // argument. The lambda receives the resulting list.
                _adminService.InvokeAsync<IDParam, List<CommentItem>>( begin => begin.BeginGetCommentHistory, end => end.EndGetCommentHistory,
                    reportIds[ 0 ],
                    commentItems =>
                    {
                        foreach ( var commentItem in commentItems )
                        {
                            ReportActionTranslator.TranslateIfNeeded( commentItem );
                        }
                        // Items are appended and the collection is not cleared, so the entries add
                        // to any existing contents.
                        History.AddRange( commentItems );
                        NotifyPropertyChanged( "ShowHistory" );
                    } );
            }
            else
            {
                IsSingleSelectedReport = false;
            }
        }
    }
}
