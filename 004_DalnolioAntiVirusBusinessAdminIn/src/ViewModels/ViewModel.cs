using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public class ViewModel : ViewModelBase
  {
    private Dictionary<string, object> _values;

    protected bool SetValue<T>(string propertyName, T value)
    {
      if (_values is null)
        _values = new Dictionary<string, object>();
      // Stores the value and notifies when the key is new or the value differs by Equals; null to
      // null is no change. The first set always notifies, even with a default value.
      if (!_values.TryGetValue(propertyName, out object old) || (old != null && !old.Equals(value)) || (old == null && value != null))
      {
        _values[propertyName] = value;
        NotifyPropertyChanged(propertyName);
        return true;
      }
      return false;
    }

    protected T GetValue<T>(string propertyName, T defaultValue)
    {
      if (_values is null)
        _values = new Dictionary<string, object>();
      // Unset keys return defaultValue. A stored value of another type fails at the cast.
      if (_values.TryGetValue(propertyName, out object result))
        return (T)result;
      return defaultValue;
    }

    protected T GetValue<T>(string propertyName)
    {
      return GetValue<T>(propertyName, default(T));
    }
  }
}
