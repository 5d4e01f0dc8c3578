using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public abstract class ViewModelBase : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    public void NotifyPropertyChanged(PropertyChangedEventArgs args)
    {
      PropertyChanged?.Invoke(this, args);
    }

    /// <summary>
    /// Raises one event per name, in the given order. Does nothing when no handler is attached.
    /// </summary>
    public void NotifyPropertyChanged(params string[] propertyName)
    {
      if (this.PropertyChanged != null)
      {

        foreach (var s in propertyName)
        {
          this.PropertyChanged(this, new PropertyChangedEventArgs(s));
        }
      }
    }
  }
}
