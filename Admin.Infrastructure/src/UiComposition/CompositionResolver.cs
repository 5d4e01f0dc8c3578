/*
 * Wraps one process-wide MEF CompositionContainer built over an aggregate catalog, so parts become
 * available as catalogs are added at runtime. Callers add catalogs, register ready-made instances,
 * resolve exports by type or contract name, or fill the imports of an existing object. The
 * resolver registers itself as ICompositionResolver while it is being constructed, so parts can
 * import it.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public sealed class CompositionResolver : ICompositionResolver, IDisposable
  {
    private readonly CompositionContainer _container;

    public static CompositionResolver Instance
    {
      get
      {
        return CompositionResolver._instance;
      }
    }

    private readonly AggregateCatalog _catalog = new AggregateCatalog();
    private static readonly CompositionResolver _instance = new CompositionResolver();

    private CompositionResolver()
    {
      this._container = new CompositionContainer(_catalog);
      this.RegisterInstance((ICompositionResolver)this);
    }

    public void AddCatalog(ComposablePartCatalog catalog)
    {
      // Catalogs are deduplicated by their ToString text, compared case-insensitively. A catalog
      // whose text matches one already present is ignored without error.
      if (!_catalog.Catalogs.Any(c => c.ToString().Equals(catalog.ToString(), System.StringComparison.OrdinalIgnoreCase)))
        _catalog.Catalogs.Add(catalog);
    }

    private void SatisfyImports(ComposablePart part)
    {
      if (part == null)
        throw new ArgumentNullException("part");
      var batch = new CompositionBatch();
      batch.AddPart(part);
      // A part that exports anything is rejected before Compose runs, so only import-only objects
      // are filled.
      if (part.ExportDefinitions.Any<ExportDefinition>())
        throw new ArgumentException("Type has Exports");
      this._container.Compose(batch);
    }

    public void SatisfyImports(object attributedPart)
    {
      if (attributedPart == null)
        throw new ArgumentNullException("attributedPart");
      var part = System.ComponentModel.Composition.AttributedModelServices.CreatePart(attributedPart);
      this.SatisfyImports(part);
    }

    public T Resolve<T>()
        where T : class
    {
      return this._container.GetExportedValue<T>();
    }

    public T Resolve<T>(string contractName)
        where T : class
    {
      return this._container.GetExportedValue<T>(contractName);
    }

    public object Resolve(Type type)
    {
      // The generic overloads let the container throw when zero or several exports match. This
      // overload instead takes the first match and throws KeyNotFoundException only when none
      // exist.
      var export = this._container.GetExports(type, null, null).FirstOrDefault();
      if (export == null)
        throw new System.Collections.Generic.KeyNotFoundException(type.ToString());
      return export.Value;
    }

    public void RegisterInstance<T>(T instance)
    {
      // Adds the instance as an export under T's contract. A second registration of the same
      // contract adds another export rather than replacing the first.
      System.ComponentModel.Composition.AttributedModelServices.ComposeExportedValue<T>(this._container, instance);
    }

    public void RegisterInstance<T>(string contractName, T instance)
    {
      System.ComponentModel.Composition.AttributedModelServices.ComposeExportedValue<T>(this._container, contractName, instance);
    }

    public void Dispose()
    {
      _catalog?.Dispose();
      _container?.Dispose();
    }
  }
}
