/*
 * Exposes one device record for editing: each field property reads and writes the matching field
 * of the wrapped item and raises a change only when the value differs. DeviceTypeDescription and
 * BusTypeDescription are read-only and turn DeviceType and BusType into display text through a
 * converter and resource lookups. Every property reads through the same wrapped item, so replacing
 * it changes what all of them return.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
	/// <summary>
	/// Wraps the details of one device, and setters write through to it. Replacing the wrapped item
	/// raises only DeviceInfoItem, not the per-field properties.
	/// </summary>
	public sealed class DeviceInfoItemViewModel : ViewModelBase
	{
		/// <summary>
		/// The single source of every field property. There is no local copy, so edits through this
		/// view model land directly in the item that callers passed in.
		/// </summary>
		private DeviceInfoItem _deviceInfoItem;

		public DeviceInfoItem DeviceInfoItem
		{
			get { return _deviceInfoItem; }
			set
			{
				// Setting the item it already holds raises nothing. Bound views of the per-field
				// properties are not told about a new item and keep their old values until they
				// reread.
				if (_deviceInfoItem != value)
				{
					_deviceInfoItem = value;
					NotifyPropertyChanged("DeviceInfoItem");
				}
			}
		}

		public BusType BusType
		{
			get { return _deviceInfoItem.BusType; }
			set
			{
				if (_deviceInfoItem.BusType != value)
				{
					_deviceInfoItem.BusType = value;
					// Only BusType is raised here. BusTypeDescription depends on it but gets no
					// notification, so views bound to the description keep the old text until they
					// reread it.
					NotifyPropertyChanged("BusType");
				}
			}
		}

		public Type DeviceType
		{
			get { return _deviceInfoItem.DeviceType; }
			set
			{
				if (_deviceInfoItem.DeviceType != value)
				{
					_deviceInfoItem.DeviceType = value;
					NotifyPropertyChanged("DeviceType");
				}
			}
		}

		public string Drive
		{
			get { return _deviceInfoItem.Drive; }
			set
			{
				if (_deviceInfoItem.Drive != value)
				{
					_deviceInfoItem.Drive = value;
					NotifyPropertyChanged("Drive");
				}
			}
		}

		public string FriendlyName
		{
			get { return _deviceInfoItem.FriendlyName; }
			set
			{
				if (_deviceInfoItem.FriendlyName != value)
				{
					_deviceInfoItem.FriendlyName = value;
					NotifyPropertyChanged("FriendlyName");
				}
			}
		}

		public string HardwareID
		{
			get { return _deviceInfoItem.HardwareID; }
			set
			{
				if (_deviceInfoItem.HardwareID != value)
				{
					_deviceInfoItem.HardwareID = value;
					NotifyPropertyChanged("HardwareID");
				}
			}
		}

		public uint ValidFlags
		{
			get { return _deviceInfoItem.ValidFlags; }
			set
			{
				if (_deviceInfoItem.ValidFlags != value)
				{
					_deviceInfoItem.ValidFlags = value;
					NotifyPropertyChanged("ValidFlags");
				}
			}
		}

		public uint VolumeID
		{
			get { return _deviceInfoItem.VolumeID; }
			set
			{
				if (_deviceInfoItem.VolumeID != value)
				{
					_deviceInfoItem.VolumeID = value;
					NotifyPropertyChanged("VolumeID");
				}
			}
		}

		public string VolumeName
		{
			get { return _deviceInfoItem.VolumeName; }
			set
			{
				if (_deviceInfoItem.VolumeName != value)
				{
					_deviceInfoItem.VolumeName = value;
					NotifyPropertyChanged("VolumeName");
				}
			}
		}

		public string DeviceTypeDescription
		{
			// Calls the converter instance with no target type, parameter or culture. Nothing
			// raises this when DeviceType changes.
			get { return new DeviceTypeToStringConverter().Convert(DeviceType, null, null, null).ToString(); }
		}

		public string BusTypeDescription
		{
			get
			{
				// Bus types other than Firewire and USB show as Unknown, including values outside
				// the named enum members.
				switch (BusType)
				{
					case BusType.Firewire:
						return ResHelper<Res>.Get("Common.Firewire_Bus");
					case BusType.Unknown:
						return ResHelper<Res>.Get("Common.Unknown");
					case BusType.USB:
						return ResHelper<Res>.Get("Common.USB_Bus");
				}

				return ResHelper<Res>.Get("Common.Unknown");
			}
		}

		/// <summary>
		/// The item is stored without a check. If it is null, every field getter throws a
		/// NullReferenceException until a non-null item is assigned through DeviceInfoItem.
		/// </summary>
		public DeviceInfoItemViewModel(DeviceInfoItem item)
		{
			_deviceInfoItem = item;
		}
	}

}
