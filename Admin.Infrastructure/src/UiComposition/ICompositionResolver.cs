/*
 * Contract for a container built on MEF part catalogs; parts come in through catalogs or
 * registered instances and are resolved by type or contract name.
 */
using System;
using System.ComponentModel.Composition.Primitives;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public interface ICompositionResolver
  {
    void AddCatalog(ComposablePartCatalog catalog);

    void SatisfyImports(object attributedPart);

    T Resolve<T>() where T : class;

    /// <summary>
    /// ClientsViewController resolves its module this way under the contract name "Clients".
    /// </summary>
    T Resolve<T>(string contractName) where T : class;

    object Resolve(Type type);

    void RegisterInstance<T>(T instance);

    void RegisterInstance<T>(string contractName, T instance);
  }
}
