/*
 * Exposes a stepwise-update settings record for two-way binding. Each setter writes straight into
 * the wrapped StepwiseUpdateSettingsItem and raises a change notification only when the value
 * differs. SelectAuto and SelectManually are two views of the same nullable flag, so either setter
 * notifies both names.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{    
    public class StepwiseUpdateSettingsItemViewModel : ViewModelBase
    {
        public StepwiseUpdateSettingsItem StepwiseUpdateSettingsItem { get; private set; }

        public int? DayCount
        {
            get { return StepwiseUpdateSettingsItem.DayCount; }
            set
            {
                if (StepwiseUpdateSettingsItem.DayCount != value)
                {
                    StepwiseUpdateSettingsItem.DayCount = value;
                    NotifyPropertyChanged("DayCount");
                }
            }
        }

        public bool? Enabled
        {
            get { return StepwiseUpdateSettingsItem.Enabled; }
            set
            {
                if (StepwiseUpdateSettingsItem.Enabled != value)
                {
                    StepwiseUpdateSettingsItem.Enabled = value;
                    NotifyPropertyChanged("Enabled");
                }
            }
        }

        public List<int> FirstStageClients
        {
            get { return StepwiseUpdateSettingsItem.FirstStageClients; }
            set
            {
                // Compares list references, not contents, so assigning a different list with the
                // same numbers still stores it and notifies.
                if (FirstStageClients != value)
                {
                    StepwiseUpdateSettingsItem.FirstStageClients = value;
                    NotifyPropertyChanged("FirstStageClients");
                }
            }
        }

        public bool? SelectAuto
        {
            get { return StepwiseUpdateSettingsItem.SelectAuto; }
            set
            {
                if (StepwiseUpdateSettingsItem.SelectAuto != value)
                {
                    StepwiseUpdateSettingsItem.SelectAuto = value;
                    NotifyPropertyChanged("SelectManually");
                    NotifyPropertyChanged("SelectAuto");
                }
            }
        }

        public bool? SelectManually
        {
            get { return StepwiseUpdateSettingsItem.SelectAuto == null ? (bool?)null : !StepwiseUpdateSettingsItem.SelectAuto.Value; }
            set
            {
                // Proceeds only when the new value would change the stored flag: null over a
                // non-null flag, or a value equal to the current SelectAuto, since the stored flag
                // is its inverse. For example, with SelectAuto true, setting SelectManually to
                // true passes and stores false, while setting it to false returns with nothing
                // changed.
                if (!(value == null && StepwiseUpdateSettingsItem.SelectAuto != null || (value != null && StepwiseUpdateSettingsItem.SelectAuto == value.Value)))
                {
                    return;
                }

                StepwiseUpdateSettingsItem.SelectAuto = value == null ? (bool?)null : !value.Value;
                NotifyPropertyChanged("SelectManually");
                NotifyPropertyChanged("SelectAuto");
            }
        }

        public int? StepCount
        {
            get { return StepwiseUpdateSettingsItem.StepCount; }
            set
            {
                if (StepwiseUpdateSettingsItem.StepCount != value)
                {
                    StepwiseUpdateSettingsItem.StepCount = value;
                    NotifyPropertyChanged("StepCount");
                }
            }
        }

        public StepwiseUpdateSettingsItemViewModel(StepwiseUpdateSettingsItem item)
        {
            // Every property reads through this item, so it must be non-null before any property
            // is used.
            StepwiseUpdateSettingsItem = item;
        }
    }
}
