/*
 * Exposes the download mode and interval of a MailSignatureDownloadParam to a dialog view. The
 * caller must assign MailSignatureDownload before the view reads ModusDL, IntervalDL or
 * IsInterval, since each of them dereferences it. IsInterval is derived from the mode, so changing
 * ModusDL raises notification for both names. The entry collection is only held for binding, and
 * nothing here fills it.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels; 
using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using SWC = System.Windows.Controls;
using ClientParamEMailOptionsModusDLType = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientParamEMailOptionsModusDLType;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    [Export(typeof(IHttpProxyDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class HttpProxyDialogViewModel : ViewModel,IHttpProxyDialogViewModel
    {
        #region Field

        private ObservableCollection<ClientParamEMailOptionsModusDLType> _eMailModusDLEntrys;
        private MailSignatureDownloadParam _mailSignatureDownload;
        private bool _isInterval;

        #endregion

        #region Properties

        public SWC.Control View { get; private set; }

        #endregion

        #region CTOR

        public HttpProxyDialogViewModel()
        {
            View = new HttpProxyDialog();
            View.DataContext = this;
        }

        #endregion

        #region 

        /// <summary>
        /// Plain get and set on the field with no change notification. The same holds for
        /// MailSignatureDownload.
        /// </summary>
        public ObservableCollection<ClientParamEMailOptionsModusDLType> EMailModusDLEntrys
        {
            get { return _eMailModusDLEntrys; }        
            set { _eMailModusDLEntrys = value; }
        }

        public MailSignatureDownloadParam MailSignatureDownload
        {
            get { return _mailSignatureDownload; }
            set { _mailSignatureDownload = value; }
        }


        /// <summary>
        /// True only for Interval. Null or any other mode gives false. The field just holds the last
        /// computed result. Throws if MailSignatureDownload is null.
        /// </summary>
        public bool IsInterval 
        { 
            get 
            {
                if (MailSignatureDownload.ModusDL == ClientParamEMailOptionsModusDLType.Interval)
                {
                    _isInterval = true;
                }
                else
                {
                    _isInterval = false;
                }
                return _isInterval;
            } 
        }

        public ClientParamEMailOptionsModusDLType? ModusDL
        {
            get
            {
                return MailSignatureDownload.ModusDL;
            }
            set
            {
                // Compares nullable values, so moving from null to any mode, or back to null,
                // counts as a change.
                if (MailSignatureDownload.ModusDL != value)
                {
                    MailSignatureDownload.ModusDL = value;
                    // Raises IsInterval as well, because its getter recomputes from ModusDL.
                    NotifyPropertyChanged("IsInterval","ModusDL");
                }
            }
        }

        public int? IntervalDL
        {
            get
            {
                return MailSignatureDownload.IntervalDL;
            }
            set
            {
                // Writes through to the parameter object only on a real change, and null is
                // accepted as a value.
                if (MailSignatureDownload.IntervalDL != value)
                {
                    MailSignatureDownload.IntervalDL = value;
                    NotifyPropertyChanged("IntervalDL");
                }
            }
        }

        

        #endregion
    }
}
