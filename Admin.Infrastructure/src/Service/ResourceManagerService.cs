using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Service
{
  public sealed class LocaleChangedEventArgs : EventArgs
  {
    public string Locale { get; private set; }

    public LocaleChangedEventArgs(string newLocale)
    {
      Locale = newLocale;
    }
  }

  public static class ResourceManagerService
  {
    private static readonly Dictionary<string, ResourceManager> _managers;

    static ResourceManagerService()
    {
      _managers = new Dictionary<string, ResourceManager>();
      // Starts from the thread's UI culture on first use. The event raised here has no subscribers
      // yet.
      ChangeLocale(CultureInfo.CurrentUICulture.Name);
    }

    /// <summary>
    /// With no culture given, the culture last set by ChangeLocale is used. Any exception, such as
    /// a missing resource set, and a key that the set lacks return an empty string.
    /// </summary>
    public static string GetResourceString(Type type, string managerName,
        string resourceKey, CultureInfo culture = null)
    {
      try
      {
        return (culture == null
                   ? GetManager(type, managerName).GetString(resourceKey, _currentCulture)
                   : GetManager(type, managerName).GetString(resourceKey, culture)) ?? string.Empty;
      }
      catch
      {
        return string.Empty;
      }
    }

    public static ResourceManager GetManager(Type type, string managerName)
    {
      ResourceManager manager;
      // The base name is the type's namespace plus managerName, e.g. "X.Y" and "Strings" give
      // "X.Y.Strings", looked up in the type's assembly.
      var key = type.Namespace + "." + managerName;
      // Texts are also read from background tasks, so the cache is read and filled under a lock.
      lock (_managers)
      {
        if (!_managers.TryGetValue(key, out manager))
        {
          manager = new ResourceManager(key, type.Assembly);
          _managers.Add(key, manager);
        }
      }
      return manager;
    }

    #region Locale

    private static CultureInfo _currentCulture;

    public static event EventHandler<LocaleChangedEventArgs> LocaleChanged
    {
      // MakeWeak wraps the handler and is given a callback that removes the wrapper from the
      // event.
      add { _localeChanged += value.MakeWeak(eh => _localeChanged -= eh); }
      remove { value.TryRemove(eh => _localeChanged -= eh); }
    }
    private static event EventHandler<LocaleChangedEventArgs> _localeChanged;

    /// <summary>
    /// Only the calling thread's cultures change. An invalid name is ignored with no event raised.
    /// Exceptions thrown by subscribers are swallowed as well.
    /// </summary>
    public static void ChangeLocale(string newLocaleName)
    {

      try
      {
        _currentCulture = CultureInfo.GetCultureInfo(newLocaleName);
        Thread.CurrentThread.CurrentCulture = _currentCulture;
        Thread.CurrentThread.CurrentUICulture = _currentCulture;

        // Throw event for subscribers
        RaiseLocaleChanged(newLocaleName);
      }
      catch (Exception)
      {
        // ignored
      }
    }

    private static void RaiseLocaleChanged(string newLocale)
    {
      // The sender is null because the class is static.
      if (_localeChanged != null) _localeChanged(null, new LocaleChangedEventArgs(newLocale));
    }
    #endregion
  }
}
