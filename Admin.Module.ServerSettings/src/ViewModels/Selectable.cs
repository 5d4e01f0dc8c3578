using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.ViewModels
{
    /// <summary>
    /// An item of a list whose entries the user ticks; IsSelected raises a change only when the
    /// value differs.
    /// </summary>
    public class Selectable<T> : ViewModelBase
    {
        private bool _isSelected;

        public T Item { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }
    }
}
