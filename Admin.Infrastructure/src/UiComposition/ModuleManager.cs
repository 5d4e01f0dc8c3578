using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  /// <summary>
  /// Contains information about a module.
  /// </summary>
  public class ModuleInfo
  {
    /// <summary>
    /// Key that indentifies the module
    /// </summary>
    public object Key { get; set; }

    public string Name { get; set; }

    /// <summary>
    /// Indicates whether the module is already loaded.
    /// </summary>
    public bool IsLoaded { get; set; }

    /// <summary>
    /// Error during loading.
    /// </summary>
    public Exception Error { get; set; }

    /// <summary>
    /// The type of the contained module.
    /// </summary>
    public string Type { get; set; }

    public Enum SubModule { get; set; }

    public ModuleInfo(object key, string name, string type)
    {
      Key = key;
      Name = name;
      Type = type;
    }
  }

  [Export(typeof(IModuleManager)), PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class ModuleManager : IModuleManager
  {
    #region Register

    readonly Dictionary<string, ModuleInfo> _modules = new Dictionary<string, ModuleInfo>();

    public void Register(string key, ModuleInfo info)
    {
      // Add throws if the key is already registered.
      _modules.Add(key, info);
    }

    #endregion

    #region Load

    sealed class ModuleInfoCallback
    {
      public ModuleInfo Module { get; set; }
      public Action<ModuleInfo> Callback { get; set; }
    }

    readonly Dictionary<string, List<ModuleInfoCallback>> _callbacks = new Dictionary<string, List<ModuleInfoCallback>>();

    /// <summary>
    /// The key may list several modules, e.g. "A|B" loads A, then B, and the callback runs once for
    /// each. An unknown name throws with the whole key after the earlier names are handled.
    /// </summary>
    public void LoadModule(string key, Action<ModuleInfo> callback, Enum subModule = null)
    {
      foreach (var name in key.Split('|'))
      {
        // Try to get module information by name
        if (!_modules.ContainsKey(name))
          throw new KeyNotFoundException(key);
        // Ok, get it
        ModuleInfo module = _modules[name];
        // If we need to run some action after it loaded add the callback to callback list
        lock (_callbacks)
        {
          ModuleInfoCallback item = new ModuleInfoCallback { Module = module, Callback = callback };
          // SubModule is stored on the shared ModuleInfo, so the latest request overwrites it.
          item.Module.SubModule = subModule;
          if (_callbacks.TryGetValue(name, out List<ModuleInfoCallback> items))
          {
            items.Add(item);
            continue;
          }
          _callbacks.Add(name, new List<ModuleInfoCallback> { item });
        }
        // Start the loading process
        BeginLoadModule(name, null);
      }
    }

    /// <summary>
    /// Call back after load module
    /// </summary>
    private void BeginLoadModule(string name, Exception error)
    {
      List<ModuleInfoCallback> instances;
      lock (_callbacks)
      {
        if (!_callbacks.TryGetValue(name, out instances)) return;
        _callbacks.Remove(name);
      }

      // Set load error
      ModuleInfo info = instances[0].Module;
      // The error argument is always null here, so a failure recorded by an earlier attempt is
      // cleared.
      info.Error = error;

      try
      {
        // Load the module only if not already loaded
        if (!info.IsLoaded && info.Error == null)
        {
          // Search module type
          Type moduleType = Type.GetType(info.Type);
          // If type not found exit
          if (moduleType == null) throw new TypeLoadException();
          // Module found, set the load flags
          info.IsLoaded = true;
          //mark the module as loaded
          // Add the module assembly to the composition resolver
          CompositionResolver.Instance.AddCatalog(new AssemblyCatalog(moduleType.Assembly));
          // Resolve the module instance and initialize it
          CompositionResolver.Instance.Resolve<IModule>(name).Initialize();
        }
      }
      catch (Exception ex)
      {
        info.IsLoaded = false;
        info.Error = ex;
      }
      finally
      {
        // Call the callback for each requested action
        foreach (ModuleInfoCallback item in instances)
          item.Callback(item.Module);
      }
    }
  }
  #endregion
}
