/*
 * Wraps a DeviceExceptionItem so a view can bind to it and edit it. Each settable property writes
 * straight through to the wrapped item and raises a change notification only when the new value
 * differs from the stored one. Identities is kept on the item as one '|'-separated string, which
 * is shown newline-separated for editing and comma-separated for display. Device type and access
 * are turned into display text by converters each time they are read. IsValid runs the base
 * validation on ExceptionID alone.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
    public class DeviceExceptionItemViewModel : ValidationViewModel
    {
        /// <summary>
        /// The wrapped item is the only store for these values: no field is copied here, so edits
        /// made through this view model show up at once in anyone else holding the same item
        /// reference.
        /// </summary>
        private readonly DeviceExceptionItem _item;


        public DeviceExceptionItemViewModel(DeviceExceptionItem item)
        {
            _item = item;
        }

        public DeviceExceptionItem Item
        {
            get { return _item; }
        }


        /// <summary>
        /// The required-field attribute is what IsValid checks, since it validates this property by
        /// name. An empty value fails with the localized "field may not be empty" message.
        /// </summary>
        [LocalizableRequired(typeof(Controls.Resources.Res), "Common.FieldMayNotBeEmpty")]

        public string ExceptionID
        {
            get { return _item.ExceptionID; }
            set
            {
                if (value != _item.ExceptionID)
                {
                    _item.ExceptionID = value;
                    NotifyPropertyChanged(nameof(ExceptionID));
                }
            }
        }

        public string Description
        {
            get { return _item.Description; }
            set
            {
                if (value != _item.Description)
                {
                    _item.Description = value;
                    NotifyPropertyChanged(nameof(Description));
                }
            }
        }

        public bool IsActive
        {
            get { return _item.IsActive; }
            set
            {
                if (value != _item.IsActive)
                {
                    _item.IsActive = value;
                    NotifyPropertyChanged(nameof(IsActive));
                }
            }
        }

        /// <summary>
        /// Read-only display text. "alice|bob" becomes "alice,bob". A null or empty value becomes
        /// the localized all-users label. Empty entries are not removed here, so "a||b" becomes
        /// "a,,b".
        /// </summary>
        public string IdentitiesString
        {
            get => string.IsNullOrEmpty(_item.Identities)
                ? ResHelper<Resources.Res>.Get("DeviceControlView.AllUsers")
                : _item.Identities.Split('|').Join(",");
        }

        public string Identities
        {
            get
            {
                // A null store stays null. Empty entries are dropped, so "a||b" becomes "a\nb" for
                // the editor.
                return _item.Identities?.Split(new[] {'|'}, System.StringSplitOptions.RemoveEmptyEntries).Join("\n");
            }
            // Editor text is split on CR, LF and comma, and the pieces are rejoined with '|'. For
            // example, "alice\r\nbob, carol" is stored as "alice|bob| carol"; surrounding spaces
            // are kept. A null or empty value is stored unchanged.
            set
            {
                if (value != _item.Identities)
                {
                    _item.Identities = !string.IsNullOrEmpty(value)
                        ? value.Split(new[] {'\r', '\n', ','}, System.StringSplitOptions.RemoveEmptyEntries).Join("|")
                        : value;
                    NotifyPropertyChanged(nameof(Identities));
                }
            }
        }

        public Server.Infrastructure.Models.TabDevice.Type DeviceType
        {
            get { return _item.DeviceType; }
            set
            {
                if (value != _item.DeviceType)
                {
                    _item.DeviceType = value;
                    NotifyPropertyChanged(nameof(DeviceType));
                }
            }
        }

        public bool Undef
        {
            get { return _item.Undef; }
            set
            {
                if (value != _item.Undef)
                {
                    _item.Undef = value;
                    NotifyPropertyChanged(nameof(Undef));
                }
            }
        }

        public bool Deleted
        {
            get { return _item.Deleted; }
            set
            {
                if (value != _item.Deleted)
                {
                    _item.Deleted = value;
                    NotifyPropertyChanged(nameof(Deleted));
                }
            }
        }

        public bool Added
        {
            get { return _item.Added; }
            set
            {
                if (value != _item.Added)
                {
                    _item.Added = value;
                    NotifyPropertyChanged(nameof(Added));
                }
            }
        }

        public Server.Infrastructure.Models.TabClientdevicewhitelist.Type ExceptionType
        {
            get { return _item.Type; }
            set
            {
                if (value != _item.Type)
                {
                    _item.Type = value;
                    NotifyPropertyChanged(nameof(ExceptionType));
                }
            }
        }


        /// <summary>
        /// Recomputed from DeviceType through the converter on every read.
        /// </summary>
        public string DeviceTypeString =>
            DeviceTypeToStringConverter.Convert(_item.DeviceType);

        public Admin.Database.Infrastructure.ClientDeviceWhitelistAccess Access
        {
            get { return _item.Access; }
            set
            {
                if (value != _item.Access)
                {
                    _item.Access = value;
                    NotifyPropertyChanged(nameof(ExceptionType), nameof(AccessString));
                }
            }
        }

        /// <summary>
        /// Recomputed from Access on each read. The Access setter raises this name so that bound
        /// text refreshes.
        /// </summary>
        public string AccessString => AccessToLocalizedStringConverter.Convert(_item.Access);

        /// <summary>
        /// Only ExceptionID is validated. The other properties are accepted as they are.
        /// </summary>
        public bool IsValid()
        {
            return base.Validate(new[] { nameof(ExceptionID) });
        }
    }
}
