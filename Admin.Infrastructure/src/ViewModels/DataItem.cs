/*
 * Wraps a fixed value for binding. NotifyPropertyChanged lets callers signal that the wrapped
 * object's contents changed, so bindings on Item refresh.
 */
using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public class DataItem<T> : INotifyPropertyChanged
  {
    public T Item { get; private set; }

    public event PropertyChangedEventHandler PropertyChanged;

    public DataItem(T item)
    {
      this.Item = item;
    }

    public void NotifyPropertyChanged()
    {
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
    }
  }
}
