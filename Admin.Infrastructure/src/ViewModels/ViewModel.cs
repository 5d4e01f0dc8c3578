/*
 * Stores property values in a per-instance dictionary keyed by property name, so properties can be
 * written as one-line GetValue and SetValue calls. The name comes from a string, from the caller's
 * member name, or from an expression such as () => Name. Every overload ends in the two
 * string-keyed methods, and SetValue raises PropertyChanged only when the stored value changes.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  public class ViewModel : ViewModelBase
  {
    private Dictionary<string, object> _values;

    /// <summary>
    /// When both arguments are strings, both SetValue overloads fit. The priority attribute picks
    /// this one and treats the first string as the name.
    /// </summary>
    [OverloadResolutionPriority(1)]
    protected bool SetValue<T>(string propertyName, T value)
    {
      if (_values is null)
        _values = new Dictionary<string, object>();
      // The value is written when the key is new or when the value differs by Equals; null equals
      // only null. Setting Text to "Open" twice raises one notification. The first write of false
      // still raises one, because the key was absent.
      if (!_values.TryGetValue(propertyName, out object old) || (old != null && !old.Equals(value)) || (old == null && value != null))
      {
        _values[propertyName] = value;
        NotifyPropertyChanged(propertyName);
        return true;
      }
      return false;
    }

    [OverloadResolutionPriority(1)]
    protected T GetValue<T>(string propertyName, T defaultValue)
    {
      if (_values is null)
        _values = new Dictionary<string, object>();
      // The stored object is cast to T, so a value stored under another type throws
      // InvalidCastException. A stored null fails for a non-nullable value type.
      if (_values.TryGetValue(propertyName, out object result))
        return (T)result;
      return defaultValue;
    }

    /// <summary>
    /// The compiler fills in the calling property's name, so a getter can be written as
    /// GetValue&lt;string&gt;().
    /// </summary>
    protected T GetValue<T>([CallerMemberName] string propertyName = null)
    {
      return GetValue<T>(propertyName, default(T));
    }

    /// <summary>
    /// The value stored under the calling property's name, or defaultValue when unset.
    /// </summary>
    protected T GetValue<T>(T defaultValue, [CallerMemberName] string propertyName = null)
    {
      return GetValue(propertyName, defaultValue);
    }

    /// <summary>
    /// Stores the value under the calling property's name, as SetValue(string, T) does.
    /// </summary>
    protected bool SetValue<T>(T value, [CallerMemberName] string propertyName = null)
    {
      return SetValue(propertyName, value);
    }

    protected T GetValue<T>(Expression<Func<T>> property)
    {
      return GetValue<T>(GetPropertyName(property));
    }

    protected T GetValue<T>(Expression<Func<T>> property, T defaultValue)
    {
      return GetValue(GetPropertyName(property), defaultValue);
    }

    protected bool SetValue<T>(Expression<Func<T>> property, T value)
    {
      return SetValue(GetPropertyName(property), value);
    }
  }
}
