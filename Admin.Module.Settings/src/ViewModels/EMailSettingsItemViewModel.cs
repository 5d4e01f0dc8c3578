/*
 * Wraps one EMailSettings object for data binding, exposing its nested port, signature-download
 * and mail parameters as properties that read and write straight through to that object. Each
 * setter raises a change notification only when the new value differs. No separate state is kept:
 * every getter goes through _eMailSettings, so it must be set before any other member is read.
 * MailProtectionEnabled works as a master switch that pushes its value into several scan, plugin
 * and port flags. MailAction converts between a display action and a stored action plus a
 * DeleteIfCureFails flag, and MailPortSettingsItems builds a three-row protocol table each time it
 * is read.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

    /// <summary>
    /// Gets the view model for the EMail settings item.
    /// </summary>
    public sealed class EMailSettingsItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The e mail settings.
        /// </summary>
        private EMailSettings _eMailSettings;

        /// <summary>
        /// Gets or sets the e mail settings.
        /// </summary>
        public EMailSettings EMailSettings 
        { 
            get { return this._eMailSettings; }
            set
            {
                // Replacing the whole settings object raises only "EMailSettings"; the properties
                // that read through it, such as MailSettings, ScanOutgoing or
                // MailPortSettingsItems, get no notification of their own here.
                if (this._eMailSettings != value)
                {
                    this._eMailSettings = value;
                    this.NotifyPropertyChanged("EMailSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets the mail port settings.
        /// </summary>
        public MailPortViewOptions MailPortSettings 
        { 
            // Reads through _eMailSettings without a null check, so this and every other nested
            // getter throws NullReferenceException while the wrapped object is null.
            get { return this._eMailSettings.MailPortSettings; }
            set
            {
                if (this._eMailSettings.MailPortSettings != value)
                {
                    this._eMailSettings.MailPortSettings = value;
                    // Only "MailPortSettings" is raised, so MailPortSettingsItems, which builds
                    // its rows from this object, is not notified when it is swapped.
                    this.NotifyPropertyChanged("MailPortSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets the mail proxy settings.
        /// </summary>
        public MailSignatureDownloadParam MailProxySettings 
        { 
            // MailProxySettings reads and writes the MailSignatureDownloadSettings member of the
            // wrapped object.
            get { return this._eMailSettings.MailSignatureDownloadSettings; }
            set
            {
                if (this._eMailSettings.MailSignatureDownloadSettings != value)
                {
                    this._eMailSettings.MailSignatureDownloadSettings = value;
                    this.NotifyPropertyChanged("MailProxySettings");
                    // A second notification under the name MailProxyInfoText lets anything bound
                    // to that name refresh whenever the download settings object changes.
                    this.NotifyPropertyChanged("MailProxyInfoText");
                }
            }
        }

        /// <summary>
        /// Gets or sets the mail settings.
        /// </summary>
        public MailParam MailSettings 
        { 
            get { return this._eMailSettings.MailSettings; }
            set
            {
                if (this._eMailSettings.MailSettings != value)
                {
                    this._eMailSettings.MailSettings = value;
                    this.NotifyPropertyChanged("MailSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets AddReportInfected.
        /// </summary>
        public bool? AddReportInfected
        {
            get { return this._eMailSettings.MailSettings.AddReportInfected; }
            set
            {
                // Comparison of bool? values is lifted, so null and false count as different:
                // changing false to null stores null and raises the notification.
                if (this._eMailSettings.MailSettings.AddReportInfected != value)
                {
                    this._eMailSettings.MailSettings.AddReportInfected = value;
                    this.NotifyPropertyChanged("AddReportInfected");
                }
            }
        }

        /// <summary>
        /// Gets or sets AddReportOutgoing.
        /// </summary>
        public bool? AddReportOutgoing
        {
            get { return this._eMailSettings.MailSettings.AddReportOutgoing; }
            set
            {
                if (this._eMailSettings.MailSettings.AddReportOutgoing != value)
                {
                    this._eMailSettings.MailSettings.AddReportOutgoing = value;
                    this.NotifyPropertyChanged("AddReportOutgoing");
                }
            }
        }

        /// <summary>
        /// Gets or sets AddVirusInfoOutgoing.
        /// </summary>
        public bool? AddVirusInfoOutgoing
        {
            get { return this._eMailSettings.MailSettings.AddVirusInfoOutgoing; }
            set
            {
                if (this._eMailSettings.MailSettings.AddVirusInfoOutgoing != value)
                {
                    this._eMailSettings.MailSettings.AddVirusInfoOutgoing = value;
                    this.NotifyPropertyChanged("AddVirusInfoOutgoing");
                }
            }
        }

        /// <summary>
        /// Gets or sets AddVirusNewsOutgoing.
        /// </summary>
        public bool? AddVirusNewsOutgoing
        {
            get { return this._eMailSettings.MailSettings.AddVirusNewsOutgoing; }
            set
            {
                if (this._eMailSettings.MailSettings.AddVirusNewsOutgoing != value)
                {
                    this._eMailSettings.MailSettings.AddVirusNewsOutgoing = value;
                    this.NotifyPropertyChanged("AddVirusNewsOutgoing");
                }
            }
        }

        /// <summary>
        /// Gets or sets MailProtectionEnabled.
        /// </summary>
        public bool? MailProtectionEnabled
        {
            get { return this._eMailSettings.MailSettings.MailProtectionEnabled; }
            set
            {
                // Applies the master flag first and raises "MailProtectionEnabled" last, after the
                // dependent flags have been updated.
                if (this._eMailSettings.MailSettings.MailProtectionEnabled != value)
                {
                    this._eMailSettings.MailSettings.MailProtectionEnabled = value;
                    // Setting null stores null but leaves every dependent flag as it was; only
                    // true or false is pushed down.
                    if (value.HasValue)
                    {
                        // These four go through their own property setters, so each one raises its
                        // own notification, and only if its value actually changes.
                        this.ScanOutgoing = value.Value;
                        this.ScanReceived = value.Value;
                        this.EnableOutlookPlugin = value.Value;
                        this.EnableOutbreakShield = value.Value;
                        // The port flags are written directly on the MailPortSettings object, so
                        // no notification is raised for them or for MailPortSettingsItems, and a
                        // null MailPortSettings throws here.
                        this.MailPortSettings.ProcessImap = value.Value;
                        this.MailPortSettings.ProcessPop3 = value.Value;
                        this.MailPortSettings.ProcessSmtp = value.Value;
                    }

                    this.NotifyPropertyChanged("MailProtectionEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets MailAction.
        /// </summary>
        public EMailOptionsActionType? MailAction
        {
            get
            {
                // Example: a stored Cure with DeleteIfCureFails true reads as Delete; Cure with
                // false or null reads as Clean, because "== true" is false for null.
                // ExcludeUntilReboot, any other value and a null stored action all read as
                // Nothing, so this getter never returns null.
                switch (this._eMailSettings.MailSettings.MailAction)
                {
                    case ClientParamEMailOptionsActionType.Cure:
                        return this.MailSettings.DeleteIfCureFails == true ? EMailOptionsActionType.Delete : EMailOptionsActionType.Clean;
                    case ClientParamEMailOptionsActionType.MoveToQuarantine:
                        return EMailOptionsActionType.MoveToQuarantine;
                    case ClientParamEMailOptionsActionType.ExcludeUntilReboot:
                    default:
                        return EMailOptionsActionType.Nothing;
                }
            }

            set
            {
                // Compares against the derived value from the getter, not the stored one. So
                // setting Nothing while the stored action is null writes nothing. Setting null
                // always differs from the getter's result, falls into the default branch, changes
                // no field and still raises the notification.
                if (this.MailAction != value)
                {
                    switch (value)
                    {
                        case EMailOptionsActionType.Clean:
                            this._eMailSettings.MailSettings.MailAction = ClientParamEMailOptionsActionType.Cure;
                            this._eMailSettings.MailSettings.DeleteIfCureFails = false;
                            break;
                        case EMailOptionsActionType.Delete:
                            this._eMailSettings.MailSettings.MailAction = ClientParamEMailOptionsActionType.Cure;
                            this._eMailSettings.MailSettings.DeleteIfCureFails = true;
                            break;
                        // MoveToQuarantine and Nothing leave DeleteIfCureFails untouched; that
                        // flag only changes what the getter reports while the stored action is
                        // Cure.
                        case EMailOptionsActionType.MoveToQuarantine:
                            this._eMailSettings.MailSettings.MailAction = ClientParamEMailOptionsActionType.MoveToQuarantine;
                            break;
                        case EMailOptionsActionType.Nothing:
                            this._eMailSettings.MailSettings.MailAction = ClientParamEMailOptionsActionType.ExcludeUntilReboot;
                            break;
                        default:
                            break;
                    }

                    this.NotifyPropertyChanged("MailAction");
                }
            }
        }

        /// <summary>
        /// Gets or sets MailEngine.
        /// </summary>
        public ClientParamEMailOptionsEnginesType? MailEngine 
        {
            // Passes the engine value through unchanged, with no mapping between the stored and
            // displayed values as MailAction has.
            get { return this._eMailSettings.MailSettings.MailEngine; }
            set
            {
                if (this._eMailSettings.MailSettings.MailEngine != value)
                {
                    this._eMailSettings.MailSettings.MailEngine = value;
                    this.NotifyPropertyChanged("MailEngine");
                }
            }
        }

        /// <summary>
        /// Gets or sets EnableMailNotification.
        /// </summary>
        public bool? EnableMailNotification
        {
            // Not driven by MailProtectionEnabled, so turning protection on or off leaves this
            // notification flag as it was.
            get { return this._eMailSettings.MailSettings.EnableMailNotification; }
            set
            {
                if (this._eMailSettings.MailSettings.EnableMailNotification != value)
                {
                    this._eMailSettings.MailSettings.EnableMailNotification = value;
                    this.NotifyPropertyChanged("EnableMailNotification");
                }
            }
        }

        /// <summary>
        /// Gets or sets EnableOutbreakShield.
        /// </summary>
        public bool? EnableOutbreakShield
        {
            // Besides direct edits, this setter is called by MailProtectionEnabled, which keeps it
            // in line with the master flag whenever that flag is true or false.
            get { return this._eMailSettings.MailSettings.EnableOutbreakShield; }
            set
            {
                if (this._eMailSettings.MailSettings.EnableOutbreakShield != value)
                {
                    this._eMailSettings.MailSettings.EnableOutbreakShield = value;
                    this.NotifyPropertyChanged("EnableOutbreakShield");
                }
            }
        }

        /// <summary>
        /// Gets or sets EnableOutlookPlugin.
        /// </summary>
        public bool? EnableOutlookPlugin
        {
            // Like EnableOutbreakShield, this is also set from MailProtectionEnabled, so its
            // notification can fire as a side effect of that property.
            get { return this._eMailSettings.MailSettings.EnableOutlookPlugin; }
            set
            {
                if (this._eMailSettings.MailSettings.EnableOutlookPlugin != value)
                {
                    this._eMailSettings.MailSettings.EnableOutlookPlugin = value;
                    this.NotifyPropertyChanged("EnableOutlookPlugin");
                }
            }
        }

        /// <summary>
        /// Gets or sets ScanOutgoing.
        /// </summary>
        public bool? ScanOutgoing
        {
            // Set alongside ScanReceived by MailProtectionEnabled; an individual change here does
            // not alter the master flag.
            get { return this._eMailSettings.MailSettings.ScanOutgoing; }
            set
            {
                if (this._eMailSettings.MailSettings.ScanOutgoing != value)
                {
                    this._eMailSettings.MailSettings.ScanOutgoing = value;
                    this.NotifyPropertyChanged("ScanOutgoing");
                }
            }
        }

        /// <summary>
        /// Gets or sets ScanReceived.
        /// </summary>
        public bool? ScanReceived
        {
            get { return this._eMailSettings.MailSettings.ScanReceived; }
            set
            {
                if (this._eMailSettings.MailSettings.ScanReceived != value)
                {
                    this._eMailSettings.MailSettings.ScanReceived = value;
                    this.NotifyPropertyChanged("ScanReceived");
                }
            }
        }

        /// <summary>
        /// Gets the MailPortSettingsItems.
        /// </summary>
        public IEnumerable<MailPortSettingsItem> MailPortSettingsItems 
        {
            get
            {
                // When MailPortSettings is null the result is an empty sequence rather than null.
                // Otherwise it is a new three-element array, in the order POP3, IMAP, SMTP, whose
                // rows are new objects filled from the current port settings on each read. A
                // binding therefore sees new values only when it reads the property again.
                return this.EMailSettings.MailPortSettings != null ? new[]
                {
                    new MailPortSettingsItem
                    {
                        // Each row pairs a fixed protocol label with that protocol's process flag,
                        // port and timeout member from the wrapped port settings.
                        Protocol = "POP3",
                        ProcessMail = this.EMailSettings.MailPortSettings.ProcessPop3,
                        Port = this.EMailSettings.MailPortSettings.Pop3Port,
                        AvoidTimeout = this.EMailSettings.MailPortSettings.TimeoutPop3
                    },
                    new MailPortSettingsItem
                    {
                        Protocol = "IMAP",
                        ProcessMail = this.EMailSettings.MailPortSettings.ProcessImap,
                        Port = this.EMailSettings.MailPortSettings.ImapPort,
                        AvoidTimeout = this.EMailSettings.MailPortSettings.TimeoutImap
                    },
                    new MailPortSettingsItem
                    {
                        Protocol = "SMTP",
                        ProcessMail = this.EMailSettings.MailPortSettings.ProcessSmtp,
                        Port = this.EMailSettings.MailPortSettings.SmtpPort,
                        AvoidTimeout = this.EMailSettings.MailPortSettings.TimeoutSmtp
                    }
                } : Enumerable.Empty<MailPortSettingsItem>();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EMailSettingsItemViewModel"/> class.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        public EMailSettingsItemViewModel(EMailSettings item)
        {
            // Assigns through the property setter, so a non-null item raises "EMailSettings"
            // during construction. A null item fails the inequality check with the field still
            // null, leaving it null so that every nested getter later throws.
            this.EMailSettings = item;
        }
    }
}
