/*
 * Adapts an ApplicationControlSettings object for data binding. Its properties read and write the
 * wrapped settings directly and raise change notifications only when a value actually changes.
 * Rules are exposed as a lazily built collection of rule view models, and changes to that
 * collection are copied back into the settings as a fresh list. The stored list mode is translated
 * to and from the BlackWhiteListMode used by the UI.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using System;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    public sealed class ApplicationControlSettingsViewModel : ViewModelBase
    {
        #region Fields

        private ApplicationControlSettings _applicationControlItem;
        /// <summary>
        /// Built on the first read of Data and kept for the life of the view model.
        /// </summary>
        private ObservableCollectionEx<ApplicationControlRuleItemViewModel> _data;

        #endregion

        #region Properties

        public ApplicationControlSettings ApplicationControlSettings
        {
            get { return this._applicationControlItem; }
            set
            {
                if (this._applicationControlItem != value)
                {
                    this._applicationControlItem = value;
                    NotifyPropertyChanged("ApplicationControlSettings");
                }
            }
        }

        /// <summary>
        /// AskNotify, Mode and Type all dereference the wrapped settings, so the constructor
        /// argument must not be null.
        /// </summary>
        public bool? AskNotify
        {
            get
            {
                return this._applicationControlItem.AskNotify;
            }
            set
            {
                if (this._applicationControlItem.AskNotify != value)
                {
                    this._applicationControlItem.AskNotify = value;
                    this.NotifyPropertyChanged("AskNotify");
                }
            }
        }

        public ObservableCollectionEx<ApplicationControlRuleItemViewModel> Data
        {
            get
            {
                if (this._data == null)
                {
                    this._data = new ObservableCollectionEx<ApplicationControlRuleItemViewModel>();
                    // Each stored rule is wrapped once, and AddRange runs before the handler is
                    // attached, so filling the collection does not write anything back to the
                    // settings.
                    this._data.AddRange(_applicationControlItem.Data.Select(item => new ApplicationControlRuleItemViewModel(item)));
                    // After any collection change, the settings' Data is replaced by a new list
                    // holding each wrapper's Rule in collection order; for example, removing the
                    // second of three rules leaves a two-rule list.
                    this._data.CollectionChanged += (a, b) => { this.ApplicationControlSettings.Data = this._data.Select(item => item.Rule).ToList(); };

                }
                return this._data;
            }
        }

        public BlackWhiteListMode? Mode
        {
            get
            {
                ListMode? mode = this._applicationControlItem.Mode;
                if (mode.HasValue)
                {
                    // Only WhiteList and BlackList have a UI counterpart, so any other stored
                    // value reads as null, the same as when no mode is stored.
                    switch (mode.GetValueOrDefault())
                    {
                        case ListMode.WhiteList:
                            return BlackWhiteListMode.Whitelist;
                        case ListMode.BlackList:
                            return BlackWhiteListMode.Blacklist;
                    }
                    return null;
                }
                return null;
            }
            set
            {
                ListMode? mode;
                if (value.HasValue)
                {
                    // Null clears the stored mode, while an enum value other than Blacklist or
                    // Whitelist throws ArgumentOutOfRangeException before anything is stored.
                    switch (value.GetValueOrDefault())
                    {
                        case BlackWhiteListMode.Blacklist:
                            mode = new ListMode?(ListMode.BlackList);
                            break;

                        case BlackWhiteListMode.Whitelist:
                            mode = new ListMode?(ListMode.WhiteList);
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                else
                {
                    mode = new ListMode?();
                }
                // Because the nullable values are compared first, setting the mode that is already
                // stored raises no notification.
                if (this._applicationControlItem.Mode != mode)
                {
                    this._applicationControlItem.Mode = mode;
                    this.NotifyPropertyChanged("Mode");
                }
            }
        }

        /// <summary>
        /// Type is the UI name for the settings' State value.
        /// </summary>
        public UserType? Type
        {
            get
            {
                return this._applicationControlItem.State;
            }
            set
            {
                if (this._applicationControlItem.State != value)
                {
                    this._applicationControlItem.State = value;
                    this.NotifyPropertyChanged("Type");
                }
            }
        }

        #endregion

        #region Ctor

        public ApplicationControlSettingsViewModel(ApplicationControlSettings item)
        {
            this._applicationControlItem = item;
        }
        #endregion
    }
}
