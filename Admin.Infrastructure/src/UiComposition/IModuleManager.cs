/*
 * Registers modules by key and loads one by key, with an optional sub-module enum.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public interface IModuleManager
  {
    void Register(string key, ModuleInfo info);

    void LoadModule(string key, Action<ModuleInfo> callback, Enum subModule = null);
  }
}
