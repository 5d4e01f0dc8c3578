// Stand-in for Telerik UI for WPF (assembly Telerik.Windows.Controls): only the types and members the project uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// An observable collection whose notifications can be held back: after
    /// ResumeNotifications one Reset stands for every change made meanwhile.
    /// </summary>
    public class RadObservableCollection<T> : ObservableCollection<T>
    {
        private bool _suspended;
        private bool _changedWhileSuspended;

        public void SuspendNotifications()
        {
            _suspended = true;
        }

        public void ResumeNotifications()
        {
            _suspended = false;
            if (_changedWhileSuspended)
            {
                _changedWhileSuspended = false;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            var wasSuspended = _suspended;
            SuspendNotifications();
            foreach (var item in items)
            {
                Add(item);
            }

            if (!wasSuspended)
            {
                ResumeNotifications();
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suspended)
            {
                _changedWhileSuspended = true;
                return;
            }

            base.OnCollectionChanged(e);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!_suspended)
            {
                base.OnPropertyChanged(e);
            }
        }
    }
}
