/*
 * Logon dialog view model that collects a user name and password into an AccountParam, with a new
 * instance per MEF import. The constructor creates a blank account, registers rules for both
 * fields and binds a new RemoteLogonDialog to itself. One Init overload adopts a caller's account
 * and flags. The other prefills the current Windows user. Both end by setting the caption, and
 * IsValid then checks both fields against whatever flags are in force.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using System;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    [Export(typeof(IRemoteLogonDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RemoteLogonDialogViewModel : ValidationViewModel, IRemoteLogonDialogViewModel
    {
        #region public properties
        public Control View { get; private set; }

        public bool UseDomain
        {
            get
            {
                // Reads true until a value has been set.
                return GetValue("UseDomain", true);
            }
            private set
            {
                SetValue("UseDomain", value);
            }
        }
        #endregion

        #region private properties
        /// <summary>
        /// When Init sets this to false, both rules pass whatever the input is.
        /// </summary>
        private bool _validateFields = true;
        /// <summary>
        /// Affects only the password rule: false lets an empty password pass.
        /// </summary>
        private bool _forcePassword = true;
        #endregion

        #region ctor & public methods
        public RemoteLogonDialogViewModel()
        {
            AccountParam = new AccountParam();
            AccountParam.Username = string.Empty;
            AccountParam.Password = string.Empty;
            AddRule("Username", new ValidateRule("Username", () => _validateFields ?
                (Username.Contains("@") ?
                    EmailAddressValidator.ValidateUPN(Username) :
                    EmailAddressValidator.ValidateSAM(Username)) : true));
            // An empty password fails only when both _validateFields and _forcePassword are true.
            AddRule("Password", new ValidateRule("Password", () =>
            {
                return _validateFields && _forcePassword ? !string.IsNullOrEmpty(Password) : true;
            }));

            View = new RemoteLogonDialog();
            View.DataContext = this;
        }

        private void Init(CaptionType caption)
        {
            Caption = caption;
        }

        /// <summary>
        /// Init dialog
        /// </summary>
        public void Init(CaptionType caption, AccountParam account, bool validateFields, bool useDomain)
        {
            // The account object is swapped directly rather than through the setters, so the bound
            // fields must be notified by hand to refresh.
            AccountParam = account;
            NotifyPropertyChanged("Username");
            NotifyPropertyChanged("Password");
            _validateFields = validateFields;
            UseDomain = useDomain;
            Init(caption);
        }

        /// <summary>
        /// Leaves _validateFields and UseDomain as they were. Overwrites Username with the current
        /// user, while Password keeps its existing value.
        /// </summary>
        public void Init(CaptionType caption, bool forcePassword = true)
        {
            _forcePassword = forcePassword;
            GetDefaultUser();
            Init(caption);
        }

        public AccountParam AccountParam { get; set; }

        public enum CaptionType
        {
            Access,
            AccessSubnetserver,
            NoText
        }

        /// <summary>
        /// Write-only. It turns the enum into CaptionText, which is the value the view can read.
        /// NoText, or any unlisted value, gives an empty caption.
        /// </summary>
        public CaptionType Caption
        {
            set
            {
                switch (value)
                {
                    case CaptionType.Access:
                        CaptionText = ResHelper<Res>.Get("RemoteLogonDialog.lblClientAccessMessage");
                        break;
                    case CaptionType.AccessSubnetserver:
                        CaptionText = ResHelper<Res>.Get("RemoteLogonDialog.lblSubnetserverAccessMessage");
                        break;
                    default:
                        CaptionText = string.Empty;
                        break;
                }
            }
        }

        public string CaptionText
        {
            get
            {
                return GetValue("CaptionText", string.Empty);
            }
            set
            {
                SetValue("CaptionText", value);
            }
        }
    
        [Rule(typeof(Res), "Common.ErrorInvalidUserName", "Username")]
        public string Username
        {
            get
            {
                return AccountParam.Username;
            }
            set
            {
                // Null is stored as empty so that the Username rule can call Contains on it
                // without throwing.
                if (value == null)
                {
                    AccountParam.Username = string.Empty;
                }
                else
                {
                    AccountParam.Username = value;
                }
                
                NotifyPropertyChanged("Username");
            }
        }

        [Rule(typeof(Res), "Common.ErrorInvalidPassword", "Password")]
        public string Password
        {
            get
            {
                return AccountParam.Password;
            }
            set
            {
                if (value == null)
                {
                    AccountParam.Password = string.Empty;
                }
                else
                {
                    AccountParam.Password = value;
                }
                NotifyPropertyChanged("Password");
            }
        }

        /// <summary>
        /// If reading the domain name throws, the machine name is used instead, giving for example
        /// MYPC\\alice. Assigning through Username also raises its change notification.
        /// </summary>
        public void GetDefaultUser()
        {
            string domainName = string.Empty;

            try
            {
                domainName = Environment.UserDomainName;
            }
            catch
            {
                domainName = Environment.MachineName;
            }

            Username = domainName + "\\" + Environment.UserName;
        }

        /// <summary>
        /// Runs both field rules. The results depend on the flags set by whichever Init was called
        /// last.
        /// </summary>
        public bool IsValid()
        {
            return Validate("Password", "Username");
        }
        #endregion
    }
}
