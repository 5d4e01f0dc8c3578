/*
 * Exposes the fields of one detect job configuration for two-way binding: name, start time, days,
 * interval mode and the AutoDeploy switch. Every setter compares the new value with the one in the
 * wrapped item. Only on a real change does it write the value and raise the change notice for that
 * one property. Setting the same value twice therefore notifies once. The wrapped item holds all
 * state, so the view model has none of its own to save or reset.
 */
using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Patching;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// A <see cref="ViewModel"/> for the <see cref="DetectJobConfigItem"/> that the detect job
    /// dialog edits. Setters write straight into the wrapped item.
    /// </summary>
    public class DetectConfigJobViewModel : ViewModel
    {
        private readonly DetectJobConfigItem _item;

        public DetectConfigJobViewModel(DetectJobConfigItem item)
        {
            // The reference is stored without a null check; a null item makes every getter and
            // setter throw.
            _item = item;
        }

        public string Name
        {
            get { return _item.Name; }
            set
            {
                if (_item.Name != value)
                {
                    _item.Name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }

        public DateTime DateTime
        {
            get { return _item.DateTime; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // counts as unchanged and is not written.
                if (_item.DateTime != value)
                {
                    _item.DateTime = value;
                    NotifyPropertyChanged(nameof(DateTime));
                }
            }
        }

        public Days Days
        {
            get { return _item.Days; }
            set
            {
                if (_item.Days != value)
                {
                    _item.Days = value;
                    NotifyPropertyChanged(nameof(Days));
                }
            }
        }

        public IntervalMode Interval
        {
            get { return _item.Interval; }
            set
            {
                if (_item.Interval != value)
                {
                    _item.Interval = value;
                    NotifyPropertyChanged(nameof(Interval));
                }
            }
        }

        public bool AutoDeploy
        {
            get { return _item.AutoDeploy; }
            set
            {
                if (_item.AutoDeploy != value)
                {
                    _item.AutoDeploy = value;
                    NotifyPropertyChanged(nameof(AutoDeploy));
                }
            }
        }
    }
}
