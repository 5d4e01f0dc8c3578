/*
 * Wraps one per-device access entry for binding, writing each change into the
 * DeviceControlClientDeviceItem and announcing the display strings derived from it. Changing
 * Access discards the entry's start and end dates, and TemporalConstraint shows those dates only
 * when both are present.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevice;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDevice;
using Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Converters;

namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.ViewModels
{
	public class ClientDeviceItemViewModel : ViewModelBase
	{
		private DeviceControlClientDeviceItem _item;

		public ClientDeviceItemViewModel(DeviceControlClientDeviceItem item)
		{
			_item = item;
		}

		/// <summary>
		/// Swapping the wrapped entry announces only this property; Access, DeviceType and the
		/// derived strings are not re-announced.
		/// </summary>
		public DeviceControlClientDeviceItem DeviceControlClientDeviceItem
		{
			get { return _item; }
			set
			{
				if (_item != value)
				{
					_item = value;
					NotifyPropertyChanged("DeviceControlClientDeviceItem");
				}
			}
		}

		public bool? IsUndef
		{
			get { return _item.IsUndef; }
			set
			{
				if (_item.IsUndef != value)
				{
					_item.IsUndef = value;
					NotifyPropertyChanged("IsUndef");
				}
			}			
		}

		public Access? Access
		{
			get { return _item.Access; }
			set
			{
				if (_item.Access != value)
				{
					_item.Access = value;
					// An access change clears both dates, which is why TemporalConstraint is among
					// the names notified.
					_item.StartDate = null;
					_item.EndDate = null;
					NotifyPropertyChanged("Access", "TemporalConstraint", "AccessString");
				}
			}
		}

		public string AccessString => AccessToLocalizedStringConverter.Convert(_item.Access);

	    public Type DeviceType
	    {
	        get { return _item.DeviceType; }
	        set
	        {
	            if (_item.DeviceType != value)
	            {
	                _item.DeviceType = value;
	                NotifyPropertyChanged("DeviceType", "DeviceName");
	            }
	        }
	    }

	    public string TemporalConstraint
		{
			get
			{
				// A half-set window, such as a StartDate with a null EndDate, shows nothing.
				// Otherwise both values are joined with " - " in their default string form.
				if (_item.StartDate == null || _item.EndDate == null)
					return string.Empty;

				return _item.StartDate + " - " + _item.EndDate;
			}			
		}

		/// <summary>
		/// Clears the dates without touching Access, whereas the Access setter clears them only as
		/// a side effect of a change.
		/// </summary>
		public void ResetTemporalConstraint()
		{
			DeviceControlClientDeviceItem.StartDate = null;
			DeviceControlClientDeviceItem.EndDate = null;
			NotifyPropertyChanged("TemporalConstraint");
		}

	    public string DeviceName => DeviceTypeToStringConverter.Convert(DeviceType);
	}
	
}
