/*
 * Presents a device-control settings object as bindable state. Scalar fields pass straight through
 * to the wrapped DeviceControlSettings, while its DeviceAccess and Exceptions lists appear as
 * lazily built collections of item view models. Each collection change replaces the matching model
 * list with the wrapped items in their current order, so the model follows every add or remove.
 * Replace points the view model at a new settings object, detaches the handlers and drops both
 * cached collections, so the next read rebuilds them from the new data.
 */
using System.Collections.Specialized;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
	public sealed class DeviceControlSettingsItemViewModel : ViewModelBase
	{
		private ObservableCollectionEx<ClientDeviceItemViewModel> _data;

		private DeviceControlSettings _deviceControlSettingsItem;

		/// <summary>
		/// Assigning here does not rebuild Data or WhitelistItems, which keep the items loaded from
		/// the previous object; Replace is the path that rebuilds them.
		/// </summary>
		public DeviceControlSettings DeviceControlSettingsItem
		{
			get { return _deviceControlSettingsItem; }
			set
			{
				if (_deviceControlSettingsItem != value)
				{
					_deviceControlSettingsItem = value;
					NotifyPropertyChanged("DeviceControlSettingsItem");
				}
			}
		}

		public bool? AskNotify
		{
			get { return _deviceControlSettingsItem.AskNotify; }
			set
			{
				if (_deviceControlSettingsItem.AskNotify != value)
				{
					_deviceControlSettingsItem.AskNotify = value;
					NotifyPropertyChanged("AskNotify");
				}
			}
		}

		public ObservableCollectionEx<ClientDeviceItemViewModel> Data
		{
			get
			{
				if (_data == null)
				{
					_data = new ObservableCollectionEx<ClientDeviceItemViewModel>();
					// DeviceAccess must be non-null on the first read, since Select is applied to
					// it directly. The handler is attached after loading so the initial fill does
					// not trigger a write-back.
					_data.AddRange(_deviceControlSettingsItem.DeviceAccess.Select(
						item => new ClientDeviceItemViewModel(item)));
					_data.CollectionChanged += OnDataCollectionChanged;
				}
				return _data;
			}
			set
			{
				if (value != _data)
				{
					// When no collection exists yet, an empty one is created without loading
					// DeviceAccess and then filled from value. Otherwise the existing instance is
					// reused, so its attached handler stays in place.
					if (_data == null)
					{
						_data = new ObservableCollectionEx<ClientDeviceItemViewModel>();
						_data.CollectionChanged += OnDataCollectionChanged;
					}
					_data.ReplaceRange(value);
					NotifyPropertyChanged("Data");
				}
			}
		}

		public UserType? Type
		{
			get { return _deviceControlSettingsItem.Type; }
			set
			{
				if (_deviceControlSettingsItem.Type != value)
				{
					_deviceControlSettingsItem.Type = value;
					NotifyPropertyChanged("Type");
				}
			}
		}

		private ObservableCollectionEx<DeviceExceptionItemViewModel> _whitelistItems;
		public ObservableCollectionEx<DeviceExceptionItemViewModel> WhitelistItems
		{
			get
			{
				if (_whitelistItems == null)
				{
					_whitelistItems = new ObservableCollectionEx<DeviceExceptionItemViewModel>();
					// Exceptions must likewise be non-null on the first read.
					_whitelistItems.AddRange(_deviceControlSettingsItem.Exceptions.Select(
						item => new DeviceExceptionItemViewModel(item)));
					_whitelistItems.CollectionChanged += OnWhitelistCollectionChanged;
				}
				return _whitelistItems;
			}
		}

		public DeviceControlSettingsItemViewModel(DeviceControlSettings item)
		{
			_deviceControlSettingsItem = item;
		}

		void OnDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Overwrites DeviceAccess with a fresh list on every change; for example, removing one
			// of three rows leaves the model with a two-item list in the remaining order.
			_deviceControlSettingsItem.DeviceAccess = _data.Select(item => item.DeviceControlClientDeviceItem).ToList();
		}

		void OnWhitelistCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			_deviceControlSettingsItem.Exceptions = _whitelistItems.Select(item => item.Item).ToList();
		}

		internal void Replace(DeviceControlSettings result)
		{
			_deviceControlSettingsItem = result;

			// Handlers are detached before the collections are dropped, so edits to an old
			// collection still held by a view no longer trigger write-backs into the new settings
			// object.
			if (_data != null)
				_data.CollectionChanged -= OnDataCollectionChanged;
			_data = null;

			if (_whitelistItems != null)
				_whitelistItems.CollectionChanged -= OnWhitelistCollectionChanged;
			_whitelistItems = null;

			NotifyPropertyChanged("");
		}
	}

}
